/*
 * Wiping a folder that stands for a drive, and the trace folders named by environment variables.
 */
namespace ShredderCOM.net
{
    using System;
    using System.IO;
    using Xunit;

    /// <summary>
    /// Each test here gets a new engine and an empty temporary folder, so the folder's entries can
    /// be compared exactly before and after a wipe.
    /// </summary>
    public class DiskTests : EngineTest
    {
        [Fact]
        public void WipeDiskWipesFreeSpaceOnly()
        {
            // WipeDisk must leave an existing file byte for byte unchanged and add no entries, yet
            // still raise progress at least once.
            string path = this.MakeFile("keep.bin", 30);
            byte[] before = File.ReadAllBytes(path);
            int progress = 0;
            ComEvents.For(this.shredder).OnProgress += p => progress++;
            int errorCode;
            this.shredder.WipeDisk(this.folder, out errorCode);
            Assert.Equal(WipeStatus.NoError, (WipeStatus) errorCode);
            Assert.Equal(before, File.ReadAllBytes(path));
            // Whatever the free-space pass writes must be gone afterwards, so only the original
            // file may be listed.
            Assert.Equal(new[] { path }, Directory.GetFileSystemEntries(this.folder));
            Assert.NotEqual(0, progress);
        }

        [Fact]
        public void WipeFullDiskDeletesFilesAndFormatsOnRequest()
        {
            this.MakeFile("a.bin", 10);
            this.MakeFile(Path.Combine("sub", "b.bin"), 10);
            // Without the format option, a full wipe removes files at every depth but keeps the
            // directories, so only "sub" is left.
            Assert.Equal(0, this.shredder.WipeFullDisk(this.folder));
            Assert.Equal(new[] { Path.Combine(this.folder, "sub") }, Directory.GetFileSystemEntries(this.folder, "*", SearchOption.AllDirectories));
            // Once the format flag is set, the next full wipe also removes the emptied subfolder
            // and leaves the root folder empty.
            this.shredder.SetFormatDiskAfterFullWipe(1);
            this.MakeFile(Path.Combine("sub", "c.bin"), 10);
            Assert.Equal(0, this.shredder.WipeFullDisk(this.folder));
            Assert.Empty(Directory.GetFileSystemEntries(this.folder));

            // A path that does not exist is reported as UnmountDrive by WipeDisk through its out
            // code and by WipeFullDisk through its return value.
            string missing = Path.Combine(this.folder, "missing");
            int errorCode;
            this.shredder.WipeDisk(missing, out errorCode);
            Assert.Equal(WipeStatus.UnmountDrive, (WipeStatus) errorCode);
            Assert.Equal((int) WipeStatus.UnmountDrive, this.shredder.WipeFullDisk(missing));
        }

        [Theory]
        [InlineData("SHREDDERCOM_RECYCLE_DIR")]
        [InlineData("SHREDDERCOM_BROWSER_DIR")]
        [InlineData("SHREDDERCOM_TEMP_DIR")]
        public void TraceWipesEmptyTheirFolder(string variable)
        {
            // Picks the call whose folder the given variable names; each call gets null, so the
            // folder can come only from the environment.
            Func<int> wipe = variable == "SHREDDERCOM_RECYCLE_DIR" ? () => this.shredder.WipeRecycle(null)
                : variable == "SHREDDERCOM_BROWSER_DIR" ? () => this.shredder.WipeBrowserFiles(null)
                : (Func<int>) (() => this.shredder.WipeTempFiles(null));
            this.MakeFile("a.bin", 10);
            this.MakeFile("b.bin", 10);
            // With the variable cleared, the call returns FileNotFound and leaves both files in
            // the test folder alone.
            Environment.SetEnvironmentVariable(variable, null);
            Assert.Equal((int) WipeStatus.FileNotFound, wipe());
            Assert.Equal(2, Directory.GetFiles(this.folder).Length);
            Environment.SetEnvironmentVariable(variable, this.folder);
            try
            {
                Assert.Equal(0, wipe());
                Assert.Empty(Directory.GetFileSystemEntries(this.folder));
            }
            finally
            {
                // Environment variables are process-wide, so this one is cleared in finally so
                // that later tests cannot see this folder.
                Environment.SetEnvironmentVariable(variable, null);
            }
        }

        [Fact]
        public void WipeOutlookDataWipesOneItem()
        {
            this.MakeFile("item1", 10);
            string other = this.MakeFile("item2", 10);
            Environment.SetEnvironmentVariable("SHREDDERCOM_OUTLOOK_DIR", this.folder);
            try
            {
                // Only the named item is wiped and the other file stays; an unknown name and the
                // empty string both give FileNotFound.
                Assert.Equal(0, this.shredder.WipeOutlookData("item1"));
                Assert.Equal(new[] { other }, Directory.GetFiles(this.folder));
                Assert.Equal((int) WipeStatus.FileNotFound, this.shredder.WipeOutlookData("item3"));
                Assert.Equal((int) WipeStatus.FileNotFound, this.shredder.WipeOutlookData(string.Empty));
            }
            finally
            {
                Environment.SetEnvironmentVariable("SHREDDERCOM_OUTLOOK_DIR", null);
            }
        }
    }
}

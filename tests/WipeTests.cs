/*
 * Wiping files: steps, method presets, options and the error paths of Wipe.
 */
namespace ShredderCOM.net
{
    using System.IO;
    using System.Linq;
    using Xunit;

    public class WipeTests : EngineTest
    {
        /// <summary>
        /// Builds the expected bytes by cycling the pattern to the given length, e.g. length 5 with
        /// 1, 2, 3 gives 1, 2, 3, 1, 2, and compares the whole file, so the file's length must be
        /// unchanged.
        /// </summary>
        private static void AssertHolds(string path, int length, params byte[] pattern)
        {
            Assert.Equal(Enumerable.Range(0, length).Select(i => pattern[i % pattern.Length]), File.ReadAllBytes(path));
        }

        [Fact]
        public void PatternStepOverwritesEveryFile()
        {
            string first = this.MakeFile("a.bin", 100);
            string second = this.MakeFile("b.bin", 3);
            this.shredder.SetBufferSize(16);
            // A result of 0 means the step was accepted; the 100-byte file needs seven 16-byte
            // buffers with 4 bytes in the last, and the 3-byte file less than one buffer.
            Assert.Equal(0, this.shredder.AddPatternStep(new byte[] { 0xAB }));
            Assert.Equal(WipeStatus.NoError, this.Wipe(first, second));
            AssertHolds(first, 100, 0xAB);
            AssertHolds(second, 3, 0xAB);
        }

        [Fact]
        public void PresetReplacesStepsAndOptionsAddPasses()
        {
            string path = this.MakeFile("a.bin", 50);
            this.shredder.AddPatternStep(new byte[] { 0x11 });
            ((IWipeMethods) this.shredder).GermanVSITR();
            this.Wipe(path);
            AssertHolds(path, 50, 0xAA);
            // Zero after wipe adds a final zero pass on top of the preset's steps.
            this.shredder.SetZeroAfterWipe(1);
            this.Wipe(path);
            AssertHolds(path, 50, 0x00);
            this.shredder.SetZeroAfterWipe(0);
            // After Reset, the 3-byte pattern must continue across 4-byte buffers: byte 4 starts
            // the second buffer with 2, not 1.
            this.shredder.Reset();
            this.shredder.AddPatternStep(new byte[] { 1, 2, 3 });
            this.shredder.SetBufferSize(4);
            this.Wipe(path);
            AssertHolds(path, 50, 1, 2, 3);
        }

        [Fact]
        public void DeleteWithWipeNameLeavesNothing()
        {
            // With both delete and rename on, an empty folder shows that nothing is left under the
            // original name or any other.
            string path = this.MakeFile("secret-name.txt", 20);
            this.shredder.SetDeleteAfterWipe(1);
            this.shredder.SetWipeName(1);
            Assert.Equal(WipeStatus.NoError, this.Wipe(path));
            Assert.Empty(Directory.GetFileSystemEntries(this.folder));
        }

        [Fact]
        public void FailuresAreReportedAndTheOtherFilesGoOn()
        {
            string path = this.MakeFile("a.bin", 10);
            this.shredder.AddPatternStep(new byte[] { 0x5A });
            // A missing first path does not stop the next one: it is still overwritten, while the
            // run returns FileNotFound.
            Assert.Equal(WipeStatus.FileNotFound, this.Wipe(Path.Combine(this.folder, "missing"), path));
            AssertHolds(path, 10, 0x5A);

            string locked = this.MakeFile("locked.bin", 10);
            byte[] before = File.ReadAllBytes(locked);
            // A read-only file is refused as FileLocked and left unchanged until SetUnlockFile
            // allows the wipe.
            File.SetAttributes(locked, FileAttributes.ReadOnly);
            Assert.Equal(WipeStatus.FileLocked, this.Wipe(locked));
            Assert.Equal(before, File.ReadAllBytes(locked));
            this.shredder.SetUnlockFile(1);
            Assert.Equal(WipeStatus.NoError, this.Wipe(locked));
            AssertHolds(locked, 10, 0x5A);

            // An exclusive open by this process also gives FileLocked; the using block closes the
            // stream so the folder can be deleted afterwards.
            using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                Assert.Equal(WipeStatus.FileLocked, this.Wipe(path));
            }
            // An empty pattern is refused with a nonzero result.
            Assert.NotEqual(0, this.shredder.AddPatternStep(new byte[0]));
        }
    }
}

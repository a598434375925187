/*
 * Base of the tests: registers the engine stand-in, as installing the COM server would, and gives
 * each test an engine and its own temporary folder, removed afterwards.
 */
namespace ShredderCOM.net
{
    using System;
    using System.IO;

    public abstract class EngineTest : IDisposable
    {
        protected readonly string folder = Path.Combine(Path.GetTempPath(), "shredder-" + Guid.NewGuid().ToString("N"));

        protected readonly ShredderClass shredder;

        protected EngineTest()
        {
            EngineRegistration.Register();
            Directory.CreateDirectory(this.folder);
            this.shredder = new ShredderClass();
        }

        protected WipeStatus Wipe(params string[] paths)
        {
            int errorCode;
            this.shredder.Wipe(string.Join("|", paths), out errorCode);
            return (WipeStatus) errorCode;
        }

        protected string MakeFile(string name, int length)
        {
            string path = Path.Combine(this.folder, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            byte[] content = new byte[length];
            new Random(length).NextBytes(content);
            File.WriteAllBytes(path, content);
            return path;
        }

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }
    }
}

/*
 * Stand-in for the native erasure engine behind ShredderClass (see DESIGN.md, "The engine stand-in's
 * contract"): steps, presets and options; real overwriting of files, of a folder standing for a
 * drive and of the trace folders named by environment variables; events through a connection
 * point; run control; and licence calls that stand for a licence server that always refuses.
 */
namespace ShredderCOM.net
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Security.Cryptography;
    using System.Text;
    using System.Threading;

    [ClassInterface(ClassInterfaceType.None)]
    internal sealed class Engine : IShredderView, IWipeMethods, ISynchronizeHandle, IConnectionPointContainer
    {
        /// <summary>
        /// The passes of the list; null stands for a random pass.
        /// </summary>
        private readonly List<byte[]> steps = new List<byte[]>();
        private readonly EventConnectionPoint connectionPoint = new EventConnectionPoint();
        private readonly RandomNumberGenerator random = RandomNumberGenerator.Create();
        private readonly string eventName = "ShredderCOM.WipeFinished." + Guid.NewGuid().ToString("N");
        private readonly EventWaitHandle finished;
        private readonly object gate = new object();
        private uint bufferSize;
        private uint repeatCount;
        private bool zeroAfterWipe;
        private bool deleteAfterWipe;
        private bool wipeName;
        private bool unlockFile;
        private bool formatDiskAfterFullWipe;
        private bool paused;
        private bool stopped;
        private string licenseNumber;
        private string licenseEmail;

        public Engine()
        {
            this.finished = new EventWaitHandle(true, EventResetMode.ManualReset, this.eventName);
        }

        [DllImport("ole32.dll")]
        private static extern IntPtr CreateConnectionPointProxy(IntPtr target);

        public void SetBufferSize(uint size) { this.bufferSize = size; }

        public void SetRepeatCount(uint count) { this.repeatCount = count; }

        public void SetZeroAfterWipe(int enabled) { this.zeroAfterWipe = enabled != 0; }

        public void SetDeleteAfterWipe(int enabled) { this.deleteAfterWipe = enabled != 0; }

        public void SetWipeName(int enabled) { this.wipeName = enabled != 0; }

        public void SetUnlockFile(int enabled) { this.unlockFile = enabled != 0; }

        public void SetFormatDiskAfterFullWipe(int enabled) { this.formatDiskAfterFullWipe = enabled != 0; }

        public void Reset() { this.steps.Clear(); }

        public void AddRandomSequenceStep() { this.steps.Add(null); }

        public int AddPatternStep(IntPtr pattern)
        {
            byte[] bytes = new byte[Marshal.ReadInt64(pattern, -8)];
            if (bytes.Length == 0)
            {
                return 1;
            }
            Marshal.Copy(pattern, bytes, 0, bytes.Length);
            this.steps.Add(bytes);
            return 0;
        }

        public void Wipe(string files, out int errorCode)
        {
            errorCode = this.Run(files.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries), this.deleteAfterWipe);
        }

        /// <summary>
        /// Free space: a filler file of one buffer takes every pass and is then deleted.
        /// </summary>
        public void WipeDisk(string disk, out int errorCode)
        {
            if (!Directory.Exists(disk))
            {
                errorCode = (int) WipeStatus.UnmountDrive;
                return;
            }
            string filler = Path.Combine(disk, "ShredderCOM.fill");
            try
            {
                File.WriteAllBytes(filler, new byte[this.BufferLength]);
                errorCode = this.Run(new[] { filler }, true);
            }
            finally
            {
                File.Delete(filler);
            }
        }

        public int WipeFullDisk(string disk)
        {
            if (!Directory.Exists(disk))
            {
                return (int) WipeStatus.UnmountDrive;
            }
            int result = this.Run(Directory.GetFiles(disk, "*", SearchOption.AllDirectories), true);
            if (this.formatDiskAfterFullWipe && result == (int) WipeStatus.NoError)
            {
                foreach (string folder in Directory.GetDirectories(disk))
                {
                    Directory.Delete(folder, true);
                }
            }
            return result;
        }

        public int WipeRecycle(string fakeParam) { return this.WipeFolder("SHREDDERCOM_RECYCLE_DIR"); }

        public int WipeBrowserFiles(string fakeParam) { return this.WipeFolder("SHREDDERCOM_BROWSER_DIR"); }

        public int WipeTempFiles(string fakeParam) { return this.WipeFolder("SHREDDERCOM_TEMP_DIR"); }

        public int WipeOutlookData(string itemId)
        {
            string folder = Engine.Folder("SHREDDERCOM_OUTLOOK_DIR");
            string name = Path.GetFileName(itemId);
            return folder == null || string.IsNullOrEmpty(name) ? (int) WipeStatus.FileNotFound : this.Run(new[] { Path.Combine(folder, name) }, true);
        }

        public void Stop()
        {
            lock (this.gate)
            {
                this.stopped = true;
                Monitor.PulseAll(this.gate);
            }
        }

        public void Pause()
        {
            lock (this.gate)
            {
                this.paused = true;
            }
        }

        public void Resume()
        {
            lock (this.gate)
            {
                this.paused = false;
                Monitor.PulseAll(this.gate);
            }
        }

        public string GetEventName() { return this.eventName; }

        public void GetHandle(out IntPtr ph) { ph = this.finished.SafeWaitHandle.DangerousGetHandle(); }

        public void GetLicenseState(out int counts, out double expirationDate)
        {
            counts = 0;
            expirationDate = DateTime.Today.ToOADate();
        }

        public int GetLicenseRequest(out string installKey, out string licenseKey, out string sign, out string email)
        {
            installKey = Engine.Hash(Environment.MachineName);
            licenseKey = this.licenseNumber;
            email = this.licenseEmail;
            sign = Engine.Hash(installKey + licenseKey + email);
            return 0;
        }

        /// <summary>
        /// The licence server that this stands for refuses every licence.
        /// </summary>
        public int SetLicense(string license) { return 1; }

        public void SetLicenseNumber(string license, string email)
        {
            this.licenseNumber = license;
            this.licenseEmail = email;
        }

        public int IsTrialSupported() { return 1; }

        public void BruceSchneier() { this.Preset("FF", "00", "R", "R", "R", "R", "R"); }

        public void GermanVSITR() { this.Preset("00", "FF", "00", "FF", "00", "FF", "AA"); }

        public void ITSG2006() { this.Preset("00", "FF", "R"); }

        public void PeterGutmann()
        {
            List<string> passes = new List<string> { "R", "R", "R", "R", "55", "AA", "924924", "492492", "249249" };
            passes.AddRange(Enumerable.Range(0, 16).Select(i => (i * 0x11).ToString("X2")));
            passes.AddRange(new[] { "924924", "492492", "249249", "6DB6DB", "B6DB6D", "DB6DB6", "R", "R", "R", "R" });
            this.Preset(passes.ToArray());
        }

        public void RussianGOST_P50739_95() { this.Preset("00", "R"); }

        public void USAirForce5020() { this.Preset("00", "FF", "R"); }

        public void USArmyAR380_19() { this.Preset("R", "00", "FF"); }

        public void USDoD5200_28_STD_7() { this.Preset("35", "CA", "97", "68", "AC", "53", "R"); }

        public void USDoD5220_22_M_3() { this.Preset("00", "FF", "R"); }

        public void USDoD5220_22_M_E() { this.Preset("55", "AA", "R"); }

        public void USDoD5220_22_M_ECE() { this.Preset("55", "AA", "R", "R", "55", "AA", "R"); }

        public void WipeWithRandom() { this.Preset("R"); }

        public void WipeWithZero() { this.Preset("00"); }

        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum)
        {
            // This throws in this stub, whereas IConnectionPointContainer's contract has
            // EnumConnectionPoints return an enumerator over the container's connection points.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Hands out the connection point through the native proxy, so the caller gets a real RCW.
        /// </summary>
        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
        {
            if (riid != typeof(IShredderEvt).GUID)
            {
                throw new COMException("No such connection point", unchecked((int) 0x80040200));
            }
            IntPtr target = Marshal.GetComInterfaceForObject(this.connectionPoint, typeof(IConnectionPoint));
            IntPtr proxy = Engine.CreateConnectionPointProxy(target);
            Marshal.Release(target);
            ppCP = (IConnectionPoint) Marshal.GetObjectForIUnknown(proxy);
            Marshal.Release(proxy);
        }

        private int BufferLength
        {
            get { return this.bufferSize == 0 ? 65536 : (int) this.bufferSize; }
        }

        private static string Folder(string variable)
        {
            string folder = Environment.GetEnvironmentVariable(variable);
            return string.IsNullOrEmpty(folder) || !Directory.Exists(folder) ? null : folder;
        }

        private static string Hash(string text)
        {
            using (SHA256 sha = SHA256.Create())
            {
                return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", string.Empty);
            }
        }

        private int WipeFolder(string variable)
        {
            string folder = Engine.Folder(variable);
            return folder == null ? (int) WipeStatus.FileNotFound : this.Run(Directory.GetFiles(folder), true);
        }

        private void Preset(params string[] passes)
        {
            this.Reset();
            foreach (string pass in passes)
            {
                this.steps.Add(pass == "R" ? null : Enumerable.Range(0, pass.Length / 2).Select(i => Convert.ToByte(pass.Substring(2 * i, 2), 16)).ToArray());
            }
        }

        /// <summary>
        /// The passes of one call, which every wipe shares: the steps (one random pass when there
        /// are none) as often as the repeat count says, then a zero pass when asked for.
        /// </summary>
        private List<byte[]> Passes()
        {
            List<byte[]> passes = new List<byte[]>();
            for (uint i = 0; i < Math.Max(1, this.repeatCount); i++)
            {
                passes.AddRange(this.steps.Count == 0 ? new byte[][] { null } : this.steps.ToArray());
            }
            if (this.zeroAfterWipe)
            {
                passes.Add(new byte[] { 0 });
            }
            return passes;
        }

        /// <summary>
        /// Wipes the files one after another and reports each; returns NoError, the status of the
        /// first file that failed, or StopShredding.
        /// </summary>
        private int Run(IList<string> paths, bool delete)
        {
            List<byte[]> passes = this.Passes();
            long total = paths.Where(File.Exists).Sum(path => new FileInfo(path).Length) * passes.Count;
            long done = 0;
            WipeStatus result = WipeStatus.NoError;
            lock (this.gate)
            {
                this.paused = this.stopped = false;
            }
            this.finished.Reset();
            try
            {
                foreach (string path in paths)
                {
                    WipeStatus status = this.WipeFile(path, passes, delete, total, ref done);
                    this.Status(status, path);
                    if (status == WipeStatus.StopShredding)
                    {
                        return (int) status;
                    }
                    if (status != WipeStatus.NoError)
                    {
                        this.connectionPoint.Fire(sink => sink.OnErrorReport(path + ": " + status));
                        result = result == WipeStatus.NoError ? status : result;
                    }
                }
                return (int) result;
            }
            finally
            {
                this.finished.Set();
            }
        }

        private WipeStatus WipeFile(string path, List<byte[]> passes, bool delete, long total, ref long done)
        {
            if (!File.Exists(path))
            {
                return WipeStatus.FileNotFound;
            }
            FileAttributes attributes = File.GetAttributes(path);
            if ((attributes & FileAttributes.ReadOnly) != 0)
            {
                if (!this.unlockFile)
                {
                    return WipeStatus.FileLocked;
                }
                File.SetAttributes(path, attributes & ~FileAttributes.ReadOnly);
            }
            FileStream stream;
            try
            {
                stream = new FileStream(path, FileMode.Open, FileAccess.Write, FileShare.None);
            }
            catch (IOException e) when ((e.HResult & 0xFFFF) == 32 || (e.HResult & 0xFFFF) == 33)
            {
                return WipeStatus.FileLocked;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                return WipeStatus.CannotOpenFile;
            }
            using (stream)
            {
                long length = stream.Length;
                byte[] buffer = new byte[this.BufferLength];
                for (int pass = 0; pass < passes.Count; pass++)
                {
                    stream.Position = 0;
                    for (long written = 0; written < length;)
                    {
                        if (!this.Proceed(path))
                        {
                            return WipeStatus.StopShredding;
                        }
                        int count = (int) Math.Min(buffer.Length, length - written);
                        this.Fill(buffer, passes[pass], written);
                        stream.Write(buffer, 0, count);
                        written += count;
                        done += count;
                        ProgressInfo progress = new ProgressInfoClass();
                        progress.Setup(pass + 1, passes.Count, (double) written / length, (double) done / total);
                        this.connectionPoint.Fire(sink => sink.OnProgress(progress));
                    }
                    stream.Flush(true);
                }
            }
            if (delete)
            {
                if (this.wipeName)
                {
                    string name = new string(Path.GetFileName(path).Select(c => (char) ('a' + Engine.Next(this.random, 26))).ToArray());
                    string renamed = Path.Combine(Path.GetDirectoryName(path), name);
                    File.Move(path, renamed);
                    path = renamed;
                }
                File.Delete(path);
            }
            return WipeStatus.NoError;
        }

        private static int Next(RandomNumberGenerator random, int limit)
        {
            byte[] value = new byte[1];
            random.GetBytes(value);
            return value[0] % limit;
        }

        /// <summary>
        /// Fills the buffer for the write at offset: random bytes, or the pattern continued from
        /// that offset.
        /// </summary>
        private void Fill(byte[] buffer, byte[] pattern, long offset)
        {
            if (pattern == null)
            {
                this.random.GetBytes(buffer);
                return;
            }
            for (int i = 0; i < buffer.Length; i++)
            {
                buffer[i] = pattern[(offset + i) % pattern.Length];
            }
        }

        /// <summary>
        /// Run control before each write: holds while paused, and answers false once stopped.
        /// </summary>
        private bool Proceed(string path)
        {
            bool held;
            lock (this.gate)
            {
                held = this.paused && !this.stopped;
            }
            if (held)
            {
                this.Status(WipeStatus.PauseShredding, path);
                lock (this.gate)
                {
                    while (this.paused && !this.stopped)
                    {
                        Monitor.Wait(this.gate);
                    }
                    held = !this.stopped;
                }
                if (held)
                {
                    this.Status(WipeStatus.ResumeShredding, path);
                }
            }
            lock (this.gate)
            {
                return !this.stopped;
            }
        }

        private void Status(WipeStatus status, string path)
        {
            statusInfo info = new statusInfoClass();
            info.Setup(status, path, string.Empty, status.ToString());
            this.connectionPoint.Fire(sink => sink.OnStatus(info));
        }

        /// <summary>
        /// The connection point for IShredderEvt: Advise keeps each sink under a new cookie, Unadvise
        /// drops it, and Fire calls every sink advised at that moment.
        /// </summary>
        [ClassInterface(ClassInterfaceType.None)]
        private sealed class EventConnectionPoint : IConnectionPoint
        {
            private readonly Dictionary<int, IShredderEvt> sinks = new Dictionary<int, IShredderEvt>();
            private int lastCookie;

            public void GetConnectionInterface(out Guid pIID) { pIID = typeof(IShredderEvt).GUID; }

            /// <summary>
            /// This throws in this stub, whereas IConnectionPoint's contract has
            /// GetConnectionPointContainer return the container that owns the point.
            /// </summary>
            public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) { throw new NotImplementedException(); }

            public void Advise(object pUnkSink, out int pdwCookie)
            {
                lock (this.sinks)
                {
                    pdwCookie = ++this.lastCookie;
                    this.sinks.Add(pdwCookie, (IShredderEvt) pUnkSink);
                }
            }

            public void Unadvise(int dwCookie)
            {
                lock (this.sinks)
                {
                    this.sinks.Remove(dwCookie);
                }
            }

            public void EnumConnections(out IEnumConnections ppEnum) { throw new NotImplementedException(); }

            public void Fire(Action<IShredderEvt> call)
            {
                IShredderEvt[] current;
                lock (this.sinks)
                {
                    current = this.sinks.Values.ToArray();
                }
                foreach (IShredderEvt sink in current)
                {
                    call(sink);
                }
            }
        }
    }
}

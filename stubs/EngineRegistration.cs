/*
 * Stand-in for installing the engine's COM server: Register puts class factories for ShredderClass,
 * RndClass, ProgressInfoClass and statusInfoClass into the native stand-in's class table
 * (libole32.so), so that creating those classes reaches the objects of this folder.
 */
namespace ShredderCOM.net
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security.Cryptography;

    public static class EngineRegistration
    {
        private static bool registered;

        [DllImport("ole32.dll")]
        private static extern int CoRegisterClassObject(ref Guid clsid, [MarshalAs(UnmanagedType.IUnknown)] object factory, uint context, uint flags, out uint cookie);

        /// <summary>
        /// Made once by a program before it creates the classes; later calls change nothing.
        /// </summary>
        public static void Register()
        {
            lock (typeof(EngineRegistration))
            {
                if (EngineRegistration.registered)
                {
                    return;
                }
                EngineRegistration.Add(typeof(ShredderClass), () => new Engine());
                EngineRegistration.Add(typeof(RndClass), () => new RandomGenerator());
                EngineRegistration.Add(typeof(ProgressInfoClass), () => new ProgressRecord());
                EngineRegistration.Add(typeof(statusInfoClass), () => new StatusRecord());
                EngineRegistration.registered = true;
            }
        }

        private static void Add(Type coclass, Func<object> create)
        {
            Guid clsid = coclass.GUID;
            uint cookie;
            Marshal.ThrowExceptionForHR(EngineRegistration.CoRegisterClassObject(ref clsid, new ClassFactory(create), 4, 1, out cookie));
        }

        [ClassInterface(ClassInterfaceType.None)]
        private sealed class ClassFactory : IClassFactory
        {
            private readonly Func<object> create;

            public ClassFactory(Func<object> create)
            {
                this.create = create;
            }

            public void CreateInstance(object outer, ref Guid riid, out IntPtr ppv)
            {
                ppv = Marshal.GetIUnknownForObject(this.create());
            }

            public void LockServer(int lockServer)
            {
            }
        }
    }

    /// <summary>
    /// Stand-in for the engine's progress record: Setup keeps the values, the getters return them.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    internal sealed class ProgressRecord : IProgressInfo
    {
        private int stepNumber;
        private int stepCount;
        private double stepProgress;
        private double cumulativeProgress;

        public int GetStepNumber() { return this.stepNumber; }

        public int GetStepCount() { return this.stepCount; }

        public double GetStepProgress() { return this.stepProgress; }

        public void Setup(int stepNumber, int stepCount, double stepProgress, double cumulativeProgress)
        {
            this.stepNumber = stepNumber;
            this.stepCount = stepCount;
            this.stepProgress = stepProgress;
            this.cumulativeProgress = cumulativeProgress;
        }

        public double GetCumulativeProgress() { return this.cumulativeProgress; }
    }

    /// <summary>
    /// Stand-in for the engine's status record: Setup keeps the values, the getters return them.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    internal sealed class StatusRecord : IStatusInfo
    {
        private WipeStatus status;
        private string sourceName;
        private string processName;
        private string description;

        public WipeStatus GetStatus() { return this.status; }

        public string GetDescription() { return this.description; }

        public string GetSourceName() { return this.sourceName; }

        public string GetProcessName() { return this.processName; }

        public void Setup(WipeStatus status, string sourceName, string processName, string textDescription)
        {
            this.status = status;
            this.sourceName = sourceName;
            this.processName = processName;
            this.description = textDescription;
        }
    }

    /// <summary>
    /// Stand-in for the engine's random generator: fills the caller's buffer, whose element count
    /// lies in the 8 bytes before its data, with cryptographic random bytes.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    internal sealed class RandomGenerator : IRndView
    {
        public void Generate(IntPtr buffer)
        {
            byte[] bytes = new byte[Marshal.ReadInt64(buffer, -8)];
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                random.GetBytes(bytes);
            }
            Marshal.Copy(bytes, 0, buffer, bytes.Length);
        }
    }
}

/*
 * The example: wipes the files named on the command line in one Wipe call and prints the engine's
 * events. Usage: Example.exe [--method <IWipeMethods name>] [--delete] file...
 */
namespace ShredderCOM.net
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    internal static class Program
    {
        private static int Main(string[] args)
        {
            // Installing the COM server would do this; here the stand-in in stubs/ registers it.
            EngineRegistration.Register();
            ShredderClass shredder = new ShredderClass();
            List<string> files = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--method")
                {
                    // The name after --method must match a public IWipeMethods method exactly,
                    // case included; a missing or unknown name gives null and ends in the usage
                    // message. The ++i consumes the name, so the loop does not also take it as a
                    // file.
                    MethodInfo method = i + 1 < args.Length ? typeof(IWipeMethods).GetMethod(args[++i]) : null;
                    if (method == null)
                    {
                        return Program.Usage();
                    }
                    // The chosen method is invoked on the shredder before Wipe runs, with no
                    // arguments.
                    method.Invoke(shredder, null);
                }
                else if (args[i] == "--delete")
                {
                    // --delete turns on both deleting the files after the wipe and wiping their
                    // names, passing 1 for on.
                    shredder.SetDeleteAfterWipe(1);
                    shredder.SetWipeName(1);
                }
                else
                {
                    files.Add(args[i]);
                }
            }
            // With no files, the program stops with exit code 2 before any events are hooked up.
            if (files.Count == 0)
            {
                return Program.Usage();
            }
            // The handlers are attached before Wipe, so the events fired during the call reach
            // them.
            IShredderEvt_Event events = ComEvents.For(shredder);
            // The step progress is a fraction, so it is scaled and truncated: 0.537 prints as 53%.
            events.OnProgress += progress => Console.WriteLine("progress: step {0}/{1} {2}%", progress.GetStepNumber(), progress.GetStepCount(), (int) (100 * progress.GetStepProgress()));
            events.OnStatus += status => Console.WriteLine("status: {0} {1}", status.GetStatus(), status.GetSourceName());
            events.OnErrorReport += report => Console.WriteLine("error: {0}", report);
            int errorCode;
            // All files go into one Wipe call, joined by '|': a.txt and b.txt become
            // "a.txt|b.txt".
            shredder.Wipe(string.Join("|", files), out errorCode);
            Console.WriteLine((WipeStatus) errorCode);
            // Exit code 0 means NoError and 1 any other status; Usage's 2 marks bad arguments.
            return errorCode == (int) WipeStatus.NoError ? 0 : 1;
        }

        private static int Usage()
        {
            Console.Error.WriteLine("usage: Example.exe [--method <IWipeMethods name>] [--delete] file...");
            return 2;
        }
    }
}

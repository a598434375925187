/*
 * Events and run control: what a wipe reports through IShredderEvt_Event, subscribing and removing
 * through IShredderEvt_EventProvider, and Stop, Pause, Resume and the wipe-finished handle.
 */
namespace ShredderCOM.net
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using Microsoft.Win32.SafeHandles;
    using Xunit;

    public class EventTests : EngineTest
    {
        /// <summary>
        /// Taken once in the constructor, so every handler in a test subscribes to the events of
        /// this test's engine.
        /// </summary>
        private readonly IShredderEvt_Event events;

        public EventTests()
        {
            this.events = ComEvents.For(this.shredder);
        }

        [Fact]
        public void WipeReportsProgressStatusAndErrors()
        {
            string first = this.MakeFile("a.bin", 100);
            string second = this.MakeFile("b.bin", 10);
            string missing = Path.Combine(this.folder, "missing");
            var progress = new List<(int Number, int Count, double Step, double Cumulative)>();
            var statuses = new List<(WipeStatus Status, string Source)>();
            var reports = new List<string>();
            this.events.OnProgress += p => progress.Add((p.GetStepNumber(), p.GetStepCount(), p.GetStepProgress(), p.GetCumulativeProgress()));
            this.events.OnStatus += s => statuses.Add((s.GetStatus(), s.GetSourceName()));
            this.events.OnErrorReport += reports.Add;
            ((IWipeMethods) this.shredder).USDoD5220_22_M_E();
            // The step count of 7 comes from the preset together with the repeat count and the
            // zero pass; the 40-byte buffer sets how many progress events each step raises.
            this.shredder.SetRepeatCount(2);
            this.shredder.SetZeroAfterWipe(1);
            this.shredder.SetBufferSize(40);

            // The missing path in the middle does not stop the third file: the run returns
            // FileNotFound, and the statuses follow the given order.
            Assert.Equal(WipeStatus.FileNotFound, this.Wipe(first, missing, second));
            Assert.All(progress, p => Assert.Equal(7, p.Count));
            Assert.Equal(Enumerable.Range(1, 7), progress.Where(p => p.Step == 1).Select(p => p.Number).Distinct());
            // Progress is raised per buffer written: 100 bytes in 40-byte buffers makes 3 writes
            // per step (40, 40, 20) and 10 bytes makes 1, so 7 × 3 + 7 = 28.
            Assert.Equal(7 * 3 + 7, progress.Count);
            // A final cumulative value of 1 shows that cumulative progress spans the whole run,
            // not only the last file.
            Assert.Equal(1, progress.Last().Cumulative);
            Assert.Equal(new[] { (WipeStatus.NoError, first), (WipeStatus.FileNotFound, missing), (WipeStatus.NoError, second) }, statuses);
            Assert.Contains(missing, Assert.Single(reports));
        }

        [Fact]
        public void HandlersComeAndGo()
        {
            string path = this.MakeFile("a.bin", 10);
            int calls = 0;
            // Kept in a variable so that the same delegate can be removed; a new lambda passed to
            // -= would not match the subscribed one.
            IShredderEvt_OnStatusEventHandler handler = s => calls++;
            this.events.OnStatus += handler;
            this.Wipe(path);
            this.events.OnStatus -= handler;
            this.Wipe(path);
            Assert.Equal(1, calls);

            this.events.OnStatus += handler;
            // The wipe succeeds, so only the status handler runs and the count rises to 2.
            this.events.OnErrorReport += report => calls++;
            this.Wipe(path);
            Assert.Equal(2, calls);
            ((IDisposable) this.events).Dispose();
            this.Wipe(path, Path.Combine(this.folder, "missing"));
            Assert.Equal(2, calls);
        }

        [Fact]
        public void StopPauseAndResumeSteerTheWipe()
        {
            string first = this.MakeFile("a.bin", 100);
            string second = this.MakeFile("b.bin", 100);
            byte[] before = File.ReadAllBytes(second);
            this.shredder.SetBufferSize(10);
            IntPtr handle;
            ((ISynchronizeHandle) this.shredder).GetHandle(out handle);
            // ownsHandle is false, so this wait handle never closes the handle that belongs to the
            // engine.
            ManualResetEvent finished = new ManualResetEvent(false) { SafeWaitHandle = new SafeWaitHandle(handle, false) };
            bool setWhileRunning = true;
            // On the first progress event, records whether the finished handle is already set,
            // then asks the engine to stop.
            IShredderEvt_OnProgressEventHandler stop = p =>
            {
                setWhileRunning = finished.WaitOne(0);
                this.shredder.Stop();
            };
            this.events.OnProgress += stop;
            Assert.Equal(WipeStatus.StopShredding, this.Wipe(first, second));
            // The second file is unchanged, so Stop ends the run before any later file is touched.
            Assert.Equal(before, File.ReadAllBytes(second));
            Assert.False(setWhileRunning);
            Assert.True(finished.WaitOne(0));
            // The same finished event can also be opened by the name from GetEventName, and it is
            // set.
            Assert.True(EventWaitHandle.OpenExisting(this.shredder.GetEventName()).WaitOne(0));
            this.events.OnProgress -= stop;

            ManualResetEvent paused = new ManualResetEvent(false);
            int writes = 0;
            // With 10-byte buffers the 100-byte file takes 10 writes; the first write pauses the
            // run, and the PauseShredding status wakes the resumer.
            this.events.OnProgress += p => { if (writes++ == 0) this.shredder.Pause(); };
            this.events.OnStatus += s => { if (s.GetStatus() == WipeStatus.PauseShredding) paused.Set(); };
            int writesWhilePaused = 0;
            Thread resumer = new Thread(() =>
            {
                // The wait is bounded to 10 seconds, so the wipe is resumed even if the pause
                // status never arrives.
                paused.WaitOne(10000);
                Thread.Sleep(100);
                writesWhilePaused = writes;
                this.shredder.Resume();
            });
            resumer.Start();
            Assert.Equal(WipeStatus.NoError, this.Wipe(first));
            // Join comes before the asserts so that the value written by the resumer thread is
            // visible; a count of 1 shows no progress while paused.
            resumer.Join();
            Assert.Equal(1, writesWhilePaused);
            Assert.Equal(10, writes);
        }
    }
}

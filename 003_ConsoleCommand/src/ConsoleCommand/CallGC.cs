/*
 * Console command that forces a full garbage collection, waits for finalizers to run, and then
 * prints the managed heap size and Unity's used heap size in megabytes.
 */
using System;
using System.Collections.Generic;

namespace ConsoleCommand
{
    public class CallGC : Teldetec.Console.ICommand
    {
        private Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.DO, "gc");

        #region Teldetec.Console.ICommand members
        public string name
        {
            get { return _cmdStrs.fullCmd; }
        }

        public string desc
        {
            get { return ": call System.GC.Collect()"; }
        }

        public void DoCommand(List<string> args)
        {
            GC.Collect();
            // Blocks until finalizers queued by the collection above have run, so the figures
            // below are taken after that work is done.
            GC.WaitForPendingFinalizers();

            // Bytes divided by 1024 twice gives megabytes, e.g. 52428800 bytes prints as 50;
            // passing false reads the size without forcing another collection.
            float mg1 = GC.GetTotalMemory(false) / 1024f / 1024f;
            float mg2 = (float)UnityEngine.Profiler.usedHeapSize / 1024f / 1024f;
            Teldetec.Console.Print("Garbage collection (TotalMemory = {0,7} MB, UsedHeapSize = {1,7:F} MB), if you clear Unity Memory then call : clear memory", mg1, mg2);
        }

        #endregion
    } // class CallGC
    } // namespace ConsoleCommand

/*
 * Console command that prints the managed heap size and Unity's used heap size in megabytes,
 * without collecting first.
 */
using System;
using System.Collections.Generic;

namespace ConsoleCommand
{
    public class ShowMemory : Teldetec.Console.ICommand
    {
        private Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SHOW, "memory");

        #region Teldetec.Console.ICommand members
        public string name
        {
            get { return _cmdStrs.fullCmd; }
        }

        public string desc
        {
            get { return ": Show GC.GetTotalMemory information"; }
        }

        public void DoCommand(List<string> args)
        {
            // No collection runs first, unlike CallGC, so this figure can include garbage that has
            // not yet been reclaimed.
            float mg1 = GC.GetTotalMemory(false) / 1024f / 1024f;
            float mg2 = (float)UnityEngine.Profiler.usedHeapSize / 1024f / 1024f;
            // {0,7} pads to seven characters; {1,7:F} also uses fixed-point with the culture's
            // default number of decimal digits.
            Teldetec.Console.Print("Current memory : TotalMemory = {0,7} MB, UsedHeapSize = {1,7:F} MB", mg1, mg2);
        }

        #endregion
    } // class ShowMemory
} // namespace ConsoleCommand

/*
 * Console command that asks the memory monitor to display its most recent warning screen again.
 */
using System;
using System.Collections.Generic;

namespace ConsoleCommand
{
    public class ShowMemMonitor : Teldetec.Console.ICommand
    {
        private Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SHOW, "mem.monitor");

        #region Teldetec.Console.ICommand members
        public string name
        {
            get { return _cmdStrs.fullCmd; }
        }

        public string desc
        {
            get { return ": 가장 최근에 보여주었던 메모리 경고 화면을 보여줍니다."; }
        }

        public void DoCommand(List<string> args)
        {
            // The argument 180.0f is fixed here, so every run of this command passes the same
            // value.
            Statistics.MemoryMonitor.Show(180.0f);
        }

        #endregion
    } // class ShowMemMonitor
} // namespace ConsoleCommand

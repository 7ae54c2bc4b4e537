/*
 * Console command that sets the memory monitor's cycle time, in minutes, from an integer argument.
 */
using System;
using System.Collections.Generic;

namespace ConsoleCommand
{
    public class SetMemMonitorTime : Teldetec.Console.ICommand
    {
        private Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SET, "mem.monitor.cycle");

        #region Teldetec.Console.ICommand members
        public string name
        {
            get { return _cmdStrs.fullCmd; }
        }

        public string desc
        {
            get { return ": 모니터링 주기를 설정합니다. 다음 게임 시작시 적용됩니다. (분 단위 설정)"; }
        }

        public void DoCommand(List<string> args)
        {
            int time;
            // Non-integer text is ignored silently; any integer, including zero or a negative
            // value, is stored unchecked.
            if (args.Count >= 1 && int.TryParse(args[0], out time))
            {
                // This is the same cycleTime field that SetMemMonitor and ShowMemMonitorTime
                // print.
                Statistics.MemoryMonitor.cycleTime = time;
                Teldetec.Console.Print(string.Format(" => 모니터링 주기가 {0}분으로 설정되었습니다. 해당 설정은 게임 재시작시 적용됩니다.", time));
            }
        }

        #endregion
    } // class SetMemMonitorTime
} // namespace ConsoleCommand

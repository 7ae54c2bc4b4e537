/*
 * Console command that prints the memory monitor's cycle time in minutes, as stored by
 * SetMemMonitorTime.
 */
using System;
using System.Collections.Generic;

namespace ConsoleCommand
{
    public class ShowMemMonitorTime : Teldetec.Console.ICommand
    {
        private Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SHOW, "mem.monitor.cycle");

        #region Teldetec.Console.ICommand members
        public string name
        {
            get { return _cmdStrs.fullCmd; }
        }

        public string desc
        {
            get { return ": 모니터링 주기를 보여줍니다."; }
        }

        public void DoCommand(List<string> args)
        {
            // This reads the current field value, which may differ from the cycle a monitor that
            // is already running was started with.
            Teldetec.Console.Print(string.Format(" => {0}분 마다 메모리 모니터링을 합니다. (현재 로딩되어 있는 오브젝트 수집 및 경고)", Statistics.MemoryMonitor.cycleTime));
        }

        #endregion
    } // class ShowMemMonitorTime
} // namespace ConsoleCommand

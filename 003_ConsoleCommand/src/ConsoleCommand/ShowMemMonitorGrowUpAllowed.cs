/*
 * Console command that prints the memory monitor's allowed average growth in MB, the value that
 * SetMemMonitorGrowUpAllowed stores.
 */
using System;
using System.Collections.Generic;

namespace ConsoleCommand
{
    public class ShowMemMonitorGrowUpAllowed : Teldetec.Console.ICommand
    {
        private Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SHOW, "mem.monitor.growup");

        #region Teldetec.Console.ICommand members
        public string name
        {
            get { return _cmdStrs.fullCmd; }
        }

        public string desc
        {
            get { return ": 평균 증가량 한계치를 보여줍니다. 한계치를 넘어가면 경고 화면을 보여줍니다."; }
        }

        public void DoCommand(List<string> args)
        {
            // The field is read unformatted, so a zero or negative value stored by the setter
            // prints exactly as stored.
            Teldetec.Console.Print(string.Format("평균 증가량이 {0}MB 보다 크면, 경고 화면을 보여줍니다.", Statistics.MemoryMonitor.growUpAllowedSize));
        }

        #endregion
    } // class ShowMemMonitorGrowUpAllowed
} // namespace ConsoleCommand

/*
 * Console command that sets the memory monitor's allowed average growth, in MB, from an integer
 * argument.
 */
using System;
using System.Collections.Generic;

namespace ConsoleCommand
{
    public class SetMemMonitorGrowUpAllowed : Teldetec.Console.ICommand
    {
        private Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SET, "mem.monitor.growup");

        #region Teldetec.Console.ICommand members
        public string name
        {
            get { return _cmdStrs.fullCmd; }
        }

        public string desc
        {
            get { return ": 최근 10회 이내 평균 증가량이 지정한 크기보다 크면, 경고 화면을 보여줍니다 (기본값:100, 단위:MB)"; }
        }

        public void DoCommand(List<string> args)
        {
            int size;
            // int.TryParse rejects non-integer text silently, and no range check follows, so zero
            // and negative values are stored as given.
            if (args.Count >= 1 && int.TryParse(args[0], out size))
            {
                // The value is written into the static MemoryMonitor field that
                // ShowMemMonitorGrowUpAllowed reads back.
                Statistics.MemoryMonitor.growUpAllowedSize = size;
                Teldetec.Console.Print(string.Format("평균 증가량이 {0}MB 보다 크면, 경고 화면을 보여줍니다.", size));
            }
        }

        #endregion
    } // class SetMemMonitorGrowUpAllowed
} // namespace ConsoleCommand

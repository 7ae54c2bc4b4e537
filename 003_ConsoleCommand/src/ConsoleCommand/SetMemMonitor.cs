/*
 * Console command that starts or stops the periodic memory monitor based on one on/off argument.
 * Confirmation is printed only when the monitor's Start or Stop call returns true.
 */
using System;
using System.Collections.Generic;

namespace ConsoleCommand
{
    public class SetMemMonitor : Teldetec.Console.ICommand
    {
        private Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SET, "mem.monitor");

        #region Teldetec.Console.ICommand members
        public string name
        {
            get { return _cmdStrs.fullCmd; }
        }

        public string desc
        {
            get { return ": 5분마다 메모리 검사를 합니다. 순간 많은 메모리가 사용되면, 경고 화면을 보여줍니다."; }
        }

        public void DoCommand(List<string> args)
        {
            // With no argument neither Start nor Stop is called.
            if (args.Count >= 1)
            {
                // The parsed value selects between the start branch and the stop branch below.
                bool onOrOff = Utility.ParseBoolean(args[0], false);
                if (onOrOff)
                {
                    // If Start returns false, no message prints.
                    if (Statistics.MemoryMonitor.Start())
                    {
                        // The message reports the monitor's current cycleTime in minutes.
                        Teldetec.Console.Print("메모리 모니터링이 시작되었습니다. ({0}분 마다 메모리 검사 진행)", Statistics.MemoryMonitor.cycleTime);
                    }
                }
                else
                {
                    if (Statistics.MemoryMonitor.Stop())
                    {
                        Teldetec.Console.Print("메모리 모니터링이 종료되었습니다.");
                    }
                }
            }
        }

        #endregion
    } // class SetMemMonitor
} // namespace ConsoleCommand

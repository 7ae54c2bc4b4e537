/*
 * Console command that prints the memory collection's newly appeared objects by calling
 * MemoryCollection.Print in NewlyLeakOnly mode.
 */
using System;
using System.Collections.Generic;

namespace ConsoleCommand
{
    public class ShowMemGrowUp : Teldetec.Console.ICommand
    {
        private Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SHOW, "mem.growup");

        #region Teldetec.Console.ICommand members
        public string name
        {
            get { return _cmdStrs.fullCmd; }
        }

        public string desc
        {
            get { return ": 새로 메모리에 올라온 오브젝트 목록을 보여줍니다."; }
        }

        public void DoCommand(List<string> args)
        {
            // ShowMemLeaks and ShowMemLoaded call the same Print method with other modes; only the
            // Mode value differs between them.
            Statistics.MemoryCollection.Print(Statistics.MemoryCollection.Mode.NewlyLeakOnly);
        }

        #endregion
    } // class ShowMemGrowUp
} // namespace ConsoleCommand

/*
 * Console command that prints objects that have stayed in memory, by calling
 * MemoryCollection.Print in AllLeaks mode.
 */
using System;
using System.Collections.Generic;

namespace ConsoleCommand
{
    public class ShowMemLeaks : Teldetec.Console.ICommand
    {
        private Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SHOW, "mem.leak");

        #region Teldetec.Console.ICommand members
        public string name
        {
            get { return _cmdStrs.fullCmd; }
        }

        public string desc
        {
            get { return ": 이전부터 메모리에 계속 남아 있던 오브젝트 목록을 보여줍니다."; }
        }

        public void DoCommand(List<string> args)
        {
            // This is the same Print call as ShowMemGrowUp and ShowMemLoaded; the AllLeaks mode is
            // what selects this list.
            Statistics.MemoryCollection.Print(Statistics.MemoryCollection.Mode.AllLeaks);
        }

        #endregion
    } // class ShowMemLeaks
} // namespace ConsoleCommand

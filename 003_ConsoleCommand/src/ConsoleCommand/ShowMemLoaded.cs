/*
 * Console command that prints every currently loaded object, by calling MemoryCollection.Print in
 * LoadedAll mode.
 */
using System;
using System.Collections.Generic;

namespace ConsoleCommand
{
    public class ShowMemLoaded : Teldetec.Console.ICommand
    {
        private Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SHOW, "mem.all");

        #region Teldetec.Console.ICommand members
        public string name
        {
            get { return _cmdStrs.fullCmd; }
        }

        public string desc
        {
            get { return ": 현재 로딩되어 있는 모든 오브젝트 목록을 보여줍니다."; }
        }

        public void DoCommand(List<string> args)
        {
            // Sibling commands use NewlyLeakOnly and AllLeaks with this same method; LoadedAll is
            // the mode chosen here.
            Statistics.MemoryCollection.Print(Statistics.MemoryCollection.Mode.LoadedAll);
        }

        #endregion
    } // class ShowMemLoaded
} // namespace ConsoleCommand

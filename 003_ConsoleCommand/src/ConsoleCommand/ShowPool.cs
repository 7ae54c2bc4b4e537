/*
 * Console command that prints the statistics text returned by
 * Teldetec.Memory.ObjectPoolManager.Print.
 */
using System;
using System.Collections.Generic;

namespace ConsoleCommand
{
    public class ShowPool : Teldetec.Console.ICommand
    {
        private Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SHOW, "pool");

        #region Teldetec.Console.ICommand members
        public string name
        {
            get { return _cmdStrs.fullCmd; }
        }

        public string desc
        {
            get { return ": Show Object Pool statistics"; }
        }

        public void DoCommand(List<string> args)
        {
            // The string comes back from Print and is passed to the console unchanged; arguments
            // are ignored.
            Teldetec.Console.Print(Teldetec.Memory.ObjectPoolManager.Print());
        }

        #endregion
    } // class ShowPool
	} // namespace ConsoleCommand

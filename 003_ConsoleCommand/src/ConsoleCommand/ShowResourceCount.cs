/*
 * Console command registered as SHOW "cres.cnt"; DoCommand ignores its arguments and runs no
 * statements.
 */
using System;
using System.Collections.Generic;

namespace ConsoleCommand
{
    public class ShowResourceCount : Teldetec.Console.ICommand
    {
        /// <summary>
        /// The field pairs SHOW with the sub-name, and name returns its fullCmd for console
        /// matching.
        /// </summary>
        private Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SHOW, "cres.cnt");

        #region Teldetec.Console.ICommand members
        public string name
        {
            get { return _cmdStrs.fullCmd; }
        }

        public string desc
        {
            get { return ": Show CResources count of game and ui object."; }
        }

        public void DoCommand(List<string> args)
        {
        }

        #endregion
    } // class ShowResourceCount
} // namespace ConsoleCommand

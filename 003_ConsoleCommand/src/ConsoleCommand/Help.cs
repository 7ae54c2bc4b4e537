using System;
using System.Collections.Generic;

namespace ConsoleCommand
{
    /// <summary>
    /// Console command "help" (also typed as "?"): the general help and every command's name, or
    /// the help of the command given.
    /// </summary>
    public class Help : Teldetec.Console.ICommand
    {
        private Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.DEFAULT, "help");

        #region Teldetec.Console.ICommand members
        public string name
        {
            get { return _cmdStrs.fullCmd; }
        }

        public string desc
        {
            get { return "<command> : Show the command list or the help of a command."; }
        }

        public void DoCommand(List<string> args)
        {
            Teldetec.Console.ShowConsoleCommandHelp(string.Join(" ", args.ToArray()));
        }

        #endregion
    } // class Help
} // namespace ConsoleCommand

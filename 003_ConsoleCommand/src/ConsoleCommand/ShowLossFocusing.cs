/*
 * Console command that prints the current LossFocusing.Enabled flag, the same flag that
 * SetLossFocusing writes.
 */
using System;
using System.Collections.Generic;

namespace ConsoleCommand
{
    public class ShowLossFocusing : Teldetec.Console.ICommand
    {
        private Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SHOW, "lossfocus");

        #region Teldetec.Console.ICommand members
        public string name
        {
            get { return _cmdStrs.fullCmd; }
        }

        public string desc
        {
            get { return ": Not yet commented."; }
        }

        public void DoCommand(List<string> args)
        {
            // The parsed bool is printed here, whereas the setter echoes the raw text it was
            // given.
            Teldetec.Console.Print("LossFocusing = {0}", LossFocusing.Enabled);
        }

        #endregion
    } // class ShowLossFocusing
} // namespace ConsoleCommand

/*
 * Console command that turns the LossFocusing feature on or off from one on/off argument.
 */
using System;
using System.Collections.Generic;

namespace ConsoleCommand
{
    public class SetLossFocusing : Teldetec.Console.ICommand
    {
        private Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SET, "lossfocus");

        #region Teldetec.Console.ICommand members
        public string name
        {
            get { return _cmdStrs.fullCmd; }
        }

        public string desc
        {
            get { return "[on/off] : Not yet commented."; }
        }

        public void DoCommand(List<string> args)
        {
            bool param1;
            // A missing or unparsable argument leaves LossFocusing.Enabled unchanged and prints
            // nothing.
            if (args.Count >= 1 && Utility.TryParseBoolean(args[0], out param1))
            {
                LossFocusing.Enabled = param1;
                // The raw argument text is echoed rather than the parsed bool, so the output shows
                // exactly what was typed.
                Teldetec.Console.Print("LossFocusing = {0}", args[0]);
            }
        }

        #endregion
    } // class SetLossFocusing
} // namespace ConsoleCommand

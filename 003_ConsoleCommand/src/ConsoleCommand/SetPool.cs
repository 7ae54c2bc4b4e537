/*
 * Console command that switches object pooling on or off on the global reference and stores the
 * choice in PlayerPrefs.
 */
using System;
using System.Collections.Generic;

namespace ConsoleCommand
{
    public class SetPool : Teldetec.Console.ICommand
    {
        private Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SET, "pool");

        #region Teldetec.Console.ICommand members
        public string name
        {
            get { return _cmdStrs.fullCmd; }
        }

        public string desc
        {
            get { return "[on/off] : Use object memory pool on/off"; }
        }

        public void DoCommand(List<string> args)
        {
            bool param1;
            // A missing or unparsable argument leaves both the flag and PlayerPrefs untouched.
            if (args.Count >= 1 && Utility.TryParseBoolean(args[0], out param1))
            {
                NrGlobalReference.Instance.usePool = param1;
                Teldetec.Console.Print("set use pool {0}", param1);

                // Anything that reads the "UsePool" key back must use this same mapping, where
                // true is written as 0 and false as 1.
                UnityEngine.PlayerPrefs.SetInt("UsePool", (NrGlobalReference.Instance.usePool ? 0 : 1));
            }
        }

        #endregion
    } // class SetPool
} // namespace ConsoleCommand

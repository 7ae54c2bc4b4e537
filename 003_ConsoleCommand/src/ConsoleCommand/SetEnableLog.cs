/*
 * Console command that sets NrGlobalReference.Instance.IsEnableLog from a boolean first argument,
 * saves the choice in PlayerPrefs and prints the new mode. A missing or unparsable argument
 * changes nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ConsoleCommand
{
    public class SetEnableLog : Teldetec.Console.ICommand
    {
        Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SET, "log");
        #region ICommand implementation
        public SetEnableLog()
        {
        }

        public string name
        {
            get
            {
                return this._cmdStrs.fullCmd;
            }
        }

        public string desc
        {
            get
            {
                return "[on/off] : ";
            }
        }

        public void DoCommand(List<string> args)
        {
            bool enabled;
            if (args.Count >= 1 && Utility.TryParseBoolean(args[0], out enabled))
            {
                NrGlobalReference.Instance.IsEnableLog = enabled;
                // Saved as 1 for on and 0 for off under the "EnableLog" key.
                PlayerPrefs.SetInt("EnableLog", enabled ? 1 : 0);

                Teldetec.Console.Print("log mode {0}.", enabled);
            }
        }
        #endregion
    }
}

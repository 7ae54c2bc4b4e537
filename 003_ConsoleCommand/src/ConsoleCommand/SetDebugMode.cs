/*
 * Console command that turns debug mode on or off. When the first argument parses as a boolean, it
 * sets NrGlobalReference.Instance.IsDebugMode, stores the choice in PlayerPrefs and echoes the new
 * mode to the console.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ConsoleCommand
{
    public class SetDebugMode : Teldetec.Console.ICommand
    {
        Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SET, "debug");
        #region ICommand implementation
        public SetDebugMode()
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
                return "[on/off] : Debug mode on/off.";
            }
        }

        public void DoCommand(List<string> args)
        {
            bool enabled;
            if (args.Count >= 1 && Utility.TryParseBoolean(args[0], out enabled))
            {
                NrGlobalReference.Instance.IsDebugMode = enabled;
                // Stored as 1 for on and 0 for off under "EnableDebug" in Unity's persisted
                // PlayerPrefs; nothing is written when parsing fails.
                PlayerPrefs.SetInt("EnableDebug", enabled ? 1 : 0);

                Teldetec.Console.Print("debug mode {0}.", enabled);
            }
        }
        #endregion
    }
}

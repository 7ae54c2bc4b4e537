/*
 * Console command that turns the form UI on or off by setting NOUIMode on the FormsManager
 * singleton from a boolean first argument, then echoes the command name with the argument as
 * typed. A missing or unparsable argument changes nothing. The file also holds a second ICommand
 * class, registered under SET with the sub-name guildwarui.
 */
using System.Collections.Generic;
using UnityForms;

namespace ConsoleCommand
{
    public class SetUI : Teldetec.Console.ICommand
    {
        Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SET, "ui");
        #region ICommand implementation
        public SetUI()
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
                // NOUIMode holds the inverse of the argument: "on" (true) sets NOUIMode to false
                // so the UI stays shown, and "off" sets it to true.
                NrTSingleton<FormsManager>.Instance.NOUIMode = !enabled;

                Teldetec.Console.Print("{0} {1}", _cmdStrs.fullCmd, args[0]);
            }
        }
        #endregion
    }
    public class ShowGuildWar : Teldetec.Console.ICommand
    {
        Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SET, "guildwarui");
        #region ICommand implementation
        public ShowGuildWar()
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
        }
        #endregion
    }
}

/*
 * Console command that sets m_Watch on the NrGameDramaManager singleton from a boolean first
 * argument. It then echoes the full command name followed by the argument.
 */
using System.Collections.Generic;

namespace ConsoleCommand
{
    public class SetGameDrama : Teldetec.Console.ICommand
    {
        Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SET, "drama");
        #region ICommand implementation
        public SetGameDrama()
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
                return "[on/off] : Game drama on/off";
            }
        }

        public void DoCommand(List<string> args)
        {
            bool enable;
            if (args.Count >= 1 && Utility.TryParseBoolean(args[0], out enable))
            {
                NrTSingleton<NrGameDramaManager>.Instance.m_Watch = enable;

                // Prints args[0] exactly as the user typed it, not the parsed bool, so the user's
                // own spelling appears rather than True or False.
                Teldetec.Console.Print("{0} {1}", _cmdStrs.fullCmd, args[0]);
            }
        }
        #endregion
    }
}

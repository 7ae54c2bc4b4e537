/*
 * Console command that sets the static NrChatManager.ChatFilter flag from a boolean first argument
 * and echoes the command name with the argument as typed. Nothing happens when the argument is
 * missing or fails to parse.
 */
using System.Collections.Generic;

namespace ConsoleCommand
{
    public class SetInspection : Teldetec.Console.ICommand
    {
        Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SET, "inspection");
        #region ICommand implementation
        public SetInspection()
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
                return "[on/off] : Chatting inspection on/off.";
            }
        }

        public void DoCommand(List<string> args)
        {
            bool enable;
            if (args.Count >= 1 && Utility.TryParseBoolean(args[0], out enable))
            {
                // Applied with no inversion: a true value turns the filter on.
                NrChatManager.ChatFilter = enable;

                Teldetec.Console.Print("{0} {1}", _cmdStrs.fullCmd, args[0]);
            }
        }
        #endregion
    }
}

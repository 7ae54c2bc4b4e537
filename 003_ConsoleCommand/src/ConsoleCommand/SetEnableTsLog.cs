/*
 * Console command that enables or disables a set of TsLog log types from a boolean first argument
 * and then prints the resulting mode. Unlike the log and debug commands, it writes nothing to
 * PlayerPrefs.
 */
using System.Collections.Generic;

namespace ConsoleCommand
{
    public class SetEnableTsLog : Teldetec.Console.ICommand
    {
        Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SET, "tslog");
        #region ICommand implementation
        public SetEnableTsLog()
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
                // The ELogType values are combined with bitwise OR into one mask, so a single call
                // switches all of them together.
                TsLog.EnableLogType(TsLog.ELogType.Debug | TsLog.ELogType.Error | TsLog.ELogType.Error, enabled);

                Teldetec.Console.Print("tslog mode {0}.", enabled);
            }
        }
        #endregion
    }
}

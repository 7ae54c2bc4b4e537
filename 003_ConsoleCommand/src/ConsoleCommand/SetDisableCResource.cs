/*
 * Console command that parses one on/off argument and prints the command's full name together with
 * the parsed value.
 */
using System;
using System.Collections.Generic;

namespace ConsoleCommand
{
    public class SetDisableCResource : Teldetec.Console.ICommand
    {
        private Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SET, "cres.disable");

        #region Teldetec.Console.ICommand members
        public string name
        {
            get { return _cmdStrs.fullCmd; }
        }

        public string desc
        {
            get { return "[on/off] : Resource 로딩 후에 컬렉션에 캐싱하는 기능을 비활성화시킵니다. (기본값=on)"; }
        }

        public void DoCommand(List<string> args)
        {
            bool disable;
            // The && short-circuits, so the parser is never called with no arguments; text that
            // fails to parse prints nothing.
            if (args.Count >= 1 && Utility.TryParseBoolean(args[0], out disable))
            {
                Teldetec.Console.Print("{0} = {1}.", _cmdStrs.fullCmd, disable);
            }
        }

        #endregion
    } // class SetDisableCResource
} // namespace ConsoleCommand

/*
 * Console command that sets the static CombineChildren.useCombineChildren flag from its first
 * argument. The flag changes only when at least one argument is given and Utility.TryParseBoolean
 * accepts it. Otherwise the command changes nothing and prints nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using Teldetec.Memory;

namespace ConsoleCommand
{
    public class SetCombineMesh : Teldetec.Console.ICommand
    {
        Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SET, "combinemesh");
        #region ICommand implementation
        public SetCombineMesh()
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
                return ": 컨바인 메쉬 사용 on/off";
            }
        }

        public void DoCommand(List<string> args)
        {
            bool enable;
            // The count is checked first, so args[0] is never read from an empty list, and
            // short-circuiting also skips the parse.
            if (args.Count >= 1 && Utility.TryParseBoolean(args[0], out enable))
            {
                CombineChildren.useCombineChildren = enable;
            }
        }
        #endregion
    }
}

/*
 * Two console commands share the static TsCaching.EnableCacheReady flag: the SET form writes it
 * from a boolean first argument, and the SHOW form only reads it. Both print the flag as ON or
 * OFF. The SET form prints only after a successful parse, so a missing or unparsable argument
 * leaves the flag unchanged and gives no output.
 */
using System.Collections.Generic;
using UnityEngine;
using Teldetec.Memory;

namespace ConsoleCommand
{
    public class SetEnableCacheReady : Teldetec.Console.ICommand
    {
        Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SET, "cache.ready");
        #region ICommand implementation
        public SetEnableCacheReady()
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
                return ": 캐쉬 레디 on/off (유니티 웹플레이어 테스트 용)";
            }
        }

        public void DoCommand(List<string> args)
        {
            bool enabled;
            if (args.Count >= 1 && Utility.TryParseBoolean(args[0], out enabled))
            {
                TsCaching.EnableCacheReady = enabled;

                // The flag is read back after it is assigned, so the echo shows the stored value
                // rather than the raw argument.
                Teldetec.Console.Print(string.Format("Cache.Ready => {0}", ((TsCaching.EnableCacheReady) ? "ON" : "OFF")));
            }
        }
        #endregion
    }
    /// <summary>
    /// Read-only counterpart under the SHOW main command with the same sub-name; it ignores its
    /// arguments.
    /// </summary>
    public class ShowEnableCacheReady : Teldetec.Console.ICommand
    {
        Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SHOW, "cache.ready");

        #region ICommand implementation
        public ShowEnableCacheReady()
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
                return ": 캐쉬 레디 상태를 보여줍니다";
            }
        }

        public void DoCommand(List<string> args)
        {
            Teldetec.Console.Print(string.Format("Cache.Ready : {0}", ((TsCaching.EnableCacheReady) ? "ON" : "OFF")));
        }
        #endregion
    }
}

/*
 * Two console commands around the static TsBundle Option.usePatchDir flag: the SET form assigns it
 * from a boolean first argument, and the SHOW form prints it. Both render the flag as ON or OFF.
 * The SET form neither changes the flag nor prints when the argument is missing or does not parse,
 * and neither form stores anything in PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;
using TsBundle;

namespace ConsoleCommand
{
    public class SetUsePatchDirDownload : Teldetec.Console.ICommand
    {
        Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SET, "verdir");
        #region ICommand implementation
        public SetUsePatchDirDownload()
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
                return ": 패치하위폴더에서 다운로드 받기 기능 사용 on/off";
            }
        }

        public void DoCommand(List<string> args)
        {
            bool enabled;
            if (args.Count >= 1 && Utility.TryParseBoolean(args[0], out enabled))
            {
                Option.usePatchDir = enabled;

                // Prints the flag read back after the assignment, using an arrow to mark a change,
                // while the SHOW form uses a colon.
                Teldetec.Console.Print(string.Format("TsBundle.Option.usePatchDir => {0}", ((Option.usePatchDir) ? "ON" : "OFF")));
            }
        }
        #endregion
    }

    /// <summary>
    /// Read-only form under SHOW with the same sub-name; it ignores its arguments.
    /// </summary>
    public class ShowUsePatchDirDownload : Teldetec.Console.ICommand
    {
        Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SHOW, "verdir");
        #region ICommand implementation
        public ShowUsePatchDirDownload()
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
                return ": 패치버전별 폴더 다운로드 여부를 보여줍니다.";
            }
        }

        public void DoCommand(List<string> args)
        {
            Teldetec.Console.Print(string.Format("TsBundle.Option.usePatchDir : {0}", ((Option.usePatchDir) ? "ON" : "OFF")));
        }
        #endregion
    }
}

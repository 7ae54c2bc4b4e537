/*
 * Two console commands around the static TsCaching.useCustomCacheOnly flag. The TOGGLE form flips
 * the flag only on Android, saves it to PlayerPrefs and prints ON or OFF. On other platforms it
 * does nothing and prints nothing. The SHOW form prints the current value on any platform.
 */
using System.Collections.Generic;
using UnityEngine;
using TsBundle;

namespace ConsoleCommand
{
    public class SetUseCustomCacheOnly : Teldetec.Console.ICommand
    {
        Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.TOGGLE, "customonly");
        #region ICommand implementation
        public SetUseCustomCacheOnly()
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
                return ": 커스텀 캐싱만 사용할지 유니티 캐싱과 같이 사용할지 결정하는 기능 (안드로이드에서만 가능!)";
            }
        }

        public void DoCommand(List<string> args)  //Unused args
        {
            if (TsPlatform.IsAndroid)
            {
                // Flips rather than sets, so running the command twice restores the starting
                // value; no argument is read.
                TsCaching.useCustomCacheOnly = !TsCaching.useCustomCacheOnly;
                // Written after the flip as 1 or 0 under "customcacheonly", so the saved value
                // matches the flag in memory.
                PlayerPrefs.SetInt("customcacheonly", TsCaching.useCustomCacheOnly ? 1 : 0); // 영구저장
                Teldetec.Console.Print(string.Format("UseCustomCacheOnly : {0}", ((TsCaching.useCustomCacheOnly) ? "ON" : "OFF")));
            }
        }
        #endregion
    }
    /// <summary>
    /// Read-only counterpart under SHOW; it reports the flag even on platforms where the toggle
    /// does nothing.
    /// </summary>
    public class ShowUseCustomCacheOnly : Teldetec.Console.ICommand
    {
        Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SHOW, "customonly");
        #region ICommand implementation
        public ShowUseCustomCacheOnly()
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
                return ": 커스텀 캐싱만 사용하는 유무를 보여줍니다.";

            }
        }

        public void DoCommand(List<string> args) //unused args
        {
            Teldetec.Console.Print(string.Format("UseCustomCacheOnly : {0}", ((TsCaching.useCustomCacheOnly) ? "ON" : "OFF")));
        }
        #endregion
    }
}

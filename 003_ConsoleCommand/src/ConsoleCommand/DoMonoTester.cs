/*
 * Console command under DO that, when run, creates a new GameObject named after TsMonoTester with
 * a TsMonoTester component added. It ignores its arguments, and each run creates one more such
 * object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ConsoleCommand
{
    public class DoMonoTester : Teldetec.Console.ICommand
    {
        Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.DO, "monotester");
        #region ICommand implementation
        public DoMonoTester()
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
                return ": Mono 메모리 체크";
            }
        }

        public void DoCommand(List<string> args)
        {
            new GameObject(typeof(TsMonoTester).Name, typeof(TsMonoTester));
        }
        #endregion
    }
}

/*
 * Console command registered as SHOW "cres.disable"; DoCommand ignores its arguments and runs no
 * statements.
 */
using System;
using System.Collections.Generic;

namespace ConsoleCommand
{
    public class ShowDisableCResource : Teldetec.Console.ICommand
    {
        /// <summary>
        /// The name property returns this field's fullCmd, which the console matches against typed
        /// input.
        /// </summary>
        private Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SHOW, "cres.disable");

        #region Teldetec.Console.ICommand members
        public string name
        {
            get { return _cmdStrs.fullCmd; }
        }

        public string desc
        {
            get { return "Resource 로딩 후에 컬렉션에 캐싱하는 기능을 비활성화상태 인지 보여줍니다."; }
        }

        public void DoCommand(List<string> args)
        {
        }

        #endregion
    } // class ShowDisableCResource
} // namespace ConsoleCommand

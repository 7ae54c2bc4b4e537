/*
 * Console command registered as SHOW "cres.list"; DoCommand builds a text buffer that starts with
 * a [CResources] header line.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace ConsoleCommand
{
    public class ShowCResource : Teldetec.Console.ICommand
    {
        private Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SHOW, "cres.list");

        #region Teldetec.Console.ICommand members
        public string name
        {
            get { return _cmdStrs.fullCmd; }
        }

        public string desc
        {
            get { return ": Show CResources game object and ui object path information."; }
        }

        public void DoCommand(List<string> args)
        {
            // 1024 is only the builder's initial capacity; it grows past that as text is appended.
            StringBuilder sb = new StringBuilder(1024);

            sb.Append("[CResources]\n");
        }

        #endregion
    } // class ShowCResource
} // namespace ConsoleCommand

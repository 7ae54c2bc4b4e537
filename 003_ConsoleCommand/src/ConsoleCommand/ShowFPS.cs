/*
 * Console command that prints Unity's Application.targetFrameRate as last set, for example by
 * SetFPS.
 */
using System;
using System.Collections.Generic;

namespace ConsoleCommand
{
    public class ShowFPS : Teldetec.Console.ICommand
    {
        private Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SHOW, "fps");

        #region Teldetec.Console.ICommand members
        public string name
        {
            get { return _cmdStrs.fullCmd; }
        }

        public string desc
        {
            get { return ": Show target frame rate."; }
        }

        public void DoCommand(List<string> args)
        {
            // Unity uses -1 here for the platform default, so that value means no explicit target
            // has been set.
            Teldetec.Console.Print("Current fps = {0}", UnityEngine.Application.targetFrameRate);
        }

        #endregion
    } // class ShowFPS
} // namespace ConsoleCommand

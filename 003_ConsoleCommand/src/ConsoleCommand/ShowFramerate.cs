/*
 * Console command that prints Unity's Time.captureFramerate.
 */
using System;
using System.Collections.Generic;

namespace ConsoleCommand
{
    public class ShowFramerate : Teldetec.Console.ICommand
    {
        private Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SHOW, "framerate");

        #region Teldetec.Console.ICommand members
        public string name
        {
            get { return _cmdStrs.fullCmd; }
        }

        public string desc
        {
            get { return ": Show Time.captureFramerate"; }
        }

        public void DoCommand(List<string> args)
        {
            // In Unity, 0 means capture frame rate is off; a positive value makes game time
            // advance by a fixed step each frame.
            Teldetec.Console.Print("CaptureFrameRate = {0}", UnityEngine.Time.captureFramerate);
        }

        #endregion
    } // class ShowFramerate
} // namespace ConsoleCommand

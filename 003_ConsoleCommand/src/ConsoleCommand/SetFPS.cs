/*
 * Console command that sets Unity's target frame rate from an integer argument and echoes the
 * value.
 */
using System;
using System.Collections.Generic;

namespace ConsoleCommand
{
    public class SetFPS : Teldetec.Console.ICommand
    {
        private Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SET, "fps");

        #region Teldetec.Console.ICommand members
        public string name
        {
            get { return _cmdStrs.fullCmd; }
        }

        public string desc
        {
            get { return "[TargetFrameRate] : Set target frame rate."; }
        }

        public void DoCommand(List<string> args)
        {
            // With no argument the command does nothing.
            if (args.Count >= 1)
            {
                // int.Parse throws on non-numeric text, and any integer is accepted, including
                // negative values.
                int fps = int.Parse(args[0]);
                UnityEngine.Application.targetFrameRate = fps;
                Teldetec.Console.Print("set fps = {0}", fps);
            }
        }

        #endregion
    } // class SetFPS
} // namespace ConsoleCommand

/*
 * Console command that sets the pre-download delay, in seconds, from a floating-point argument.
 */
using System;
using System.Collections.Generic;

using TsBundle;

namespace ConsoleCommand
{
	public class SetPredownloadDelay : Teldetec.Console.ICommand
	{
		private Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString (Teldetec.Console.CommandString.MainCommand.SET, "predownload.delay");

		#region Teldetec.Console.ICommand members
		public string name
		{
			get { return _cmdStrs.fullCmd; }
		}

		public string desc
		{
			get { return "[DelayTimeSec] : Set predownload delay time."; }
		}

		public void DoCommand( List<string> args )
		{
			if (args.Count >= 1)
			{
				// The assignment expression yields the parsed float, so the printed value is the
				// stored one; float.Parse throws on non-numeric text and uses the current
				// culture's decimal separator.
				Teldetec.Console.Print(string.Format("set Pre-Download telay time = {0} sec", PreDownloader.Delay = float.Parse(args[0])));
			} // if
		} // DoCommand ()
        #endregion
    } // class SetPredownloadDelay

} // namespace ConsoleCommand

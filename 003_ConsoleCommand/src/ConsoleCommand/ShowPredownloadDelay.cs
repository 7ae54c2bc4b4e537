/*
 * Console command that prints the pre-download delay in seconds, the value that
 * SetPredownloadDelay writes.
 */
using System;
using System.Collections.Generic;

using TsBundle;

namespace ConsoleCommand
{
	public class ShowPredownloadDelay : Teldetec.Console.ICommand
	{
		private Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString (Teldetec.Console.CommandString.MainCommand.SHOW, "predownload.delay");

		#region Teldetec.Console.ICommand members
		public string name
		{
			get { return _cmdStrs.fullCmd; }
		}

		public string desc
		{
			get { return ": Show predownload delay time."; }
		}

		public void DoCommand( List<string> args )
		{
			// The value is read directly from PreDownloader.Delay, so it reflects the last
			// assignment from any source.
			Teldetec.Console.Print("Pre-Download telay time = {0} sec", PreDownloader.Delay);
		} // DoCommand ()
        #endregion
    } // class ShowPredownloadDelay
} // namespace ConsoleCommand

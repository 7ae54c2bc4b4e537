/*
 * Console command that prints whether the pre-downloader is paused, using the same PAUSE/RESUME
 * wording as SetPredownloadPause.
 */
using System;
using System.Collections.Generic;

using TsBundle;

namespace ConsoleCommand
{
	public class ShowPredownloadPause : Teldetec.Console.ICommand
	{
		private Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString (Teldetec.Console.CommandString.MainCommand.SHOW, "predownload.pause");

		#region Teldetec.Console.ICommand members
		public string name
		{
			get { return _cmdStrs.fullCmd; }
		}

		public string desc
		{
			get { return ": Show predownload running stat."; }
		}

		public void DoCommand( List<string> args )
		{
			// The command reads PreDownloader.Pause and does not change it.
			Teldetec.Console.Print("Pre-Download : {0}", PreDownloader.Pause ? "PAUSE" : "RESUME");
		} // DoCommand ()
        #endregion
    } // class ShowPredownloadPause
} // namespace ConsoleCommand

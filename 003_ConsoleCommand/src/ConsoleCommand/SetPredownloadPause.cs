/*
 * Console command that pauses or resumes the pre-downloader by setting PreDownloader.Pause from
 * one on/off argument.
 */
using System;
using System.Collections.Generic;

using TsBundle;

namespace ConsoleCommand
{
	public class SetPredownloadPause : Teldetec.Console.ICommand
	{
		private Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString (Teldetec.Console.CommandString.MainCommand.SET, "predownload.pause");

		#region Teldetec.Console.ICommand members
		public string name
		{
			get { return _cmdStrs.fullCmd; }
		}

		public string desc
		{
			get { return "[on/off] : "; }
		}

		public void DoCommand( List<string> args )
		{
			bool onOrOff;
			// A missing or unparsable argument changes nothing.
			if (args.Count >= 1 && Utility.TryParseBoolean(args[0], out onOrOff))
			{
				PreDownloader.Pause = onOrOff;
				// The value true prints PAUSE and false prints RESUME; ShowPredownloadPause uses
				// the same wording.
				Teldetec.Console.Print("Pre-Download : {0}", onOrOff ? "PAUSE" : "RESUME");
			} // if
		} // DoCommand ()
        #endregion
    } // class SetPredownloadPause
} // namespace ConsoleCommand

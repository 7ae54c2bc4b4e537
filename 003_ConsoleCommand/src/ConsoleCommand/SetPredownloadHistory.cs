/*
 * Console command that turns pre-download history on or off through
 * Option.EnablePreDownloadHistory.
 */
using System;
using System.Collections.Generic;

using TsBundle;

namespace ConsoleCommand
{
	public class SetPredownloadHistory : Teldetec.Console.ICommand
	{
		private Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString (Teldetec.Console.CommandString.MainCommand.SET, "predownload.history");
 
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
			// A missing or unparsable argument leaves the option unchanged and prints nothing.
			if (args.Count >= 1 && Utility.TryParseBoolean(args[0], out onOrOff))
			{
				Option.EnablePreDownloadHistory = onOrOff;
				// The raw argument text is echoed, not the parsed value.
				Teldetec.Console.Print("PreDownload-History activation : {0}", args[0]);
			} // if
		} // DoCommand ()
        #endregion
    } // class SetPredownloadHistory
} // namespace ConsoleCommand

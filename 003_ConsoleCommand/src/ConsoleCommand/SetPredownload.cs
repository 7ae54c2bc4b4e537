/*
 * Console command that enables or disables pre-download through TsBundle's
 * Option.EnablePreDownload flag.
 */
using System;
using System.Collections.Generic;

using TsBundle;

namespace ConsoleCommand
{
	public class SetPredownload : Teldetec.Console.ICommand
	{
		private Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString (Teldetec.Console.CommandString.MainCommand.SET, "predownload");

		#region Teldetec.Console.ICommand members
		public string name
		{
			get { return _cmdStrs.fullCmd; }
		}

		public string desc
		{
			get { return "[on/off] : Set predownload on/off"; }
		}

		public void DoCommand( List<string> args )
		{
			bool onOrOff;
			// A missing or unparsable argument changes nothing and prints nothing.
			if (args.Count >= 1 && Utility.TryParseBoolean(args[0], out onOrOff))
			{
				Option.EnablePreDownload = onOrOff;
				// The raw argument text is echoed; ShowPredownloadEnable reports the stored flag.
				Teldetec.Console.Print("PreDownload activation : {0}", args[0]);
			} // if
		} // DoCommand ()
        #endregion
    } // class SetPredownload
} // namespace ConsoleCommand

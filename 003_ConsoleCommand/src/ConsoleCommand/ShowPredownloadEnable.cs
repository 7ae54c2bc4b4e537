/*
 * Console command that prints whether pre-download is active, based on Option.EnablePreDownload,
 * the flag set by SetPredownload.
 */
using System;
using System.Collections.Generic;

using TsBundle;

namespace ConsoleCommand
{
	public class ShowPredownloadEnable : Teldetec.Console.ICommand
	{
		private Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString (Teldetec.Console.CommandString.MainCommand.SHOW, "predownload.enable");

		#region Teldetec.Console.ICommand members
		public string name
		{
			get { return _cmdStrs.fullCmd; }
		}

		public string desc
		{
			get { return ": Not yet commented."; }
		}

		public void DoCommand( List<string> args )
		{
			// The value true prints "active" and false prints "inactive"; any arguments are
			// ignored.
			Teldetec.Console.Print("PreDownload : {0}", Option.EnablePreDownload ? "active" : "inactive");
		} // DoCommand ()
        #endregion
    } // class ShowPredownloadEnable
} // namespace ConsoleCommand

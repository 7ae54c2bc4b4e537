/*
 * Two console commands share the TsBundle.Option.VerifyLoadedBundle flag. The SET command writes
 * it from an on/off argument, and the SHOW command prints its current state as on or off.
 */
using System;
using System.Collections.Generic;

namespace ConsoleCommand
{
	/// <summary>
	/// This command writes the flag only when an argument is present and parses.
	/// </summary>
	public class SetPredownloadVerifyLoadedBundle : Teldetec.Console.ICommand
	{
		private Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString (Teldetec.Console.CommandString.MainCommand.SET, "predownload.verifyloaded");

		#region Teldetec.Console.ICommand members
		public string name
		{
			get { return _cmdStrs.fullCmd; }
		}

		public string desc
		{
			get { return "[on/off] : Predownload verify loaded asset bundle enable/disable."; }
		}

		public void DoCommand( List<string> args )
		{
			bool onOrOff;
			// A missing or unparsable argument leaves the flag as it was and prints nothing.
			if (args.Count >= 1 && Utility.TryParseBoolean(args[0], out onOrOff))
			{
				TsBundle.Option.VerifyLoadedBundle = onOrOff;
				// The confirmation prints the stored value as on or off, not the typed text.
				Teldetec.Console.Print("[Pre-Download] VerifyLoadedBundle = {0}", onOrOff ? "on" : "off");
			} // if
		} // DoCommand ()
        #endregion
    } // class SetPredownloadVerifyLoadedBundle

	/// <summary>
	/// This is the read-only counterpart, registered under SHOW with the same sub-name as the
	/// setter above, so it is the command type that tells the two apart.
	/// </summary>
	public class ShowPredownloadVerifyLoaded : Teldetec.Console.ICommand
	{
		private Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString (Teldetec.Console.CommandString.MainCommand.SHOW, "predownload.verifyloaded");
		
        #region Teldetec.Console.ICommand members
        public string name
		{
			get { return _cmdStrs.fullCmd; }
		}

		public string desc
		{
			get { return ": Show TsBundle.Option.VerifyLoadeBundle..."; }
		}

		public void DoCommand( List<string> args )
		{
			// Arguments are ignored; the command only reads the flag.
			Teldetec.Console.Print("[Pre-Donwload] VerifyLoadedBundle = {0}", TsBundle.Option.VerifyLoadedBundle ? "on" : "off");
		} // DoCommand()
        #endregion
    } // class ShowPredownloadVerifyLoaded
} // namespace ConsoleCommand

/*
 * Console command that stops the asset-bundle download recording begun by DoPredownloadRecord; it
 * takes no arguments.
 */
using System;
using System.Collections.Generic;

using TsBundle;

namespace ConsoleCommand
{
	public class DoPredownloadStopRecord : Teldetec.Console.ICommand
	{
		private Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString (Teldetec.Console.CommandString.MainCommand.DO, "predownload.stoprecord");

		#region Teldetec.Console.ICommand members
		public string name
		{
			get { return _cmdStrs.fullCmd; }
		}

		public string desc
		{
			get { return ": 프리다운로드 녹화 중지"; }
		}

		public void DoCommand( List<string> args )
		{
			// Any arguments passed are ignored; the stop call is made every time the command runs.
			UsingAssetRecorder.Stop();
			Teldetec.Console.Print("Stop record asset-bundle download list.");
		} // DoCommand ()
        #endregion
    } // class DoPredownloadStopRecord
} // namespace ConsoleCommand

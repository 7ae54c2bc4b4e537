/*
 * Console command that starts recording asset-bundle downloads under a list name, which defaults
 * to "predownloadlist" when no argument is given.
 */
using System;
using System.Collections.Generic;

using TsBundle;

namespace ConsoleCommand
{
	public class DoPredownloadRecord : Teldetec.Console.ICommand
	{
		private Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString (Teldetec.Console.CommandString.MainCommand.DO, "predownload.record");

		#region Teldetec.Console.ICommand members
		public string name
		{
			get { return _cmdStrs.fullCmd; }
		}

		public string desc
		{
			get { return "<파일>: 프리다운로드 녹화시작. <파일>명을 사용하여 저장된다"; }
		}

		public void DoCommand( List<string> args )
		{
			string listFileName = args.Count >= 1 ? args[0] : "predownloadlist";
			// Recording runs until DoPredownloadStopRecord calls UsingAssetRecorder.Stop.
			UsingAssetRecorder.Start(listFileName);
			Teldetec.Console.Print("Start record asset-bundle download list : {0}", listFileName);
		} // DoCommand ()
        #endregion
    } // class DoPredownloadRecord
} // namespace ConsoleCommand

/*
 * Console command that prints the download progress of a pre-download list as a percentage, or a
 * hint when progress is unknown.
 */
using System;
using System.Collections.Generic;

using TsBundle;

namespace ConsoleCommand
{
	public class ShowPredownloadProgress : Teldetec.Console.ICommand
	{
		private Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString (Teldetec.Console.CommandString.MainCommand.SHOW, "predownload.progress");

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
			// With no argument the default list name is used, the same default as the other
			// pre-download commands.
			string filename = args.Count >= 1 ? args[0] : "predownloadlist";
			// The fraction is scaled to percent, e.g. 0.5 becomes 50; a negative result stays
			// negative after scaling.
			float p = PreDownloader.GetProgress(filename) * 100.0f;

			string msg;
			// Any negative value is treated as unknown progress and gets the hint message instead
			// of a percentage.
			if (p < 0.0f)
				msg = string.Format("PreDownloder.GetProgress( \"{0}\" ) => Unknow progressing, Please \"call download {0}\" or \"is downlaod {0}\"", filename);
			else msg = string.Format("PreDownloder.GetProgress( \"{0}\" ) => {1}%", filename, p.ToString());

			Teldetec.Console.Print(msg);
		} // DoCommand ()
        #endregion
    } // class ShowPredownloadProgress
} // namespace ConsoleCommand

/*
 * Console command that starts a pre-download of the asset bundles named in a list file. It logs
 * the request, hands the list name and the static callback pf to PreDownloader.Request, and
 * reports an immediate failure. Completion is reported later, when PreDownloader invokes pf.
 */
using System;
using System.Collections.Generic;

using TsBundle;

namespace ConsoleCommand
{
	public class DoPredownload : Teldetec.Console.ICommand
	{
		private Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString (Teldetec.Console.CommandString.MainCommand.DO, "predownload");

        #region // callback delegate //

        /// <summary>
        /// One static callback is shared by every request; the rate is multiplied by 100 for
        /// display, so 0.75 prints as 75%.
        /// </summary>
        private static PreDownloader.DownlaodToComplete pf = delegate(string listFileName, float cachedRate) {
			string report = string.Format("\"{0}\" => download to complete ({1}%)", listFileName, cachedRate * 100.0f);
			Teldetec.Console.Print(string.Format(" <<PreDownload>> {0}", report));
			TsLog.Log("[PreDownload] {0}", report);
		};
        #endregion

        #region Teldetec.Console.ICommand members
        public string name
		{
			get { return _cmdStrs.fullCmd; }
		}

		public string desc
		{
			get { return "<파일>: <파일>을 읽어서 프리로딩을 시작한다"; }
		}

		public void DoCommand( List<string> args )
		{
			// With no argument the default list name is used, so a bare command still requests a
			// download.
			string listFileName = args.Count >= 1 ? args[0] : "predownloadlist";

			string log = string.Format("call Pre-Download (\"{0}\") => downloading ...", listFileName);
			Teldetec.Console.Print(log);
			TsLog.Log("[PreDownload] {0}", log);

			bool success = PreDownloader.Request(listFileName, pf);

			// A false return is reported here right away; on success nothing more prints until pf
			// fires.
			if (!success)
			{
				Teldetec.Console.Print("   => failed");
				TsLog.Log("   => failed");
			} // if
		} // DoCommand ()
        #endregion
    } // class DoPredownload
} // namespace ConsoleCommand

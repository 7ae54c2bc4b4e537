/*
 * Console command that checks how much of a pre-download list is already cached and reports it.
 * DoCommand passes the list name to PreDownloader.IsCached together with the static callback ph.
 * The callback prints the rate and report text to the console and log and writes the same text to
 * a report file.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

using TsBundle;

namespace ConsoleCommand
{
	public class PrintPredownload : Teldetec.Console.ICommand
	{
		private Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString (Teldetec.Console.CommandString.MainCommand.PRINT, "predownload");

        #region // callback delegate //

        /// <summary>
        /// The report text arrives in a StringBuilder and is turned into a string once, so the
        /// console, the log and the file all get identical text.
        /// </summary>
        private static PreDownloader.CachingReport ph = delegate (string listFileName, float cachedRate, StringBuilder reportLogText) {
			string log = reportLogText.ToString();
			Teldetec.Console.Print("IsCached( {0} ) => {1}%\n{2}", listFileName, cachedRate * 100.0f, log);
			TsLog.Log("[PreDownload] <<pre-download list>> \"{0}\" => {1}%\r\n{2}", listFileName, cachedRate * 100.0f, log);

			// 저장시에는 항상 .txt 확장자를 붙이도록 한다.
			string saveFileName = string.Format("{0}/../{1}.report.txt", UnityEngine.Application.dataPath, listFileName);
			// The file is overwritten, not appended, and is written as UTF-8; e.g. list
			// "predownloadlist" is saved as "<dataPath>/../predownloadlist.report.txt".
			using (StreamWriter streamWriter = new StreamWriter(saveFileName, false, Encoding.UTF8))
			{
				streamWriter.Write(log);
			} // using
		}; // ph
        #endregion

        #region Teldetec.Console.ICommand members
        public string name
		{
			get { return _cmdStrs.fullCmd; }
		}

		public string desc
		{
			get { return "<파일명>: Print and save predownloaded file list to <filename>."; }
		}

		public void DoCommand( List<string> args )
		{
			// <filename>을 따로 설정하지 않았다면, 기본값으로 "predownloadlist"를 사용한다.
			string listFileName = args.Count >= 1 ? args[0] : "predownloadlist";
			// Printing and saving happen only inside ph, when IsCached invokes it.
			PreDownloader.IsCached(listFileName, true, ph);
		} // DoCommand ()
        #endregion
    } // class PrintPredownload
} // namespace ConsoleCommand

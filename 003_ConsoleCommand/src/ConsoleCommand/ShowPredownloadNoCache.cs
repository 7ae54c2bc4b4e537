/*
 * Console command that asks PreDownloader.ReportNoCached to report the files of a download list
 * that are not cached. The report comes back through a callback, which writes the same summary and
 * file text to the console and to TsLog.
 */
using System.Collections.Generic;
using System.Text;
using TsBundle;

namespace ConsoleCommand
{
    public class ShowPredownloadNoCache : Teldetec.Console.ICommand
    {
        Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SHOW, "predownload.nocache");

        public ShowPredownloadNoCache()
        {
        }

        public string name
        {
            get
            {
                return this._cmdStrs.fullCmd;
            }
        }
        public string desc
        {
            get
            {
                return string.Format(": Not yet commented.");
            }
        }

        public void DoCommand(List<string> args)
        {
            // With no arguments the list name "predownloadlist" is used; otherwise the
            // first argument names the list.
            string reportListName = (args.Count < 1) ? "predownloadlist" : args[0];
            // The callback receives the list file name, a cached rate and the report text, and
            // multiplies the rate by 100 for display, so 0.25 prints as 25%.
            PreDownloader.ReportNoCached(reportListName, delegate(string listFileName, float cachedRate, StringBuilder reportLogText)
            {
                var cachedLogText = reportLogText.ToString();
                Teldetec.Console.Print(string.Format("No-Caching Files( \"{0}\" ) => Cached={1}% \n{2}", listFileName, (cachedRate * 100.0f), cachedLogText));
                // The log copy adds a [PreDownload] tag and uses \r\n before the file text, while
                // the console copy uses \n.
                TsLog.Log(string.Format("[PreDownload] No-Caching Files( \"{0}\" ) => Cached={1}% \r\n{2}", listFileName, (cachedRate * 100.0f), cachedLogText), new object[0]);
            });
        }
    }
}

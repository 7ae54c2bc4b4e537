/*
 * Console command that prints the text returned by GetDebugMsg on the NrQuestSystem singleton as a
 * single console message. It ignores its arguments and passes the text through unchanged.
 */
using System.Collections.Generic;

namespace ConsoleCommand
{
    public class ShowQuest : Teldetec.Console.ICommand
    {
        Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SHOW, "quest");
        #region ICommand Members

        public ShowQuest()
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
                return string.Format(": Show quest information.");
            }
        }

        public void DoCommand(List<string> args)
        {
            string msg = NrTSingleton<NrQuestSystem>.Instance.GetDebugMsg();
            Teldetec.Console.Print(msg);
        }

        #endregion
    }
}

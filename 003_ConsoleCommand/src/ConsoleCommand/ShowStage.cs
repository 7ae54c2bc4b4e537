/*
 * Console command that prints the status string from
 * Teldetec.Framework.Stage.StageSystem.ToStringStatus as a single console message. It ignores its
 * arguments and adds no formatting of its own.
 */
using System.Collections.Generic;

namespace ConsoleCommand
{
    public class ShowStage : Teldetec.Console.ICommand
    {
        Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SHOW, "stage");
        #region ICommand implementation
        public ShowStage()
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
                return string.Format(": Show stage information.");
            }
        }

        public void DoCommand(List<string> args)
        {
            string strInfo = Teldetec.Framework.Stage.StageSystem.ToStringStatus();
            Teldetec.Console.Print( strInfo);
        }
        #endregion
    }
}

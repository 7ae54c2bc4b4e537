/*
 * Console command that prints the text returned by ShowLog on the BaseEffectManager instance,
 * which it fetches through GetInstance on each run. It ignores its arguments.
 */
using System.Collections.Generic;
using UnityEngine;
namespace ConsoleCommand
{
    public class ShowEffect : Teldetec.Console.ICommand
    {
        Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SHOW, "effect");

        #region ICommand implementation
        public ShowEffect()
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
                return ": Show BaseEffectManager Log";
            }
        }

        public void DoCommand(List<string> args)
        {
            Teldetec.Console.Print(BaseEffectManager.GetInstance().ShowLog());
        }
        #endregion
    }
}

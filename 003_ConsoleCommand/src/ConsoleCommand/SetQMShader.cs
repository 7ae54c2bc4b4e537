/*
 * Console command that sets EnableCollectShader on the quality manager through its
 * ITsDebugQualityManager interface and prints the new value.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ConsoleCommand
{
    public class SetQMShader : Teldetec.Console.ICommand
    {
        Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SET, "qm.shader");
        #region ICommand implementation
        public SetQMShader()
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
                return "[on/off] : Set TsQualityManager.EnableCollectShader on/off.";
            }
        }

        public void DoCommand(List<string> args)
        {
            bool enabled ;
            // The as-cast yields null when TsQualityManager.Instance does not implement
            // ITsDebugQualityManager, and the null check below then makes the command do nothing,
            // printing no message.
            ITsDebugQualityManager qManager = (TsQualityManager.Instance as ITsDebugQualityManager);
            // The manager is checked before args is touched, so a missing manager also skips the
            // argument parse.
            if (qManager != null && args.Count >= 1 && Utility.TryParseBoolean(args[0], out enabled))
            {
                qManager.EnableCollectShader = enabled;
                
                Teldetec.Console.Print( "Allow ShaderLOD in TsQualityManager : {0}", enabled);
            }
        }
        #endregion
    }
}

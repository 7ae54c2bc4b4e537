/*
 * Console command that prints the shaders registered in the quality manager, which it reaches
 * through the ITsDebugQualityManager interface.
 */
using System.Collections.Generic;

namespace ConsoleCommand
{
    public class ShowQMShader : Teldetec.Console.ICommand
    {
        Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SHOW, "qm.shaderlist");
        #region ICommand implementation
        public ShowQMShader()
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
            // When the instance does not implement the interface, the as-cast gives null and the
            // command prints nothing.
            ITsDebugQualityManager qManager = (TsQualityManager.Instance as ITsDebugQualityManager);
            if (qManager != null)
            {
                System.Text.StringBuilder sbShaders;
                // GetShaderList fills a StringBuilder through an out parameter, and its text is
                // printed beneath a header line.
                qManager.GetShaderList(out sbShaders);

                Teldetec.Console.Print(string.Format("Regeistered shaders in TsQualityManager\n{0}", sbShaders.ToString()));
            }
        }
        #endregion
    }
}

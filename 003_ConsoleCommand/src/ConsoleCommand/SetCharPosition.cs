/*
 * Console command that looks up a character by its unique ID and sets the local y position of its
 * 3D root object to 150, then prints that object's name.
 */
using System;
using System.Collections.Generic;

namespace ConsoleCommand
{
    public class SetCharPosition : Teldetec.Console.ICommand
    {
        private Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SET, "char.posup");

        #region Teldetec.Console.ICommand members
        public string name
        {
            get { return _cmdStrs.fullCmd; }
        }

        public string desc
        {
            get { return "[CharUniqueID] : "; }
        }

        public void DoCommand(List<string> args)
        {
            // Anything other than exactly one argument shows the command help and does nothing
            // else.
            if (args.Count != 1)
            {
                Teldetec.Console.ShowConsoleCommandHelp(name);
                return;
            }

            // Convert.ToInt16 throws for text that is not a number or lies outside -32768..32767.
            short param1 = Convert.ToInt16(args[0]);
            NrCharBase charBase = NrTSingleton<NrCharacterManager>.Instance.GetCharByCharUnique(param1);
            // If no character has this ID, nothing is changed or printed.
            if (null != charBase)
            {
                // Vector3 is a struct, so the position is copied, edited and then assigned back;
                // without that assignment the new value would be lost.
                UnityEngine.Vector3 posAlwaysIdle = charBase.Get3DGraphicData().GetRootGameObject().transform.localPosition;
                posAlwaysIdle.y = 150f;
                charBase.Get3DGraphicData().GetRootGameObject().transform.localPosition = posAlwaysIdle;

                Teldetec.Console.Print(charBase.Get3DGraphicData().GetRootGameObject().name);
            }
        }

        #endregion
    } // class SetCharPosition
} // namespace ConsoleCommand

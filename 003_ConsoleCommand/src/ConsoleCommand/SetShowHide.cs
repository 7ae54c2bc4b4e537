/*
 * Console command that shows or hides a character's 3D model, given the character's unique ID and
 * an on/off value.
 */
using System;
using System.Collections.Generic;

namespace ConsoleCommand
{
    public class SetShowHide : Teldetec.Console.ICommand
    {
        private Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SET, "char.show");

        #region Teldetec.Console.ICommand members
        public string name
        {
            get { return _cmdStrs.fullCmd; }
        }

        public string desc
        {
            get { return "[CharUniqueID] [on/off] : "; }
        }

        public void DoCommand(List<string> args)
        {
            // Exactly two arguments are required; any other count shows the help text and returns.
            if (args.Count != 2)
            {
                Teldetec.Console.ShowConsoleCommandHelp(name);
                return;
            }

            // Convert.ToInt16 throws on non-numeric text or on values outside the short range,
            // before any lookup happens.
            short param1 = Convert.ToInt16(args[0]);
            NrCharBase charBase = NrTSingleton<NrCharacterManager>.Instance.GetCharByCharUnique(param1);
            bool param2;
            // An unknown ID or an unparsable on/off value is skipped silently, so "Done." confirms
            // that the call was actually made.
            if (null != charBase && Utility.TryParseBoolean(args[1], out param2))
            {
                charBase.SetShowHide3DModel(param2);
                Teldetec.Console.Print("Done.");
            }
        }

        #endregion
    } // class SetShowHide
} // namespace ConsoleCommand

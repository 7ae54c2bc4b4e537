/*
 * Console command that prints Application.levelCount together with Application.streamedBytes in a
 * single line; it ignores its arguments.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;
namespace ConsoleCommand
{
    public class ShowLevel : Teldetec.Console.ICommand
    {
        Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SHOW, "level");

        #region ICommand implementation
        public ShowLevel()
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
                return ": Show Loaded level count.";
            }
        }

        public void DoCommand(List<string> args) //Unused args
        {
            // streamedBytes is formatted with the N specifier in the current culture, which adds
            // group separators and two decimals; under an en-US culture, for example, 1234567
            // becomes 1,234,567.00.
            string strShow = string.Format("Loaded level count = {0} (How many bytes have we downloaded from the main unity web stream => {1} bytes)",
                          UnityEngine.Application.levelCount,
                         UnityEngine.Application.streamedBytes.ToString("N", CultureInfo.CurrentCulture));

            Teldetec.Console.Print(strShow);
        }
        #endregion
    }
}

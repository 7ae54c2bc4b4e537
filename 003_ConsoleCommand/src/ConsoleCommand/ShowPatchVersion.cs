/*
 * Console command that prints the Version value of the NPatch.FinalPatchList instance, prefixed
 * with "Patch Version :". It ignores its arguments and changes nothing.
 */
using System.Collections.Generic;

namespace ConsoleCommand
{
    public class ShowPatchVersion : Teldetec.Console.ICommand
    {
		Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SHOW, "patchversion");
		#region ICommand implementation
		public ShowPatchVersion()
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
				return string.Format(": Show PatchVersion information.");
			}
		}

		public void DoCommand(List<string> args)
		{
			Teldetec.Console.Print("Patch Version : {0}", NPatch.FinalPatchList.Instance.Version);
		}

		#endregion
    }
}

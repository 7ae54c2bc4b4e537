/*
 * Console command registered under SHOW with the sub-name SSOKey. Its name comes from the
 * CommandString, and its description is a fixed string.
 */
using System.Collections.Generic;

namespace ConsoleCommand
{
	public class ShowSSOKey : Teldetec.Console.ICommand
	{
		Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SHOW, "SSOKey");
		#region ICommand implementation
		public ShowSSOKey()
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
				return string.Format(": Show SSOKey");
			}
		}

		public void DoCommand(List<string> args)
		{
		}

		#endregion
	}
}

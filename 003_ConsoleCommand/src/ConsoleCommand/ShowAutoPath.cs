/*
 * Console command that prints the debug text returned by GetDebug on the NrAutoPath singleton. It
 * ignores its arguments and passes the text to the console unchanged.
 */
using System.Collections.Generic;

namespace ConsoleCommand
{
	public class ShowAutoPath : Teldetec.Console.ICommand
	{
		Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SHOW, "autopath");
		#region ICommand Members

		public ShowAutoPath()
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
			string msg = NrTSingleton<NrAutoPath>.Instance.GetDebug();
			Teldetec.Console.Print(msg);
		}

		#endregion
	}
}

/*
 * Console command that prints every string in the queue returned by GetQueue on NrPacketInspector,
 * one console line per entry, from the front of the queue to the back.
 */
using System;
using System.Collections.Generic;

namespace ConsoleCommand
{
	public class ShowPacketList : Teldetec.Console.ICommand
	{
		Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SHOW, "packetlist");
		#region ICommand Members

		public ShowPacketList()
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
			Queue<string> packetList = NrTSingleton<NrPacketInspector>.Instance.GetQueue();
			// Enumerating a Queue does not dequeue anything, so the entries remain for later runs.
			foreach (string text in packetList)
			{
				Teldetec.Console.Print(text);
			}
		}

		#endregion
	}
}

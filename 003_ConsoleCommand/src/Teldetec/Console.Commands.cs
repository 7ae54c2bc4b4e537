using UnityEngine;
using System.Collections.Generic;

namespace Teldetec
{
	public static partial class Console
	{
		// 각 command당 interface를 구현하는 inner class로 구현. parsing을 Input 부에서 하고 args만 던져주어 여기서는 몇개의 인자가 있다고 가정하고 한다
		public interface ICommand
		{
			/// <summary>
			/// Used as the registry key; must be lower case, with one space for a two-word command.
			/// </summary>
			string name { get; }
			/// <summary>
			/// args exclude the command words and may be empty.
			/// </summary>
			void DoCommand(List<string> args);
			string desc { get; }
		}
	}
}

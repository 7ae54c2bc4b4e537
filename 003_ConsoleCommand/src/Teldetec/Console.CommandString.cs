using UnityEngine;
using System.Collections.Generic;

namespace Teldetec
{
	// 진짜 로그가 아니라 게임 화면에서 보는 로그의 경우 console 명령을 파싱하고 수행하는 procedure가 MonoBehavior와 상관이 없음. 여기로 이동 2014/4/21
	public static partial class Console
	{
		internal struct CommandString
		{
			/// <summary>
			/// DEFAULT shares the value of END_MAIN_MC.
			/// </summary>
			public enum MainCommand
			{
				DO = 0, // 현재 스테이트에 따라 다르다.
				SHOW,
				PRINT,

				LOAD,
				SET,

				TOGGLE,
				
				END_MAIN_MC,
				DEFAULT = END_MAIN_MC,
			}

			// [tokens]->parse->[mainCmd][subCmd][fullCmd]->string compare->find ConsoleCommand in dictionary->exec doCommand
			public string mainCmd;  // ex) show debuginfo>>show
			public string subCmd;   // ex) show debuginfo>>debuginfo
			public string fullCmd;  // ex) show debuginfo>>show debuginfo

			MainCommand		mcType;

			/// <summary>
			/// lowSubCmd must not be null because Trim is called on it.
			/// </summary>
			public CommandString(MainCommand mc, string lowSubCmd)
			{
				mcType	= mc;
				
				mainCmd = string.Empty;
				// Example: (SHOW, " DebugInfo ") gives mainCmd "show" and fullCmd "show
				// debuginfo".
				subCmd	= lowSubCmd.Trim().ToLower(); // 서브 커맨드 제한은 없는 것 같다. 그래서 lower casing은 여기서 처리해줌
				fullCmd = string.Empty;

				switch(mcType)
				{
				case MainCommand.DO:
				case MainCommand.SHOW:
				case MainCommand.PRINT:
				case MainCommand.LOAD:
				case MainCommand.SET:
				case MainCommand.TOGGLE:
					// The lowered enum name must match a case in Is2TermCommand for parsing to
					// produce the same fullCmd.
					SetData_I(mcType.ToString().ToLower(), subCmd); break;
				
				// DEFAULT also lands here, and the whole sub command then serves as a one-word
				// command.
				case MainCommand.END_MAIN_MC:
					mainCmd = subCmd; 
					fullCmd = subCmd; break;
				}
			}
			

			static Dictionary<string, int>	pl;
			// 상위 커맨드가 두단어일. 빈칸이 들어간 경우는 subCmd만 하나 있어도 의미가 없쪙.
			public static bool Is2TermCommand(string cmd)
			{
				// This is case-sensitive, so callers lower the word first.
				switch (cmd)
				{
				case "do":
				case "show":
				case "print":
				case "load":
				case "set":
				case "toggle":
					return true;

				default:
					return false;
				}
			}

			void SetData_I(string mc, string sc)
			{
				mainCmd = mc;
				subCmd = sc;
				fullCmd = string.Format("{0} {1}", mainCmd, subCmd);
			}
		}

	}
}

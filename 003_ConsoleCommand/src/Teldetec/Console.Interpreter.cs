/*
 * Maps command names to ICommand handlers and either runs them or prints help for them. Regist
 * adds a handler under its name and, for a duplicate name, keeps the first handler and logs a
 * warning. ParseInputCommand runs the handler registered under an exact name with the argument
 * list. ShowConsoleCommandHelp prints general help, one command's description, or every name
 * containing the given text. All output goes to CmdMsgBuffer.
 */
using System.Collections.Generic;
using System.Text;

namespace Teldetec
{
	public static partial class Console
	{
		private static class Interpreter
		{
			/// <summary>
			/// Sorted by name, so help listings and ToString come out in name order.
			/// </summary>
			private static SortedDictionary<string, ICommand>		m_cmdList = new SortedDictionary<string, ICommand>();
			/// <summary>
			/// Scratch list reused by help searches; it is cleared before and after each search.
			/// </summary>
			private static List<string>								m_cmdSearch = new List<string>();
		
			#region public interfaces
			public static void Regist(ICommand icmd)  { if ( m_cmdList.ContainsKey(icmd.name) ) { TsLog.LogWarning( "ConsoleInterpreter.Regist! {0} already exist.", icmd.name ); } else { m_cmdList.Add(icmd.name, icmd); } }

			public static string ToString()
			{
				StringBuilder sb = new StringBuilder(8192);
				// Descriptions are appended back to back with no separator between them.
				foreach (ICommand value in m_cmdList.Values) { sb.Append(value.desc); }
			
				return sb.ToString();
			}

			public static void ShowConsoleCommandHelp(string command)
			{
				if ( string.IsNullOrEmpty(command) == true )
				{
					CmdMsgBuffer.Print("\n도움말. 이 화면을 보려면 콘솔 입력창에 ?또는 help 입력");
					CmdMsgBuffer.Print(" ?/help <명령어> : ?나 help는 같은 명령어이고 command가 있으면 해당 <명령어>의 도움말을 보여준다");
					CmdMsgBuffer.Print("\n콘솔 명령어 형식");
					CmdMsgBuffer.Print(" 명령어 [필수인자1/필수인자2] <선택인자1/선택인자2>");
					CmdMsgBuffer.Print(" 명령어 : 한단어 또는 두 단어로 이루어진 명령어");
					CmdMsgBuffer.Print(" [필수인자] : 명령어와 함께 반드시 있어야 하는 인자");
					CmdMsgBuffer.Print(" <선택인자> : 있어도 없어도 그만인 인자");
					CmdMsgBuffer.Print(" '/'는 선택 가능한 옵션");
					CmdMsgBuffer.Print("ex) set debug [on/off/clear] : on, off clear 중 반드시 하나를 써주어야 한다");
					CmdMsgBuffer.Print("ex) do predownload <filename> : filename이 있으면 그 파일 이름을 사용하고 없으면 기본 이름을 사용한다");
					CmdMsgBuffer.Print("\n\n콘솔 명령어 목록.");
					foreach (ICommand c in m_cmdList.Values) { CmdMsgBuffer.Print(c.name); }
				}
				else
				{
					CmdMsgBuffer.Print("\n>?/Help {0}", command);

					ICommand cmd;
					// Tries an exact name first; lookup and the substring search below are both
					// case-sensitive.
					if ( m_cmdList.TryGetValue(command, out cmd) == true ) { CmdMsgBuffer.Print("{0} {1}", cmd.name, cmd.desc); }
					else
					{
						m_cmdSearch.Clear();
						foreach(string s in m_cmdList.Keys)
						{
							// Partial match, e.g. searching "de" lists every registered name that
							// contains "de".
							if (s.Contains(command) == true) { m_cmdSearch.Add(s); } // # find all command list
						}

						if(m_cmdSearch.Count > 0)
						{
							foreach (string s in m_cmdSearch) { CmdMsgBuffer.Print(s); }
						}
						else
						{
							CmdMsgBuffer.Print("Sorry {0} command not found.\nUse help or ?.", command);
						}
						m_cmdSearch.Clear();
					}
				}
			}
			#endregion

			public static bool ParseInputCommand(string cmdStr, List<string> args)
			{
				ICommand cmd;
				// cmdStr must be the full registered name, which can be two words such as "show
				// debuginfo". A false return tells the caller not to record the line in the
				// command history.
				if ( m_cmdList.TryGetValue(cmdStr, out cmd) == true )
				{
					cmd.DoCommand(args);
					return true;
				}
				else
				{
					CmdMsgBuffer.Print("\nUnknown command {0}.\nUse help or ?.", cmdStr);
					return false;
				}
			}
		}
	}
}

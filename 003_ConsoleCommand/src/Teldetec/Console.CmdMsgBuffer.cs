/*
 * Holds the console's on-screen message lines and a history of submitted commands, with a cursor
 * for stepping back and forth through that history. Print and Clear change the message list and
 * raise a dirty flag that the caller polls and resets. AddToCommandCache parks the cursor one past
 * the last entry, so the first GetPrevCommand call returns the newest command.
 */
using System.Collections.Generic;

namespace Teldetec
{
	public static partial class Console
	{
		// 진짜 로그가 아니라 게임 화면에서 보는 로그의 경우라 SendLog 같은 것은 의미가 없음.여기로 이동 2014/4/21
		private static class CmdMsgBuffer
		{
			public static List<string>		curScreenMsgList { get; private set; }
			public static List<string>		commandHistory { get; private set; }
			private static short			_idxCommandHistory;
			private static bool				isVscrollDirty { get; set; }

			static CmdMsgBuffer()
			{
				commandHistory	= new List<string>();
				curScreenMsgList= new List<string>();
				isVscrollDirty	= true;
			}

			public static void Print(string msg)					{ curScreenMsgList.Add(msg); isVscrollDirty = true; }
			public static void Print(string msg, params object[] objs){ curScreenMsgList.Add(string.Format(msg, objs)); isVscrollDirty = true; }
			public static void Clear()								{ curScreenMsgList.Clear(); isVscrollDirty = true; }

			public static void AddToCommandCache(string cmds)
			{
				commandHistory.Add(cmds.Trim());
				_idxCommandHistory = (short)(commandHistory.Count);
			}

			public static string GetPrevCommand()
			{
				if (commandHistory.Count == 0) { return string.Empty; }

				// With 3 entries the cursor starts at 3, so successive calls return indices 2, 1
				// and 0, then keep returning 0.
				_idxCommandHistory--;
				if (_idxCommandHistory <= 0) { _idxCommandHistory = 0; }

				return commandHistory[_idxCommandHistory];
			}

			public static string GetNextCommand()
			{
				_idxCommandHistory++;
				// Moving past the end pins the cursor at Count and returns empty text, so the next
				// GetPrevCommand call returns the newest entry again.
				if (_idxCommandHistory >= commandHistory.Count)
				{
					_idxCommandHistory = (short)(commandHistory.Count);
					return string.Empty;
				}

				return commandHistory[_idxCommandHistory];
			}

			/// <summary>
			/// Returns true once after any number of Print or Clear calls, then false until the
			/// next change.
			/// </summary>
			public static bool CheckAndResetVscrollDirty()
			{
				if ( isVscrollDirty )
				{
					isVscrollDirty = false;
					return true;
				}

				return false;
			}
		}
	}
}

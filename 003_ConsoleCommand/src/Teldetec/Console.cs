using System;
using System.Collections.Generic;

namespace Teldetec
{
	public static partial class Console
	{
		/// <summary>
		/// The console starts hidden until SetActive(true) is called.
		/// </summary>
		static Console()
		{
			isActive = false;
		}

		#region public properties
		// event arg로 보내는것이 좋았으나 Update에서 polling 하는 경우가 많아서 그냥 get set property로 하기로 함
		// Console.CmdMsgBuffer에 넣어도 되나 여기 두는 것이 사용하기 좋을 것 같아 일단 여기 둠
		public static List<string> msgBuffer { get { return CmdMsgBuffer.curScreenMsgList; } }
		public static bool isActive { get; private set; }
		/// <summary>
		/// Each read moves the shared history cursor, so reading this property twice steps back two
		/// entries.
		/// </summary>
		public static string prevCommandString { get { return CmdMsgBuffer.GetPrevCommand(); } }
		public static string nextCommandString { get { return CmdMsgBuffer.GetNextCommand(); } }
		#endregion public properties

		#region public methods
		#region console methods for game
		public static void SetActive(bool bActive) { isActive = bActive; }
		public static void Print(string msg) { CmdMsgBuffer.Print(msg); }
		public static void Print(string msg, params object[] objs) { CmdMsgBuffer.Print(msg, objs); }
		#endregion

		#region console methods for apps
		public static void Regist(ICommand icmd) { Interpreter.Regist(icmd); }
		public static void ShowConsoleCommandHelp(string command) { Interpreter.ShowConsoleCommandHelp(command); }
		public static void ClearScreen() { CmdMsgBuffer.Clear(); }
		public static string ToString() { return Interpreter.ToString(); }
		/// <summary>
		/// Read-and-clear: only the first caller after a change sees true.
		/// </summary>
		public static bool CheckAndResetVscrollDirty() { return CmdMsgBuffer.CheckAndResetVscrollDirty(); }

		// command라인을 입력으로 받아 공백으로 split 해서 compile과 인수를 넘김
		public static void ParseInputCommand(string cmdFull)
		{
			if ( string.IsNullOrEmpty(cmdFull) )
				return; 

			cmdFull	= cmdFull.Trim();
			// Consecutive spaces produce empty tokens, and these are passed on as empty arguments.
			string[] strArr = cmdFull.Split(' ');
			if ( strArr.Length <= 0 )
				return;
			
			// command가 두단어일 때 한단어일 때를 처리
			int termPos = 1;
			// Only the command words are lowered; arguments keep their case.
			string strCmd = strArr[0].ToLower();
			// After "?" no second word is joined, so "? show" runs help with the argument "show".
			if ( strCmd == "?" ) // ?는 help를 대신하는 명령어 강제로 바꾼다.
				strCmd = "help";
			else if ( CommandString.Is2TermCommand(strCmd) == true && strArr.Length > 1 )
			{
				// Example: "Show DebugInfo on" becomes "show debuginfo" with args ["on"].
				strCmd = string.Format("{0} {1}", strCmd, strArr[1].ToLower());
				termPos = 2;
			}

			List<string> lst = new List<string>();
			for ( int i=termPos; i<strArr.Length; ++i )
				lst.Add(strArr[i]);

			// The trimmed full line, arguments included, is stored only when the command name was
			// found.
			if ( Interpreter.ParseInputCommand(strCmd, lst) == true )
			{
				// 정상적인 command인 경우는 커맨드를 저장. 그게 아니라면 넣지 않는다.
				CmdMsgBuffer.AddToCommandCache(cmdFull);
			}
		}
		#endregion
		#endregion public methods
	}
}

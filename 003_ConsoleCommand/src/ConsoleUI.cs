using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The developer console on screen: registers every command of the ConsoleCommand namespace once,
/// opens and closes on the ` key, hands the typed line to Teldetec.Console on Return, steps
/// through earlier commands with the up and down keys, and shows the console's messages.
/// </summary>
public class ConsoleUI : MonoBehaviour
{
	private const char TOGGLE_KEY = '`';
	private const int SHOW_LINES = 20;

	private static bool s_bRegisted = false;
	private string m_strInput = string.Empty;
	private int m_iShownCount = 0;

	public static void Active(bool bActive)
	{
		Teldetec.Console.SetActive(bActive);
	}

	public static void RegistCommands()
	{
		if (s_bRegisted)
			return;
		s_bRegisted = true;

		foreach (Type type in typeof(ConsoleUI).Assembly.GetTypes())
		{
			if (type.Namespace == "ConsoleCommand" && !type.IsAbstract && typeof(Teldetec.Console.ICommand).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
				Teldetec.Console.Regist((Teldetec.Console.ICommand)Activator.CreateInstance(type));
		}
	}

	private void Awake()
	{
		RegistCommands();
	}

	private void Update()
	{
		if (Teldetec.Console.isActive)
		{
			if (Input.GetKeyDown(KeyCode.UpArrow))
				m_strInput = Teldetec.Console.prevCommandString;
			else if (Input.GetKeyDown(KeyCode.DownArrow))
				m_strInput = Teldetec.Console.nextCommandString;
		}

		foreach (char c in Input.inputString)
		{
			if (c == TOGGLE_KEY)
				Active(!Teldetec.Console.isActive);
			else if (!Teldetec.Console.isActive)
				continue;
			else if (c == '\b')
				m_strInput = m_strInput.Length > 0 ? m_strInput.Substring(0, m_strInput.Length - 1) : m_strInput;
			else if (c == '\n' || c == '\r')
			{
				string strLine = m_strInput;
				m_strInput = string.Empty;
				Teldetec.Console.ParseInputCommand(strLine);
			}
			else
				m_strInput += c;
		}

		if (Teldetec.Console.CheckAndResetVscrollDirty())
			ShowNewMessages();
	}

	// The lines added since the last look go to the log, where a player without a screen shows them.
	private void ShowNewMessages()
	{
		List<string> msgs = Teldetec.Console.msgBuffer;
		if (m_iShownCount > msgs.Count)
			m_iShownCount = 0;
		for (; m_iShownCount < msgs.Count; m_iShownCount++)
			Debug.Log(msgs[m_iShownCount]);
	}

	private void OnGUI()
	{
		if (!Teldetec.Console.isActive)
			return;

		List<string> msgs = Teldetec.Console.msgBuffer;
		int iFirst = Math.Max(0, msgs.Count - SHOW_LINES);
		GUI.Box(new Rect(0f, 0f, Screen.width, Screen.height * 0.5f), string.Join("\n", msgs.GetRange(iFirst, msgs.Count - iFirst).ToArray()) + "\n> " + m_strInput);
	}
}

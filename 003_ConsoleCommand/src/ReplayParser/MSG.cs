using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace ReplayParser
{
	/// <summary>
	/// One line of a battle replay. A line is the message's name followed by Key=Value pairs for
	/// its fields, separated by tabs or spaces (an array value separates its items with ';'), e.g.
	/// "Attack TYPE=Normal AtkCID=5 AtkKind=2100 DefCID=7 DefKind=2200 DefNum=12;9". Init gives the
	/// replay dialog what it needs before playing; Action plays the line on a dialog.
	/// </summary>
	public abstract class MSG
	{
		private static readonly Dictionary<string, Type> s_kTypes = new Dictionary<string, Type>
		{
			{ "BattleOpen", typeof(BattleOpen) },
			{ "AllyBattleOpen", typeof(AllyBattleOpen) },
			{ "User", typeof(User) },
			{ "Soldier", typeof(Soldier) },
			{ "Turn", typeof(Turn) },
			{ "Attack", typeof(Attack) },
			{ "Result", typeof(Result) },
			{ "Buff", typeof(Buff) },
			{ "GuildBuff", typeof(GuildBuff) },
		};

		public virtual void Init(RePlaymode_Battle_Dlg a_kDlg)
		{
		}

		public virtual void Action(RePlaymode_Battle_Dlg a_kDlg)
		{
		}

		public virtual void Action(BattleChat_Dlg a_kDlg)
		{
		}

		/// <summary>
		/// The message of a line, or null for an empty line or an unknown name.
		/// </summary>
		public static MSG Parse(string a_strLine)
		{
			if (string.IsNullOrEmpty(a_strLine))
				return null;
			string[] tokens = a_strLine.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			Type type;
			if (tokens.Length == 0 || !s_kTypes.TryGetValue(tokens[0], out type))
				return null;
			MSG msg = (MSG)Activator.CreateInstance(type);
			for (int i = 1; i < tokens.Length; i++)
			{
				int eq = tokens[i].IndexOf('=');
				if (eq <= 0)
					continue;
				FieldInfo field = type.GetField(tokens[i].Substring(0, eq), BindingFlags.Public | BindingFlags.Instance);
				if (field != null)
					field.SetValue(msg, ToValue(field.FieldType, tokens[i].Substring(eq + 1)));
			}
			return msg;
		}

		private static object ToValue(Type a_kType, string a_strValue)
		{
			if (a_kType.IsArray)
			{
				Type element = a_kType.GetElementType();
				string[] items = a_strValue.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
				Array array = Array.CreateInstance(element, items.Length);
				for (int i = 0; i < items.Length; i++)
					array.SetValue(ToValue(element, items[i]), i);
				return array;
			}
			if (a_kType == typeof(string))
				return a_strValue;
			return Convert.ChangeType(a_strValue, a_kType, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The messages of a replay's text, in line order.
		/// </summary>
		public static List<MSG> ParseAll(string a_strText)
		{
			List<MSG> list = new List<MSG>();
			if (a_strText == null)
				return list;
			foreach (string line in a_strText.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
			{
				MSG msg = Parse(line.Trim());
				if (msg != null)
					list.Add(msg);
			}
			return list;
		}
	}
}

/*
 * Every call checks the static flag set before reaching Unity's Debug log. The string overloads
 * format only when arguments are given, so a plain message with braces passes through as it is.
 */
using System;

/// <summary>
/// The game's log: each type can be switched on or off; an assert that fails is logged as an
/// error and handed to the handler given to FirstInit.
/// </summary>
public class TsLog
{
	[Flags]
	public enum ELogType
	{
		Debug = 1,
		Warning = 2,
		Error = 4,
		Assert = 8,
		Exception = 16,
	}

	public static readonly TsLog Instance = new TsLog();

	/// <summary>
	/// All types start on; EnableLogType sets or clears their bits.
	/// </summary>
	private static ELogType s_enabled = ELogType.Debug | ELogType.Warning | ELogType.Error | ELogType.Assert | ELogType.Exception;
	private Action<string> m_assertHandler;

	private TsLog() { }

	public void FirstInit(Action<string> assertHandler)
	{
		m_assertHandler = assertHandler;
	}

	public static void EnableLogType(ELogType type, bool enable)
	{
		s_enabled = enable ? (s_enabled | type) : (s_enabled & ~type);
	}

	public static void EnableAllLogType(bool debug, bool warning, bool error, bool assert, bool exception)
	{
		EnableLogType(ELogType.Debug, debug);
		EnableLogType(ELogType.Warning, warning);
		EnableLogType(ELogType.Error, error);
		EnableLogType(ELogType.Assert, assert);
		EnableLogType(ELogType.Exception, exception);
	}

	/// <summary>
	/// True only when every bit of type is on, so a combined flag needs all of its types.
	/// </summary>
	public static bool IsEnabled(ELogType type) { return (s_enabled & type) == type; }

	private static string Format(string format, object[] args)
	{
		return (args == null || args.Length == 0) ? format : string.Format(format, args);
	}

	public static void Log(object message) { if (IsEnabled(ELogType.Debug)) UnityEngine.Debug.Log(message); }
	public static void Log(string format, params object[] args) { Log((object)Format(format, args)); }

	public static void LogWarning(object message) { if (IsEnabled(ELogType.Warning)) UnityEngine.Debug.LogWarning(message); }
	public static void LogWarning(string format, params object[] args) { LogWarning((object)Format(format, args)); }

	public static void LogError(object message)
	{
		// An Exception object is gated by the Exception flag, and any other message by Error.
		if (!IsEnabled(message is Exception ? ELogType.Exception : ELogType.Error)) return;
		UnityEngine.Debug.LogError(message);
	}
	public static void LogError(string format, params object[] args) { LogError((object)Format(format, args)); }

	public static void Assert(bool condition) { Assert(condition, "Assertion failed"); }

	public static void Assert(bool condition, string format, params object[] args)
	{
		// A condition that holds, or a switched-off Assert type, returns before formatting. A
		// failure is logged through Debug.LogError without checking the Error flag, and the
		// handler runs only when FirstInit gave one.
		if (condition || !IsEnabled(ELogType.Assert)) return;
		string msg = Format(format, args);
		UnityEngine.Debug.LogError(msg);
		if (Instance.m_assertHandler != null) Instance.m_assertHandler(msg);
	}
}

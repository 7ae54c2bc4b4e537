using System;
using ValtaNix.ErrorCollector.PROTOCOL;

/// <summary>
/// The client's error reports for the error collector (CE_Send_Error_NFY): a message is made into
/// a report with the account, platform, sign-in type, client version and device, each cut to the
/// length the protocol gives, and the report goes to the error log.
/// </summary>
public static class ErrorCollectorManager
{
	public static void SendErrMsg(string msg)
	{
		CE_Send_Error_NFY report = MakeReport(msg);

		TsLog.LogError("[ErrorCollector] user {0} platform {1} auth {2} version {3} device {4} ({5}): {6}\n{7}",
			report.userSN, report.platformType, report.authType, report.bundleVerson,
			report.deviceModel, report.deviceOS, report.message, report.stackTrace);
	}

	private static CE_Send_Error_NFY MakeReport(string msg)
	{
		CE_Send_Error_NFY report = new CE_Send_Error_NFY();

		NrCharAccountInfo account = NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo;
		report.userSN = (account == null) ? 0L : account.m_i64SN;
		// The platform values of the collector, as StgInitialize picks them.
		if (TsPlatform.IsAndroid)
			report.platformType = (int)gaia.ERRECEIVE_TYPE.GOOGLE;
		if (TsPlatform.IsIPhone)
			report.platformType = (int)gaia.ERRECEIVE_TYPE.APPLE;
		report.authType = (int)YUI.Instance.GetAuthType();
		report.bundleVerson = Cut(TKConfig.I.Version.ToString(), Constants.LENGTH_BUNDLEVERSION);
		report.message = Cut(msg, Constants.LENGTH_MESSAGE);
		report.stackTrace = Cut(Environment.StackTrace, Constants.LENGTH_STACKTRACE);
		report.deviceModel = Cut(UnityEngine.SystemInfo.deviceModel, Constants.LENGTH_DEVICEMODEL);
		report.deviceOS = Cut(UnityEngine.SystemInfo.operatingSystem, Constants.LENGTH_DEVICEOS);
		return report;
	}

	/// <summary>
	/// The text as it fits a field of the given length, its last place kept for the terminator.
	/// </summary>
	private static string Cut(string text, int length)
	{
		if (text == null)
			return string.Empty;
		return (text.Length < length) ? text : text.Substring(0, length - 1);
	}
}

using System.Collections;
using NPatch;

namespace NDevTool
{
	/// <summary>
	/// Runs the patch launcher in the game (the patch stage after login) and shows it on the login
	/// window: file name, file and total progress, the end or the error. A client the auth server
	/// calls final skips the patch. At the end the pre-download ends (FacadeHandler.EndPreDownload)
	/// and IsPatchEnd lets the login window's loading progress move.
	/// </summary>
	public static class NPatchLauncherHandler_forInGame
	{
		public static bool IsPatchEnd { get; private set; }

		public static IEnumerator Run()
		{
			IsPatchEnd = false;

			if (NrTSingleton<NrMainSystem>.Instance.IsAlreadyFinalVersion)
			{
				IsPatchEnd = true;
				GameMessage.Private.FacadeHandler.EndPreDownload(true);
				yield break;
			}

			MobileLoginDlg login = UIMgr.Instance.Get<MobileLoginDlg>(G_ID.DLG_MOBILE_LOGIN, string.Empty);
			if (login != null)
			{
				login.SetType(MobileLoginDlg.eState.PATCH);
				login.Refresh();
				login.Show();
			}

			PLATFORMTYPE platform = TsPlatform.IsIPhone ? PLATFORMTYPE.ios : PLATFORMTYPE.and;
			string cdnUrl = string.IsNullOrEmpty(TKConfig.I.CdnAddress) ? string.Empty : TKConfig.I.CdnAddress.TrimEnd('/') + "/" + platform;
			string localRoot = TsBundle.Option.GetRootPathWithoutProtocol(TsBundle.Protocol.FILE);

			Launcher launcher = Launcher.Instance;
			IEnumerator run = launcher.Run(cdnUrl, localRoot, NPatchLauncherBehaviour.LoadLangCode());
			string shownFile = string.Empty;
			while (run.MoveNext())
			{
				if (login != null)
				{
					if (shownFile != launcher._status.fileName)
					{
						shownFile = launcher._status.fileName;
						login.SetUpdateFileName(shownFile);
					}
					login.UpdateProgress(launcher._status.fileProgress);
					login.UpdateTotalProgress(launcher._status.totalProgress);
				}
				yield return true;
			}

			if (launcher._status.error != ERRORLEVEL.NOERROR)
			{
				TsLog.LogError("NPatch: the patch failed ({0})", launcher._status.error);
				if (login != null)
				{
					login.SetType(MobileLoginDlg.eState.ERROR);
					login.Refresh();
				}
				yield break;
			}

			// Nothing was patched when the list was no newer than the data folder or every file of
			// it was there already.
			bool bPatched = launcher._status.fileCount > 0;
			NrTSingleton<NrMainSystem>.Instance.IsAlreadyFinalVersion = true;
			IsPatchEnd = true;
			GameMessage.Private.FacadeHandler.EndPreDownload(!bPatched);
		}
	}
}

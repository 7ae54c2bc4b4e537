using System;
using System.Collections;
using System.IO;
using UnityEngine;

namespace TsBundle
{
	/// <summary>
	/// One file of the data folder (or web root), by its path under the root, or a web file by its
	/// whole address. Holder keeps one item per path; the bundle service loads it once, hands it to
	/// the callback set last and keeps what was read until its group is unloaded. A failed load
	/// leaves it canceled, and a new request tries again.
	/// </summary>
	public class WWWItem : IDownloadedItem
	{
		public delegate void OnIncreaseSizeOfDownloadHandler(int increaseSize);

		/// <summary>Raised with the size of each download made with isProgressive.</summary>
		public static event OnIncreaseSizeOfDownloadHandler OnIncreaseSizeOfDownload;

		private enum EState
		{
			NONE,
			LOADING,
			LOADED,
			CANCELED,
		}

		private readonly string m_strAssetPath;
		private EState m_eState = EState.NONE;
		private ItemType m_eItemType = ItemType.NORMAL;
		private DownGroup m_eGroup = DownGroup.Default;
		private bool m_bLoadAll = true;
		private PostProcPerItem m_Callback = null;
		private object m_CallbackParam = null;

		private string m_strText = null;
		private AssetBundle m_Bundle = null;
		private UnityEngine.Object m_MainAsset = null;

		public WWWItem(string assetPath)
		{
			m_strAssetPath = assetPath;
		}

		public void SetItemType(ItemType eItemType)
		{
			m_eItemType = eItemType;
		}

		public void SetCallback(PostProcPerItem callback, object obj)
		{
			m_Callback = callback;
			m_CallbackParam = obj;
		}

		/// <summary>False reads only the bundle, not its main asset.</summary>
		public void SetLoadAll(bool bLoadAll)
		{
			m_bLoadAll = bLoadAll;
		}

		#region IDownloadedItem
		public string assetPath
		{
			get { return m_strAssetPath; }
		}

		public UnityEngine.Object mainAsset
		{
			get { return m_MainAsset; }
		}

		public AssetBundle safeBundle
		{
			get { return canAccessAssetBundle ? m_Bundle : null; }
		}

		public string safeString
		{
			get { return (m_strText != null) ? m_strText : string.Empty; }
		}

		public bool canAccessAssetBundle
		{
			get { return m_eState == EState.LOADED && m_Bundle != null; }
		}

		public bool canAccessString
		{
			get { return m_eState == EState.LOADED && m_strText != null; }
		}

		public bool isSuccess
		{
			get { return m_eState == EState.LOADED; }
		}

		public bool isCanceled
		{
			get { return m_eState == EState.CANCELED; }
		}

		public bool isCompleteAsyncOp
		{
			get { return m_eState == EState.LOADED || m_eState == EState.CANCELED; }
		}

		public bool unloadImmediate { get; set; }

		public void SafeBundleUnload(bool unloadAllLoadedObjects)
		{
			if (m_Bundle != null)
			{
				m_Bundle.Unload(unloadAllLoadedObjects);
				m_Bundle = null;
			}
			if (unloadAllLoadedObjects)
				m_MainAsset = null;
		}
		#endregion

		/// <summary>Forgets what was read, so that the next request loads the file again.</summary>
		internal void Unload()
		{
			SafeBundleUnload(true);
			m_strText = null;
			m_eState = EState.NONE;
		}

		/// <summary>
		/// Reads the item unless it is read already, then hands it to the callback. A request made
		/// while another one reads it waits for that read, whose callback is the one set last.
		/// </summary>
		internal IEnumerator Load(DownGroup eGroup, bool isProgressive)
		{
			m_eGroup = eGroup;

			if (m_eState == EState.LOADING)
			{
				while (m_eState == EState.LOADING)
					yield return null;
				yield break;
			}

			if (m_eState != EState.LOADED)
			{
				m_eState = EState.LOADING;

				while (Option.IsPaused)
					yield return null;

				// A web file's path is its whole address: it is read from there, not under the root.
				bool isWebFile = m_strAssetPath.StartsWith("http://", StringComparison.OrdinalIgnoreCase);
				string rootPath = isWebFile ? string.Empty : Option.GetProtocolRootPath(Protocol.None);
				if (string.IsNullOrEmpty(rootPath) && !isWebFile)
				{
					TsLog.LogError("TsBundle: no root path to load {0} from", m_strAssetPath);
					m_eState = EState.CANCELED;
				}
				else
				{
					WWW www = new WWW(rootPath + m_strAssetPath);
					yield return www;

					if (!string.IsNullOrEmpty(www.error))
					{
						TsLog.LogWarning("TsBundle: {0} failed: {1}", www.url, www.error);
						m_eState = EState.CANCELED;
					}
					else
					{
						_Read(www);
						m_eState = EState.LOADED;
						UsingAssetRecorder.Record(m_strAssetPath);
						if (isProgressive && OnIncreaseSizeOfDownload != null)
							OnIncreaseSizeOfDownload(www.bytes.Length);
					}
				}
			}

			unloadImmediate = false;
			if (m_Callback != null)
				m_Callback(this, m_CallbackParam);
			if (unloadImmediate)
				SafeBundleUnload(false);
		}

		private void _Read(WWW www)
		{
			switch (m_eItemType)
			{
				case ItemType.TEXT:
				case ItemType.Text:
				case ItemType.RawOrText:
				case ItemType.USER_STRING:
					m_strText = www.text;
					m_MainAsset = new TextAsset(m_strText);
					return;
			}

			string ext = Path.GetExtension(m_strAssetPath).ToLowerInvariant();
			if (ext == ".png" || ext == ".jpg" || ext == ".jpeg")
			{
				m_MainAsset = www.texture;
			}
			else
			{
				m_Bundle = www.assetBundle;
				if (m_bLoadAll && m_Bundle != null)
					m_MainAsset = m_Bundle.mainAsset;
			}
		}

		public override string ToString()
		{
			return string.Format("{0} [{1}, {2}, {3}]", m_strAssetPath, m_eItemType, m_eGroup, m_eState);
		}
	}
}

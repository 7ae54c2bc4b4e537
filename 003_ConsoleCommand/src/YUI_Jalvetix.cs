/*
 * Jalvetix provider that only tracks IDs. Login resets YUI's auth state without reporting
 * completion, and GetUserID prefers the linked ID over jalvetix_id.
 */
using Jalvetix;
using Jalvetix.Json;
using JalvetixForUnity;

public class YUI_Jalvetix : YUI_BASE
{
	public string jalvetix_id = null;
	
	public override void Initialize()
	{
		jalvetix_id = string.Empty;
	}

	public override void Login()
	{
		YUI.Instance.SetAuthType(YUI.eAUTHTYPE.eAUTHTYPE_JALVETIX);
		YUI.Instance.SetAuthCheckEnd(false);
		ClearLinkedUserID();
	}

	public override void Logout()
	{
		ClearLinkedUserID();
		jalvetix_id = string.Empty;
	}

	public override string GetUserID()
	{
		if(!string.IsNullOrEmpty(linkedUserID))
		{
			return linkedUserID;
		}
		return jalvetix_id;
	}
}

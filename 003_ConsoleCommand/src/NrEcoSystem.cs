/*
 * A singleton whose public methods are empty. funcDownloadedEffect is a download callback that
 * places one instance of the downloaded prefab at a position and removes it after a delay.
 */
using UnityEngine;

using TsBundle;
using PROTOCOL.GAME;

public class NrEcoSystem : NrTSingleton<NrEcoSystem>
{
    NrEcoSystem() {

    }
	
	public void Clear()
	{
		
	}

    public void Update()
    {
        
    }

    public void SetEcoState( GS_ECO_STATE_ACK ACK )
    {
    }

    public const float ECOEFFECT_DELETEWAITTIME = 10.0f;
    
    public void ShowEffect(string strEffectKey, int iRotate, Vector3 vPos)
    {
    }

    void funcDownloadedEffect( IDownloadedItem wItem, object obj )
    {
        // The callback argument must be a boxed Vector3; unboxing anything else throws.
        Vector3 vPos = (Vector3)obj;

        if (wItem.mainAsset == null)
        {
            TsLog.LogWarning("wItem.mainAsset is null -> Path = {0}", wItem.assetPath);
            return;
        }

        GameObject Prefab = wItem.mainAsset as GameObject;
        GameObject Instantiate = Object.Instantiate(Prefab, Vector3.zero, Quaternion.identity) as GameObject;
        Instantiate.transform.localPosition = vPos;
        Instantiate.transform.localRotation = Quaternion.identity;
        Instantiate.transform.localScale = Vector3.one;

        NrUtil.SetAnimationMode(Instantiate.transform, WrapMode.Once);
        
        wItem.unloadImmediate = true;
        // The instance plays its animations once and is destroyed ECOEFFECT_DELETEWAITTIME (10)
        // seconds after creation.
        Object.Destroy(Instantiate, ECOEFFECT_DELETEWAITTIME);
    }
}

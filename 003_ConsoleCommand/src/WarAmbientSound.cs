/*
 * Keeps one shared war ambience sound playing while at least one war id is registered. The static
 * set of ids acts as a reference count: PlayOnlyOne adds an id and requests the clip only while
 * the set holds one id, and ReleasePlay removes ids and tears the audio down once the set is
 * empty. The download callback builds the audio object, plays it at the origin and hooks
 * OnDestroy. OnDestroy requests the clip again while ids remain, so the sound keeps repeating
 * until every id is released.
 */
using UnityEngine;
using System.Collections.Generic;

public class WarAmbientSound
{
	// 전투 중작에 대한 사운드가 필요함.
	// 시공의 틈, 실버스톤 공격 등.
	//  공격에 대한 사운드를 해당 파일에 넣음.
	

	static TsAudio			audioEx			= null;
	/// <summary>
	/// Ids of wars that currently want the ambience; adding an id that is already present leaves
	/// the count unchanged.
	/// </summary>
	static HashSet<long>	registedWarIds	= new HashSet<long>();
    


	
	public static void PlayOnlyOne(long warID)
	{
		if (!registedWarIds.Contains(warID)) registedWarIds.Add(warID);
		// Ids added while another is already registered only join the set, so one sound serves
		// them all.
		if (registedWarIds.Count > 1) return;

		Play();
	}

	public static void ReleasePlay(long warID)
	{
		if (!registedWarIds.Contains(warID)) return;

		registedWarIds.Remove(warID);
		if (registedWarIds.Count <= 0) ReleaseAudio();
	}

	public static void ReleaseAll()
	{
		registedWarIds.Clear();
		ReleaseAudio();
	}

	static void ReleaseAudio()
	{
        if (null != audioEx)
        {
            audioEx.Stop();
            // The whole GameObject carrying the AudioSource is destroyed, not just the component.
            if (null != audioEx.RefAudioSource && null != audioEx.RefAudioSource.gameObject) Object.Destroy(audioEx.RefAudioSource.gameObject);
            audioEx	= null;
        }
	}

	static void Play()
	{
		TsAudioManager.Instance.AudioContainer.RequestAudioClip("UI_SFX", "DIRECTION", "WAR-AMB", OnEventAudioClipDownloadedImmedatePlay);
	}

	static void OnEventAudioClipDownloadedImmedatePlay(TsBundle.IDownloadedItem wItem, object obj)
	{
		if (wItem.isCanceled) return;
		
		TsAudio.RequestData	reqData	= obj as TsAudio.RequestData;
		audioEx						= TsAudioCreator.Create(reqData.baseData);
        if (audioEx != null)
        {
            if (null == wItem.mainAsset) TsLog.LogWarning("wItem.mainAsset is null -> Path = {0}", wItem.assetPath);
            else
            {
                audioEx.callOnDestroy = OnDestroy;
                audioEx.RefAudioClip = wItem.mainAsset as AudioClip;

                wItem.unloadImmediate = true;
            }

            audioEx.PlayClipAtPoint(Vector3.zero);
        }
    }

    static void OnDestroy()
    {
        if (registedWarIds.Count > 0) Play();
		else ReleaseAudio();
    }

}

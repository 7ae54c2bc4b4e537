using UnityEngine;
using System.Collections;
using System;
using System.Xml;

using System.Xml.Serialization;
using System.Collections.Generic;


/// <summary>
/// Test that loads a bundle, parses the first serialized string of its TsGameDataAdapter as XML,
/// and logs the root name and elapsed time.
/// </summary>
public class TsTestDownloadConvertGameData : MonoBehaviour {

	IEnumerator Start () 
	{
		// 테스트를 위한 파일 내려받기 번들 로딩입니다.
		// 에셋 이니셜라이져 및 몬스터월드로드 참고하셔서 데이터 받아서 설정상관없이 테스트 해보시기 바랍니다.
		string downloadURL		= "file://D:/Project_FenbeTix/TK_Client_3.3/AssetDataTmp/AudioContainer.assetbundle";
		WWW www					= new WWW (downloadURL);

		yield return www;
		
		// Timing starts after the download, so it covers only bundle and XML handling.
		var StartTime = Time.realtimeSinceStartup;

		// 로드 완료 오브젝트 가져옴.
		var go						= www.assetBundle.mainAsset as GameObject;
		if(go != null)
		{
			// 게임 데이타 어댑터를 가져온다.
			var gameDataAdapter		= go.GetComponent<TsGameDataAdapter>();
			if(gameDataAdapter == null)
			{
				TsLog.Log(" gameDataAdapter is null\t");
			}

			if(gameDataAdapter.GameData == null)
			{
				TsLog.Log(" gameDataAdapter.GameData is null\t");
			}
			
			XmlDocument doc				= new XmlDocument();
			// With no resolver, external entities and DTDs named in the string are not fetched.
			doc.XmlResolver				= null;
			String XmlVaule				= gameDataAdapter.GameData.serializeGameDatas[0];

			if(XmlVaule.Length <= 0)
			{
				TsLog.Log(" Load Failed!!! Invalid Xmlstring" );
			}
			else
			{
				doc.LoadXml(XmlVaule);
			}

			XmlNode rootNode			= doc.DocumentElement;

			TsLog.Log("Convert Complete!! AssetData string to Xml.   rootNode.Name = " + rootNode.Name);

			TsLog.Log("Complete BuildingData Loading.  DelayTime = " + ( Time.realtimeSinceStartup - StartTime ) );
		}
	}

}	// public class

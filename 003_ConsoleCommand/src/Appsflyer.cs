/*
 * On start, sets the AppsFlyer dev key and app ID, then initializes AppsFlyer.
 */
using UnityEngine;

public class Appsflyer : MonoBehaviour {
	
	// Use this for initialization
	void Start () {

		AppsFlyer.setAppsFlyerKey ("YOUR_APPSFLYER_DEV_KEY");
		AppsFlyer.setAppID ("YOUR_APP_ID");
		AppsFlyer.init ("YOUR_APPSFLYER_DEV_KEY");
	}
}

/*
 * Installs the Android API binding when this component's Awake runs.
 */
using UnityEngine;

namespace TapjoyUnity.Internal {

	public sealed class TapjoyUnityInit : MonoBehaviour {

		void Awake() {
			// Initialize Tapjoy
			ApiBindingAndroid.Install();
		}

	}

}

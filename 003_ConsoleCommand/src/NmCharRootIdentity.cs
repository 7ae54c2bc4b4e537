/*
 * An empty component: adding it gives a GameObject no behaviour, since Awake does nothing.
 */
using UnityEngine;

public class NmCharRootIdentity : MonoBehaviour {

	public void Awake()
	{
	}
}

/*
 * Lazily creates one shared root GameObject, parents objects under it through AddRoot, and
 * destroys it on Release.
 */
using UnityEngine;

public class NrEffectRoot
{
	static GameObject		mRoot = null;
	
	// -10000, -10000, -10000에 생성한다...
	public static GameObject GetRoot()
	{
		if ( null == mRoot )
		{
			mRoot = new GameObject( "-BFNmRoot" );
			mRoot.transform.position = new Vector3( -10000, -10000, -10000 );
		}

		return mRoot;
	}

	public static void AddRoot( GameObject Child )
	{
		TBSUTIL.Attach( Child, GetRoot() );
	}

	public static void Release()
	{
		if ( null != mRoot )
		{
			GameObject.Destroy( mRoot );
			// Clearing the field makes the next GetRoot call build a fresh root instead of
			// returning the destroyed one.
			mRoot = null;
		}
	}
}

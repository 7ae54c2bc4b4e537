/*
 * Hides gObject as soon as this component starts and shows it again eTime seconds later; Unity
 * runs an IEnumerator Start as a coroutine, so the wait does not block.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class StartScript : MonoBehaviour
{
    public float eTime;

    public GameObject gObject;

    public StartScript()
    {
        this.eTime = 3f;
    }

    public virtual IEnumerator Start()
    {
        this.gObject.SetActive(false);
        yield return new WaitForSeconds(eTime);
        this.gObject.SetActive(true);
    }

    public virtual void Main()
    {
    }
}

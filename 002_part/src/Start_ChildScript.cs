/*
 * On start, deactivates gObject, waits eTime seconds (3 by default) in a coroutine, then activates
 * it again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Start_ChildScript : MonoBehaviour
{
    public float eTime;

    public GameObject gObject;

    public Start_ChildScript()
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

/*
 * Destroys the GameObject assigned to gObject, not necessarily this one, eTime seconds (3 by
 * default) after Start.
 */
using System;

[Serializable]
public class endObjectScript : UnityEngine.MonoBehaviour
{
    public float eTime;
    public UnityEngine.GameObject gObject;
    public endObjectScript() => this.eTime = 3f;
    public virtual System.Collections.IEnumerator Start()
    {
        yield return new UnityEngine.WaitForSeconds(this.eTime);
        UnityEngine.Object.Destroy(this.gObject);
        yield break;
    }
    public virtual void Main()
    {
    }
}

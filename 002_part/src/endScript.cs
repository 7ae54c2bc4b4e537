/*
 * Destroys its own GameObject eTime seconds after Start, three seconds by default.
 */
using System;

[Serializable]
public class endScript : UnityEngine.MonoBehaviour
{
    public float eTime;
    public endScript() => this.eTime = 3f;
    public virtual System.Collections.IEnumerator Start()
    {
        yield return new UnityEngine.WaitForSeconds(this.eTime);
        UnityEngine.Object.Destroy(this.gameObject);
        yield break;
    }
    public virtual void Main()
    {
    }
}

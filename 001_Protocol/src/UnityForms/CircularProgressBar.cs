/*
 * Gives UICircularProgressBar a Create factory that spawns a named GameObject at a world position
 * and returns the attached component.
 */
using UnityEngine;

namespace UnityForms
{
    public class CirCularProgressBar : UICircularProgressBar
    {
        public CirCularProgressBar()
        {
        }

        public static CirCularProgressBar Create(string name, Vector3 pos)
        {
            return (CirCularProgressBar) new GameObject(name) { transform = { position = pos } }.AddComponent(typeof(CirCularProgressBar));
        }
    }
}

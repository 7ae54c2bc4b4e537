/*
 * Declares two EzUIProgressBar subclasses, ProgressBar and ProgressBarUp, that differ only in
 * type; each Create builds a GameObject with the given name at the given world position and
 * attaches that component.
 */
using UnityEngine;

namespace UnityForms
{
    public class ProgressBar : EzUIProgressBar
    {
        public ProgressBar()
        {
        }

        public static ProgressBar Create(string name, Vector3 pos)
        {
            return (ProgressBar) new GameObject(name) { transform = { position = pos } }.AddComponent(typeof(ProgressBar));
        }
    }

    public class ProgressBarUp : EzUIProgressBar
    {
        public ProgressBarUp()
        {
        }

        public static ProgressBarUp Create(string name, Vector3 pos)
        {
            return (ProgressBarUp) new GameObject(name) { transform = { position = pos } }.AddComponent(typeof(ProgressBarUp));
        }
    }
}

/*
 * Static Transform helpers: AddChildToTarget reparents a child, resets its local transform, then
 * calls ChangeChildLayer to push the parent's layer through the child's whole subtree;
 * ChangeChildScale likewise applies one local scale to a node and every descendant.
 */
using UnityEngine;

public class GameUtility : MonoBehaviour {

    /// <summary>
    /// 将子结点add到父节点中
    /// </summary>
    /// <param name="target"></param>
    /// <param name="child"></param>
    public static void AddChildToTarget(Transform target, Transform child)
    {
        // Setting parent keeps the world pose, so the local values below are reset afterward to
        // place the child exactly at the parent's origin.
        child.parent = target;
        child.localScale = Vector3.one;
        child.localPosition = Vector3.zero;
        child.localEulerAngles = Vector3.zero;

        ChangeChildLayer(child, target.gameObject.layer);
    }

    /// <summary>
    /// 用递归的方式改变所有子节点的层级
    /// </summary>
    /// <param name="t"></param>
    /// <param name="layer"></param>
    public static void ChangeChildLayer(Transform t , int layer)
    {
        t.gameObject.layer = layer;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform temp_child = t.GetChild(i);
            temp_child.gameObject.layer = layer;
            ChangeChildLayer(temp_child , layer);
        }
      
    }

    /// <summary>
    /// 用递归的方式改变子节点的缩放
    /// </summary>
    /// <param name="t"></param>
    /// <param name="_scale"></param>
    public static void ChangeChildScale(Transform t, Vector3 _scale)
    {
        // Every descendant gets the same local scale, so scales compound: 0.5 on three nested
        // levels gives the deepest one a world scale of 0.125.
        t.gameObject.transform.localScale= _scale;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform temp_child = t.GetChild(i);
            temp_child.gameObject.transform.localScale = _scale;
            ChangeChildScale(temp_child, _scale );
        }
    }
}

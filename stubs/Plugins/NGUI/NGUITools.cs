// Stand-in for NGUI's NGUITools: helpers that add children, widgets and colliders and switch
// objects on and off.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
    /// <summary>A new empty child object on the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent) => AddChild(parent, true);

    /// <summary>
    /// The undo flag is ignored; NGUI's version registers the created object with the editor's undo
    /// system when it is set outside play mode.
    /// </summary>
    public static GameObject AddChild(GameObject parent, bool undo)
    {
        GameObject go = new GameObject();
        if (parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    /// <summary>A copy of the prefab made a child of the parent, at the parent's origin.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    /// <summary>A new child carrying a new component of the type, named after it.</summary>
    public static T AddChild<T>(GameObject parent) where T : Component
    {
        GameObject go = AddChild(parent);
        go.name = typeof(T).Name;
        return go.AddComponent<T>();
    }

    /// <summary>A new child widget drawn above everything under the same root.</summary>
    public static T AddWidget<T>(GameObject go) where T : UIWidget
    {
        int depth = CalculateNextDepth(go);
        T widget = AddChild<T>(go);
        widget.width = 100;
        widget.height = 100;
        widget.depth = depth;
        return widget;
    }

    /// <summary>A new sprite child showing the atlas's sprite, at the depth given (left out: above every widget under the object).</summary>
    public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName, int depth = int.MaxValue)
    {
        if (depth == int.MaxValue) depth = CalculateNextDepth(go);
        UISpriteData sp = atlas != null ? atlas.GetSprite(spriteName) : null;
        UISprite sprite = AddChild<UISprite>(go);
        sprite.type = sp == null || !sp.hasBorder ? UIBasicSprite.Type.Simple : UIBasicSprite.Type.Sliced;
        sprite.atlas = atlas;
        sprite.spriteName = spriteName;
        sprite.depth = depth;
        return sprite;
    }

    /// <summary>One more than the highest widget depth under the object.</summary>
    public static int CalculateNextDepth(GameObject go)
    {
        int depth = -1;
        if (go != null)
            foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true)) depth = Mathf.Max(depth, w.depth);
        return depth + 1;
    }

    /// <summary>Gives the object a BoxCollider fitted to its widget (or its children's widgets).</summary>
    public static BoxCollider AddWidgetCollider(GameObject go) => AddWidgetCollider(go, false);

    public static BoxCollider AddWidgetCollider(GameObject go, bool considerInactive)
    {
        if (go == null) return null;
        BoxCollider box = go.GetComponent<BoxCollider>();
        if (box == null)
        {
            box = go.AddComponent<BoxCollider>();
            box.isTrigger = true;
        }
        UpdateWidgetCollider(box, considerInactive);
        return box;
    }

    public static void UpdateWidgetCollider(GameObject go) => UpdateWidgetCollider(go != null ? go.GetComponent<BoxCollider>() : null, false);

    public static void UpdateWidgetCollider(BoxCollider box, bool considerInactive)
    {
        if (box == null) return;
        UIWidget w = box.GetComponent<UIWidget>();
        if (w != null)
        {
            box.center = w.localCenter;
            box.size = new Vector3(w.width, w.height, 0f);
            return;
        }
        bool any = false;
        Vector3 min = Vector3.zero, max = Vector3.zero;
        foreach (UIWidget child in box.GetComponentsInChildren<UIWidget>(considerInactive))
        {
            if (!considerInactive && !child.gameObject.activeInHierarchy) continue;
            Vector3[] c = child.localCorners;
            for (int i = 0; i < 4; i++)
            {
                Vector3 p = box.transform.InverseTransformPoint(child.transform.TransformPoint(c[i]));
                if (!any) { min = max = p; any = true; }
                else { min = Vector3.Min(min, p); max = Vector3.Max(max, p); }
            }
        }
        box.center = (min + max) * 0.5f;
        box.size = new Vector3(max.x - min.x, max.y - min.y, 0f);
    }

    public static void SetActive(GameObject go, bool state) => SetActive(go, state, true);

    /// <summary>
    /// compatibilityMode is ignored and only the object's own active flag changes; NGUI's version
    /// can also switch on child objects when activating.
    /// </summary>
    public static void SetActive(GameObject go, bool state, bool compatibilityMode)
    {
        if (go != null) go.SetActive(state);
    }

    public static void SetActiveChildren(GameObject go, bool state)
    {
        if (go == null) return;
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; i++) t.GetChild(i).gameObject.SetActive(state);
    }

    public static bool GetActive(Behaviour mb) => mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
    public static bool GetActive(GameObject go) => go != null && go.activeInHierarchy;

    public static void SetLayer(GameObject go, int layer)
    {
        if (go == null) return;
        go.layer = layer;
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; i++) SetLayer(t.GetChild(i).gameObject, layer);
    }

    public static T FindInParents<T>(GameObject go) where T : Component => go != null ? go.GetComponentInParent<T>() : null;

    /// <summary>
    /// NGUI's version first deactivates and unparents a GameObject so it leaves the hierarchy at
    /// once, and destroys immediately outside play mode; here only Object.Destroy runs, so the
    /// object stays under its parent until the end of the frame.
    /// </summary>
    public static void Destroy(Object obj)
    {
        if (obj == null) return;
        if (obj is Transform t) obj = t.gameObject;
        Object.Destroy(obj);
    }

    /// <summary>
    /// NGUI's version uses DestroyImmediate only in the editor and Object.Destroy in a player; this
    /// stub always destroys immediately.
    /// </summary>
    public static void DestroyImmediate(Object obj)
    {
        if (obj != null) Object.DestroyImmediate(obj);
    }

    public static string GetHierarchy(GameObject obj)
    {
        if (obj == null) return "";
        string path = obj.name;
        for (Transform t = obj.transform.parent; t != null; t = t.parent) path = t.name + "\\" + path;
        return path;
    }
}

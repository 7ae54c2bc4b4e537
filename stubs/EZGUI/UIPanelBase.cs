// Stand-in for EZ GUI's panel: a group of controls that its manager brings in (shows) or dismisses
// (hides); the index tells the panels of a manager apart.
using UnityEngine;

public class UIPanelBase : MonoBehaviour
{
    /// <summary>The panel's number among its manager's panels.</summary>
    public int index;

    public void BringIn()
    {
        gameObject.SetActive(true);
    }

    public void Dismiss()
    {
        gameObject.SetActive(false);
    }

    /// <summary>Joins the manager it stands under, if any.</summary>
    protected virtual void Start()
    {
        UIPanelManager manager = transform.parent != null ? transform.parent.GetComponent<UIPanelManager>() : null;
        if (manager != null) manager.AddPanel(this);
    }
}

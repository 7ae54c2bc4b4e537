// Stand-in for an item of NGUI's open popup list (NGUI makes a label for each, listening for
// clicks): a click on it chooses its text in the list and closes the list.
using UnityEngine;

public class UIPopupListItem : MonoBehaviour
{
    UIPopupList mList;
    string mItem;

    public void Init(UIPopupList list, string item)
    {
        mList = list;
        mItem = item;
    }

    void OnClick()
    {
        UIPopupList list = mList;
        list.Close();
        list.Set(mItem);
    }
}

/*
 * Pairs an item image view and name label. As a struct, each assignment copies both references.
 */
using UnityEngine;

struct ItemControl
{
    public UnityForms.ImageView ItemImage;
    public UnityForms.Label ItemName;
}

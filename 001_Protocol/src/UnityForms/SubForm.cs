/*
 * Base for a panel of named UI controls, stored by name and shown or hidden as a group. Show and
 * Hide walk every control, while ShowLayer and SetShowLayer filter by each control's Layer number;
 * the ShowLayer methods treat layer 0 as a base layer that they never hide. Each loop skips
 * Toolbar and null entries and sets Visible inside a try, so one failing control does not stop the
 * rest. It then adjusts a Label's own Renderer and passes the state on to a DropDownList. Position
 * changes go through DT_Base, which must be assigned before SetPos or SetPosZ is called.
 */
namespace UnityForms
{
    using System.Collections.Generic;
    using UnityEngine;

    public abstract class SubForm
    {
        /// <summary>
        /// Path text included in GetControl's warning; set through FilePath.
        /// </summary>
        private string m_filepath = string.Empty;
        public SUB_G_ID subGID;
        private G_ID parentGID;
        /// <summary>
        /// Name-to-control map that every visibility method iterates and GetControl searches; each
        /// name can appear once, as a Dictionary key.
        /// </summary>
        public Dictionary<string, IUIObject> EZControlDictionary = new Dictionary<string, IUIObject>();
        /// <summary>
        /// Texture moved by SetPos and SetPosZ; it is null until assigned, and those calls need it
        /// set.
        /// </summary>
        public DrawTexture DT_Base;
        /// <summary>
        /// Public field behind Visible; writing it directly changes the flag without calling Show
        /// or Hide, after which the setter's change check may skip a call.
        /// </summary>
        public bool visible = true;

        public SubForm()
        {
        }

        public string FilePath
        {
            get
            {
                return this.m_filepath;
            }
            set
            {
                this.m_filepath = value;
            }
        }

        /// <summary>
        /// Calls Show or Hide only when the value changes. Because the flag starts true, setting
        /// Visible = true on a new form does nothing even if its controls are hidden.
        /// </summary>
        public bool Visible
        {
            get
            {
                return this.visible;
            }
            set
            {
                if (this.visible != value)
                {
                    this.visible = value;
                    if (value)
                    {
                        this.Show();
                    }
                    else
                    {
                        this.Hide();
                    }
                }
            }
        }

        public virtual void Show()
        {
            // Toolbar controls are never touched by this loop, and null entries are passed over.
            using (Dictionary<string, IUIObject>.ValueCollection.Enumerator enumerator = this.EZControlDictionary.Values.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    IUIObject control = enumerator.Current;
                    if (control as Toolbar)
                    {
                        continue;
                    }
                    if (control != null)
                    {
                        bool show = true;
                        // If setting Visible throws, the exception is swallowed and this control's
                        // Label and DropDownList steps are skipped.
                        try
                        {
                            control.Visible = show;
                        }
                        catch
                        {
                            continue;
                        }
                        Label label = control as Label;
                        if ((null != label) && show)
                        {
                            // This path expects the Label's GameObject to carry a Renderer,
                            // whereas SetShowLayer checks for a missing one first.
                            label.gameObject.GetComponent<Renderer>().enabled = false;
                        }
                        DropDownList dropDownList = control as DropDownList;
                        if (null != dropDownList)
                        {
                            dropDownList.SetVisible(show);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows the controls on the given layer and hides every other control whose layer is not
        /// 0, leaving layer-0 controls as they are; passing 0 does nothing. With controls on layers
        /// 0, 1 and 2, ShowLayer(2) shows layer 2, hides layer 1 and leaves layer 0 alone.
        /// </summary>
        public void ShowLayer(int layer)
        {
            if (layer != 0)
            {
                using (Dictionary<string, IUIObject>.ValueCollection.Enumerator enumerator = this.EZControlDictionary.Values.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        IUIObject control = enumerator.Current;
                        if (control as Toolbar)
                        {
                            continue;
                        }
                        if (control != null)
                        {
                            if (control.Layer == layer)
                            {
                                try
                                {
                                    control.Visible = true;
                                }
                                catch
                                {
                                    continue;
                                }
                                Label label = control as Label;
                                if (null != label)
                                {
                                    label.gameObject.GetComponent<Renderer>().enabled = false;
                                }
                                DropDownList dropDownList = control as DropDownList;
                                if (null != dropDownList)
                                {
                                    dropDownList.SetVisible(true);
                                    // Only this single-layer overload also collapses the open list
                                    // of a dropdown it shows.
                                    dropDownList.SetHideList();
                                }
                                continue;
                            }
                            // Layer-0 controls fall through both branches and stay as they were.
                            if (control.Layer != 0)
                            {
                                control.Visible = false;
                                DropDownList dropDownList = control as DropDownList;
                                if (null != dropDownList)
                                {
                                    dropDownList.SetVisible(false);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works like ShowLayer(int) for two layers at once, but does nothing if either argument is
        /// 0 and does not collapse dropdown lists. On layers 0 to 3, ShowLayer(1, 3) shows 1 and 3,
        /// hides 2 and leaves 0 alone.
        /// </summary>
        public void ShowLayer(int layer1, int layer2)
        {
            if ((layer1 != 0) && (layer2 != 0))
            {
                using (Dictionary<string, IUIObject>.ValueCollection.Enumerator enumerator = this.EZControlDictionary.Values.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        IUIObject control = enumerator.Current;
                        if (control as Toolbar)
                        {
                            continue;
                        }
                        if (control != null)
                        {
                            if ((control.Layer == layer1) || (control.Layer == layer2))
                            {
                                try
                                {
                                    control.Visible = true;
                                }
                                catch
                                {
                                    continue;
                                }
                                Label label = control as Label;
                                if (null != label)
                                {
                                    label.gameObject.GetComponent<Renderer>().enabled = false;
                                }
                                DropDownList dropDownList = control as DropDownList;
                                if (null != dropDownList)
                                {
                                    dropDownList.SetVisible(true);
                                }
                                continue;
                            }
                            if (control.Layer != 0)
                            {
                                control.Visible = false;
                                DropDownList dropDownList = control as DropDownList;
                                if (null != dropDownList)
                                {
                                    dropDownList.SetVisible(false);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Touches only controls whose Layer equals si32Index and leaves all others alone, so
        /// repeated calls can combine layers. It has no guard for 0, so SetShowLayer(0, false)
        /// hides base-layer controls.
        /// </summary>
        public void SetShowLayer(int si32Index, bool bShow)
        {
            using (Dictionary<string, IUIObject>.ValueCollection.Enumerator enumerator = this.EZControlDictionary.Values.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    IUIObject control = enumerator.Current;
                    if (control == null)
                    {
                        continue;
                    }
                    if (control as Toolbar)
                    {
                        continue;
                    }
                    if (control.Layer == si32Index)
                    {
                        try
                        {
                            control.Visible = bShow;
                        }
                        catch
                        {
                            continue;
                        }
                        Label label = control as Label;
                        if (null != label)
                        {
                            // The Label's Renderer is disabled whether bShow is true or false, and
                            // only when the component is present.
                            Renderer component = label.gameObject.GetComponent<Renderer>();
                            if (component != null)
                            {
                                component.enabled = false;
                            }
                        }
                        DropDownList dropDownList = control as DropDownList;
                        if (null != dropDownList)
                        {
                            dropDownList.SetVisible(bShow);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors Show with show fixed to false, so the Label renderer branch never runs while
        /// hiding.
        /// </summary>
        public virtual void Hide()
        {
            using (Dictionary<string, IUIObject>.ValueCollection.Enumerator enumerator = this.EZControlDictionary.Values.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    IUIObject control = enumerator.Current;
                    if (control as Toolbar)
                    {
                        continue;
                    }
                    if (control != null)
                    {
                        bool show = false;
                        try
                        {
                            control.Visible = show;
                        }
                        catch
                        {
                            continue;
                        }
                        Label label = control as Label;
                        if ((null != label) && show)
                        {
                            label.gameObject.GetComponent<Renderer>().enabled = false;
                        }
                        DropDownList dropDownList = control as DropDownList;
                        if (null != dropDownList)
                        {
                            dropDownList.SetVisible(show);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A missing name logs a warning with the file path and returns null instead of throwing,
        /// so callers must check the result. A null name still throws from the Dictionary.
        /// </summary>
        public IUIObject GetControl(string name)
        {
            if (this.EZControlDictionary.ContainsKey(name))
            {
                return this.EZControlDictionary[name];
            }
            TsLog.LogWarning("No Search GetControl : (G_ID= " + this.parentGID + "), Controlname = " + name + "SubDlg=" + this.m_filepath, new object[0]);
            return null;
        }

        /// <summary>
        /// Only x and y are passed on; depth is set separately through SetPosZ.
        /// </summary>
        public void SetPos(Vector2 _pos)
        {
            this.DT_Base.SetLocation(_pos.x, _pos.y);
        }

        public void SetPosZ(float _z)
        {
            this.DT_Base.SetLocationZ(_z);
        }
    }
}

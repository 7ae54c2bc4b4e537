/*
 * Builds UI forms and keeps every form passed to AddInstance in one static list, which IsOpen,
 * ShowAll and RemoveAll read. CreateUIForm sets a form up and then registers it. The form leaves
 * the list on its first Close, which also destroys its panel object.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace UnityForms
{
	public abstract class FormInstance : EzForm
	{
		static List<FormInstance> formList = new List<FormInstance>();
		
		protected FormInstance() : base()
		{
		}


		/// <summary>
		/// Setup runs before registration, so IsOpen stays false until the form is built and its
		/// colliders are off.
		/// </summary>
		public FormInstance CreateUIForm()
		{
			this.InitializeComponent();
			this.SetComponent();
			this.InitData();
			
			DeleteCollider();

            AddInstance(this);

			return this;
		}

		static public void AddInstance( FormInstance form )
		{
            formList.Add(form);

            if (null != form.InteractivePanel)
            {
                form.InteractivePanel.depthChangeable = false;
            }
        }

        public static bool IsOpen(FormInstance form)
        {
            return formList.Contains(form);
        }

        public static void ShowAll(bool bShow)
		{
			foreach( var it in formList)
			{
                it.Visible = bShow;
                it.OnShow(bShow);
			}
		}

        protected virtual void OnShow(bool bShow)
        { }

        public static void RemoveAll()
		{
			// The count is taken first because each Close removes the entry at index 0 and so
			// shrinks the list. Clear then drops anything left.
			for( int i = formList.Count , j = 0 ;j < i ;j++)
			{
                formList[0].Close();
			}
			formList.Clear();
		}


		public void DeleteCollider()
		{
			List<Collider> colliderList = new List<Collider>();
			GameObject go = InteractivePanel.gameObject;
			if(null != go)
			{
				Collider easyTouch = go.GetComponent<Collider>();
				if (null != easyTouch)
					colliderList.Add(easyTouch);

				Collider[] childrenColliders = go.GetComponentsInChildren<Collider>();
				foreach( Collider c in childrenColliders )
				{
					colliderList.Add( c );
				}

				for( int i = 0; i < colliderList.Count; ++i )
				{
					Collider c = colliderList[i];
					c.enabled = false;
				}
			}
		}

		public override void Close()
		{
            // The membership check makes a second Close do nothing, so the panel object is
            // destroyed only once.
            if (formList.Contains(this))
		    {
                formList.Remove(this);
                base.Close();

			    CloseEnd();              
			    if( null != InteractivePanel && null != InteractivePanel.gameObject )
				    GameObject.Destroy(InteractivePanel.gameObject);
            }
		}
	}
}

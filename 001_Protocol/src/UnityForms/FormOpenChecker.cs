/*
 * Reports whether any registered form ID is shown, and remembers the previous result so it can
 * flag open and close transitions.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace UnityForms
{
	public class FormOpenChecker
	{
		private bool beforeOpenState = false;
		private bool stateChangeToClose = false;
		private bool stateChangeToOpen = false;

		List<G_ID> gidList = new List<G_ID>();

		public void AddGID( G_ID gid )
		{
			gidList.Add(gid);
		}

		public bool IsOpen()
		{
			return Update();
		}

		/// <summary>
		/// The edge flags last until the next Update or IsOpen call. For example, a
		/// closed-then-shown call sets stateChangeToOpen, and a second shown call clears it. An
		/// empty list returns false.
		/// </summary>
		public bool Update()
		{
			foreach( G_ID gid in gidList )
			{
				if( NrTSingleton<FormsManager>.Instance.IsShow(gid) == true )
				{
					if( beforeOpenState == false ) stateChangeToOpen = true;
					else stateChangeToOpen = false;
					beforeOpenState = true;

					return true;
				}
			}

			if( beforeOpenState == true ) stateChangeToClose = true;
			else stateChangeToClose = false;
			beforeOpenState = false;

			return false;
		}

		public bool IsStateChangeToClose()
		{
			return stateChangeToClose;
		}

		public bool IsStateChangeToOpen()
		{
			return stateChangeToOpen;
		}
	};
}

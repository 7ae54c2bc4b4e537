using System.Collections;
using System.Collections.Generic;

namespace Teldetec.Framework.CoTask
{
	/// <summary>
	/// Runs a routine to its end, one frame per MoveNext. When the routine yields another routine
	/// (an IEnumerator or a task), that one runs first, within the same frame, and the routine goes
	/// on once it is done; any other yielded value ends the frame.
	/// </summary>
	public class WaitTask : BaseCoTask
	{
		private Stack<IEnumerator> m_Routines = new Stack<IEnumerator>();

		public WaitTask(IEnumerator routine)
		{
			if (routine != null)
				m_Routines.Push(routine);
		}

		protected override bool Step()
		{
			while (m_Routines.Count > 0)
			{
				IEnumerator routine = m_Routines.Peek();
				if (!routine.MoveNext())
				{
					m_Routines.Pop();
					continue;
				}

				IEnumerator nested = routine.Current as IEnumerator;
				if (nested == null)
					return true;

				m_Routines.Push(nested);
			}
			return false;
		}
	}
}

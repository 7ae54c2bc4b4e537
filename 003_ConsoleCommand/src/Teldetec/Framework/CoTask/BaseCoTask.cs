using System.Collections;

namespace Teldetec.Framework.CoTask
{
	/// <summary>
	/// A task a stage runs over several frames. Each MoveNext is one frame of work; false means the
	/// task is done. A stage queues it like any IEnumerator, and a task may yield another task to
	/// wait until that one is done.
	/// </summary>
	public abstract class BaseCoTask : IEnumerator
	{
		private bool m_bDone = false;

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			if (m_bDone)
				return false;

			if (!Step())
				m_bDone = true;

			return !m_bDone;
		}

		/// <summary>One frame of work; returns false once nothing is left to do.</summary>
		protected abstract bool Step();

		public void Reset()
		{
			throw new System.NotSupportedException();
		}
	}
}

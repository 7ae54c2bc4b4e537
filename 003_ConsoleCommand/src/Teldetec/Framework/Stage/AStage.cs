using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Teldetec.Framework.CoTask;

namespace Teldetec.Framework.Stage
{
	/// <summary>
	/// One stage of the game (login, avatar select, territory...). StageSystem calls
	/// OnPrepareSceneChange before the stage it replaces exits, then OnEnter, in which the stage
	/// queues its loading tasks. The serial tasks run one after another, a frame at a time, in the
	/// order queued; the parallel ones run beside them. Once every serial task is done the stage's
	/// own per-frame work (OnUpdateAfterStagePrework) runs each frame.
	/// </summary>
	public abstract class AStage
	{
		private Queue<WaitTask> m_SerialTasks = new Queue<WaitTask>();
		private List<WaitTask> m_ParallelTasks = new List<WaitTask>();

		public abstract Scene.Type SceneType();

		public abstract void OnPrepareSceneChange();

		public abstract void OnEnter();

		public abstract void OnExit();

		protected abstract void OnUpdateAfterStagePrework();

		public void StartTaskSerial(IEnumerator task)
		{
			m_SerialTasks.Enqueue(new WaitTask(task));
		}

		public void StartTaskPararell(IEnumerator task)
		{
			m_ParallelTasks.Add(new WaitTask(task));
		}

		protected static void Destroy(Object obj)
		{
			Object.Destroy(obj);
		}

		protected static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Object.Instantiate(original, position, rotation);
		}

		internal int CoTaskCount
		{
			get { return m_SerialTasks.Count + m_ParallelTasks.Count; }
		}

		internal void Enter()
		{
			ClearTasks();
			OnEnter();
		}

		internal void Exit()
		{
			OnExit();
			ClearTasks();
		}

		/// <summary>
		/// One frame: the serial task at the head runs until it yields (a finished task hands the
		/// frame on to the next one), then each parallel task runs once.
		/// </summary>
		internal void UpdateStage()
		{
			while (m_SerialTasks.Count > 0)
			{
				if (m_SerialTasks.Peek().MoveNext())
					break;
				m_SerialTasks.Dequeue();
			}

			for (int i = 0; i < m_ParallelTasks.Count; )
			{
				if (m_ParallelTasks[i].MoveNext())
					++i;
				else
					m_ParallelTasks.RemoveAt(i);
			}

			if (m_SerialTasks.Count == 0)
				OnUpdateAfterStagePrework();
		}

		private void ClearTasks()
		{
			m_SerialTasks.Clear();
			m_ParallelTasks.Clear();
		}
	}
}

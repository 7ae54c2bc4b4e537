using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace Teldetec.Framework.Stage
{
	/// <summary>
	/// Keeps the stack of stages and runs the top one. A move, push, pop or reload is only reserved
	/// when asked for and takes effect at the start of the next Update; while one is reserved,
	/// further requests are refused, so the first request decides where the stage goes. A change
	/// calls the next stage's OnPrepareSceneChange, then the current stage's OnExit, then the next
	/// stage's OnEnter.
	/// </summary>
	public static class StageSystem
	{
		private enum EReserve
		{
			NONE,
			MOVE,
			PUSH,
			POP,
			RELOAD,
		}

		// The current stage is the last one; the ones below it are what a pop returns to.
		private static List<AStage> s_Stack = new List<AStage>();
		private static EReserve s_eReserve = EReserve.NONE;
		private static AStage s_ReservedStage = null;

		public static bool IsReservedMoveStage
		{
			get { return s_eReserve != EReserve.NONE; }
		}

		private static AStage CurrentStage
		{
			get { return (s_Stack.Count > 0) ? s_Stack[s_Stack.Count - 1] : null; }
		}

		/// <summary>Forgets every stage and enters the given one on the next Update.</summary>
		public static void SetStartStage(AStage stage)
		{
			s_Stack.Clear();
			s_eReserve = EReserve.NONE;
			s_ReservedStage = null;
			ReserveMoveStage(stage);
		}

		public static void ReserveMoveStage(AStage stage)
		{
			_Reserve(EReserve.MOVE, stage);
		}

		public static void ReservePushStage(AStage stage)
		{
			_Reserve(EReserve.PUSH, stage);
		}

		public static void ReservePopStage()
		{
			if (s_Stack.Count < 2)
			{
				TsLog.LogError("StageSystem.ReservePopStage: no stage under {0}", GetCurrentStageName());
				return;
			}
			_Reserve(EReserve.POP, s_Stack[s_Stack.Count - 2]);
		}

		public static void ReloadStage()
		{
			_Reserve(EReserve.RELOAD, CurrentStage);
		}

		/// <summary>Puts the stage under the current one, so that a pop returns to it.</summary>
		public static void InsertPush(AStage stage)
		{
			if (stage == null)
			{
				TsLog.LogError("StageSystem.InsertPush(null)");
				return;
			}
			s_Stack.Insert((s_Stack.Count > 0) ? s_Stack.Count - 1 : 0, stage);
		}

		/// <summary>Drops every stage under the current one.</summary>
		public static void ResetStack()
		{
			if (s_Stack.Count > 1)
				s_Stack.RemoveRange(0, s_Stack.Count - 1);
		}

		private static void _Reserve(EReserve eReserve, AStage stage)
		{
			if (stage == null)
			{
				TsLog.LogError("StageSystem.{0}: no stage", eReserve);
				return;
			}
			if (s_eReserve != EReserve.NONE)
			{
				TsLog.LogWarning("StageSystem.{0} {1} refused: {2} {3} is already reserved", eReserve, stage.GetType().Name, s_eReserve, s_ReservedStage.GetType().Name);
				return;
			}
			s_eReserve = eReserve;
			s_ReservedStage = stage;
		}

		public static void Update()
		{
			if (s_eReserve != EReserve.NONE)
				_ChangeStage();

			AStage current = CurrentStage;
			if (current != null)
				current.UpdateStage();
		}

		private static void _ChangeStage()
		{
			EReserve eReserve = s_eReserve;
			AStage next = s_ReservedStage;
			s_eReserve = EReserve.NONE;
			s_ReservedStage = null;

			AStage current = CurrentStage;

			if (eReserve == EReserve.POP)
			{
				if (s_Stack.Count < 2)
				{
					TsLog.LogError("StageSystem.ReservePopStage: no stage under {0}", GetCurrentStageName());
					return;
				}
				next = s_Stack[s_Stack.Count - 2];
			}

			next.OnPrepareSceneChange();
			if (current != null)
				current.Exit();

			switch (eReserve)
			{
				case EReserve.MOVE:
					if (s_Stack.Count > 0)
						s_Stack.RemoveAt(s_Stack.Count - 1);
					s_Stack.Add(next);
					break;
				case EReserve.PUSH:
					s_Stack.Add(next);
					break;
				case EReserve.POP:
					s_Stack.RemoveAt(s_Stack.Count - 1);
					break;
			}

			TsLog.Log("StageSystem {0}: {1} -> {2}", eReserve, (current != null) ? current.GetType().Name : "None", next.GetType().Name);
			next.Enter();
		}

		/// <summary>
		/// Calls the current stage's method of that name with the given arguments. Returns the
		/// method's result when it gives a bool, true for any other method, and false when there is
		/// no current stage or it has no such method.
		/// </summary>
		public static bool CurrentStageHandleMessage(string strMsg, params object[] args)
		{
			AStage current = CurrentStage;
			if (current == null)
				return false;

			if (args == null)
				args = new object[0];

			foreach (MethodInfo method in current.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (method.Name != strMsg || !_Fits(method.GetParameters(), args))
					continue;

				object result = method.Invoke(current, args);
				return (result is bool) ? (bool)result : true;
			}
			return false;
		}

		private static bool _Fits(ParameterInfo[] parameters, object[] args)
		{
			if (parameters.Length != args.Length)
				return false;

			for (int i = 0; i < parameters.Length; ++i)
			{
				System.Type type = parameters[i].ParameterType;
				if (args[i] == null)
				{
					if (type.IsValueType)
						return false;
				}
				else if (!type.IsInstanceOfType(args[i]) && !(type.IsPrimitive && args[i].GetType().IsPrimitive))
				{
					return false;
				}
			}
			return true;
		}

		public static string GetCurrentStageName()
		{
			AStage current = CurrentStage;
			return (current != null) ? current.GetType().Name : "None";
		}

		public static int GetCurrentStageCoTaskCount()
		{
			AStage current = CurrentStage;
			return (current != null) ? current.CoTaskCount : 0;
		}

		public static string ToStringStatus()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("Current: {0} (scene {1}, tasks {2})\n", GetCurrentStageName(), Scene.CurScene, GetCurrentStageCoTaskCount());
			sb.Append("Stack:");
			for (int i = s_Stack.Count - 1; i >= 0; --i)
				sb.Append(" ").Append(s_Stack[i].GetType().Name);
			sb.Append("\n");
			if (s_eReserve != EReserve.NONE)
				sb.AppendFormat("Reserved: {0} {1}\n", s_eReserve, s_ReservedStage.GetType().Name);
			return sb.ToString();
		}
	}
}

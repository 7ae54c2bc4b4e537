using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Every NrTSingleton instance made so far, in the order they were made. Clear (at re-login)
/// calls each one's own Clear(), so that they drop the last session's data; a singleton without
/// a Clear() keeps its state.
/// </summary>
public static class SingletonCollect
{
	private static List<object> s_Instances = new List<object>();

	internal static void Add(object instance)
	{
		s_Instances.Add(instance);
	}

	public static void Clear()
	{
		foreach (object instance in s_Instances.ToArray())
		{
			MethodInfo clear = instance.GetType().GetMethod("Clear", BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
			if (clear == null)
				continue;

			try
			{
				clear.Invoke(instance, null);
			}
			catch (TargetInvocationException e)
			{
				TsLog.LogError("SingletonCollect: {0}.Clear failed: {1}", instance.GetType().Name, e.InnerException);
			}
		}
	}
}

using System;
using System.Reflection;
using System.Runtime.CompilerServices;

/// <summary>
/// One instance per class, made on the first read of Instance. The classes it serves keep their
/// constructors private, so the instance is made through reflection. It is stored before its
/// constructor runs, so a constructor that reaches Instance again gets this object rather than
/// starting a second one. Each instance is noted in SingletonCollect.
/// </summary>
public abstract class NrTSingleton<T> where T : class
{
	private static T s_instance = null;

	public static T Instance
	{
		get
		{
			if (s_instance == null)
			{
				ConstructorInfo ctor = typeof(T).GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				T instance = (T)RuntimeHelpers.GetUninitializedObject(typeof(T));
				s_instance = instance;
				try
				{
					ctor.Invoke(instance, null);
					SingletonCollect.Add(instance);
				}
				catch (TargetInvocationException e)
				{
					s_instance = null;
					System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
			return s_instance;
		}
	}
}

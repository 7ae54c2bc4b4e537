/*
 * All three entry points share _Invoke, which takes the first static method of FacadeHandler whose
 * name matches and whose parameters _Fits the arguments, and invokes it. Handle turns the result
 * into a bool. HandleGet writes into obj only when a method was found. HandleReturn casts the
 * result or gives default(T).
 */
using System.Reflection;
using Teldetec.Framework.Message;

namespace GameMessage.Private
{
	/// <summary>
	/// Runs a message as the FacadeHandler function of the same name whose parameters fit the
	/// arguments. A message with no such function is logged and reported as not handled.
	/// </summary>
	public class DefaultHandler : IMsgHandler
	{
		public bool Handle(string functionName, params object[] msg)
		{
			bool found;
			object result = _Invoke(functionName, msg, out found);
			if (!found)
				return false;
			// A void method, or one that returns anything other than a bool, counts as handled, so
			// the result here is true.
			return (result is bool) ? (bool)result : true;
		}

		public void HandleGet<T>(string functionName, ref T obj, params object[] msg) where T : class
		{
			bool found;
			object result = _Invoke(functionName, msg, out found);
			if (found)
				obj = result as T;
		}

		public T HandleReturn<T>(string functionName, params object[] msg)
		{
			bool found;
			object result = _Invoke(functionName, msg, out found);
			// No conversion is tried, so a method that returns int, read as long, gives default.
			return (result is T) ? (T)result : default(T);
		}

		private static object _Invoke(string functionName, object[] msg, out bool found)
		{
			// Handle(name, null) passes a null array, which is treated as zero arguments.
			if (msg == null)
				msg = new object[0];

			foreach (MethodInfo method in typeof(FacadeHandler).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (method.Name != functionName || !_Fits(method.GetParameters(), msg))
					continue;

				found = true;
				return method.Invoke(null, msg);
			}

			TsLog.LogWarning("MsgHandler: no handler for {0} with {1} argument(s)", functionName, msg.Length);
			found = false;
			return null;
		}

		private static bool _Fits(ParameterInfo[] parameters, object[] args)
		{
			if (parameters.Length != args.Length)
				return false;

			for (int i = 0; i < parameters.Length; ++i)
			{
				System.Type type = parameters[i].ParameterType;
				// A null argument fits only a parameter that is not a value type.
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
	}
}

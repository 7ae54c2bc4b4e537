using Teldetec.Framework.Message;

namespace GameMessage
{
	/// <summary>
	/// Hands a message, named after the function that handles it, to the handler set by
	/// GameMessage.Private.FacadeHandler (its static constructor sets it; it is run before the
	/// first message, looked up by name so that this class builds before the handler does).
	/// </summary>
	public static class MsgHandler
	{
		private static IMsgHandler s_handler = null;

		static MsgHandler()
		{
			System.Type facade = typeof(MsgHandler).Assembly.GetType("GameMessage.Private.FacadeHandler");
			if (facade != null)
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(facade.TypeHandle);
		}

		public static void SetMsgHandler(IMsgHandler handler)
		{
			s_handler = handler;
		}

		public static bool Handle(string functionName, params object[] msg)
		{
			if (s_handler == null)
			{
				TsLog.LogError("MsgHandler.Handle({0}): no handler", functionName);
				return false;
			}
			return s_handler.Handle(functionName, msg);
		}

		public static T HandleReturn<T>(string functionName, params object[] msg)
		{
			if (s_handler == null)
			{
				TsLog.LogError("MsgHandler.HandleReturn({0}): no handler", functionName);
				return default(T);
			}
			return s_handler.HandleReturn<T>(functionName, msg);
		}
	}
}

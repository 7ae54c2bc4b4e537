using System;
using System.Collections.Generic;
using System.Reflection;
using PROTOCOL.GAME.ID;

namespace PROTOCOL
{
    internal partial class NrReceiveGame
    {
        public delegate void ReceiveFunction(NkDeserializePacket kDeserializePacket);

        private static Dictionary<int, ReceiveFunction> s_ReceiveFunctions = new Dictionary<int, ReceiveFunction>();

        /// <summary>
        /// Registers each receive function under the packet id of its name: the static functions
        /// of this class that take an NkDeserializePacket, and the Recv_ functions of
        /// NrReceiveLogin for the login server.
        /// </summary>
        public static void RegisterReceivePacketFunction()
        {
            s_ReceiveFunctions.Clear();
            foreach (MethodInfo method in typeof(NrReceiveGame).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                ParameterInfo[] parameters = method.GetParameters();
                if (method.ReturnType != typeof(void) || parameters.Length != 1 || parameters[0].ParameterType != typeof(NkDeserializePacket))
                    continue;

                ePACKET_ID id;
                if (!Enum.TryParse(method.Name, false, out id))
                {
                    TsLog.LogWarning("[Net] {0} names no packet id", method.Name);
                    continue;
                }
                RegisterReceivePacketFunction(id, (ReceiveFunction)Delegate.CreateDelegate(typeof(ReceiveFunction), method));
            }

            Type login = typeof(NrReceiveGame).Assembly.GetType("NrReceiveLogin");
            if (login == null)
                return;
            foreach (MethodInfo method in login.GetMethods(BindingFlags.Static | BindingFlags.Public))
            {
                ePACKET_ID id;
                if (!method.Name.StartsWith("Recv_") || !Enum.TryParse(method.Name.Substring(5), false, out id))
                    continue;
                BaseNet_Login.GetInstance().RegisterReceiveFunction((int)id,
                    (BaseNet_Login.ReceiveFunction)Delegate.CreateDelegate(typeof(BaseNet_Login.ReceiveFunction), method));
            }
        }

        public static void RegisterReceivePacketFunction(ePACKET_ID id, ReceiveFunction function)
        {
            s_ReceiveFunctions[(int)id] = function;
        }

        /// <summary>
        /// Hands a received game packet to its receive function; false when none is registered.
        /// The table is built here if nothing has registered it yet.
        /// </summary>
        public static bool Dispatch(int iPacketID, NkDeserializePacket kDeserializePacket)
        {
            if (s_ReceiveFunctions.Count == 0)
                RegisterReceivePacketFunction();

            ReceiveFunction function;
            if (!s_ReceiveFunctions.TryGetValue(iPacketID, out function))
            {
                TsLog.LogWarning("[Net] packet {0} has no receive function", (ePACKET_ID)iPacketID);
                return false;
            }
            NrTSingleton<NrPacketInspector>.Instance.OnReceive((ePACKET_ID)iPacketID);
            function(kDeserializePacket);
            return true;
        }
    }
}

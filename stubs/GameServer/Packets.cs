// Stand-in for the game's servers: the client's packet ids and classes found by their name
// (GS_AUTH_SESSION_REQ is the class PROTOCOL.GAME.GS_AUTH_SESSION_REQ), for the requests and
// answers whose id or class the client build may not hold yet.
using System;
using System.Collections.Generic;
using System.Linq;
using PROTOCOL;
using PROTOCOL.GAME.ID;

namespace GameServer
{
    /// <summary>A request that cannot be answered: the reason is logged and the client stays connected.</summary>
    public sealed class UnansweredException : Exception
    {
        public UnansweredException(string reason) : base(reason) { }

        public static UnansweredException Missing(string what) => new UnansweredException($"the client build holds no {what} yet");
    }

    public static class Packets
    {
        static readonly string[] Namespaces = { "PROTOCOL.GAME", "PROTOCOL", "PROTOCOL.WORLD" };
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        public static ePACKET_ID Id(string name) =>
            Enum.TryParse(name, false, out ePACKET_ID id) ? id : throw UnansweredException.Missing("packet id " + name);

        public static Type Find(string name)
        {
            lock (s_Types)
            {
                if (!s_Types.TryGetValue(name, out Type type))
                {
                    Type[] all = typeof(SendPacket).Assembly.GetTypes();
                    type = Namespaces.Select(ns => all.FirstOrDefault(t => t.Namespace == ns && t.Name == name)).FirstOrDefault(t => t != null);
                    s_Types[name] = type;
                }
                return type ?? throw UnansweredException.Missing("class " + name);
            }
        }

        public static dynamic New(string name) => Activator.CreateInstance(Find(name));

        public static dynamic Read(ePACKET_ID id, NkDeserializePacket packet)
        {
            Type type = Find(id.ToString());
            return Body(typeof(NkDeserializePacket).GetMethod(nameof(NkDeserializePacket.GetPacket)).MakeGenericMethod(type).Invoke(packet, null), type);
        }

        /// <summary>The request read; one whose body is too short for its class (read as null) is not answered.</summary>
        public static T Body<T>(T request, Type type) => request != null ? request : throw new UnansweredException("its body is too short for " + type.Name);
    }
}

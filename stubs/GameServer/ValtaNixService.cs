// Stand-in for the game's servers: the base of the three ValtaNix-protocol servers (auth
// manager, auth, billing). Each request is read into the connector's own request struct and
// answered by its handler; a request without one is logged.
using System;
using System.Collections.Generic;
using System.Net.Sockets;

namespace GameServer
{
    public abstract class ValtaNixService<TCommand> : Service where TCommand : struct, Enum
    {
        readonly Type m_HeaderType;
        readonly Dictionary<ushort, Action<ValtaNixLink, byte[]>> m_Handlers = new Dictionary<ushort, Action<ValtaNixLink, byte[]>>();
        readonly HashSet<ushort> m_Notices = new HashSet<ushort>();

        protected ValtaNixService(StandIn server, string name, Type headerType) : base(server, name)
        {
            m_HeaderType = headerType;
        }

        protected void On<TRequest>(TCommand command, Action<ValtaNixLink, TRequest> handler) =>
            m_Handlers[Convert.ToUInt16(command)] = (link, body) => handler(link, ValtaNixLink.Read<TRequest>(body));

        /// <summary>A notice that gets no answer (heartbeats, the end of a session).</summary>
        protected void OnNotice(TCommand command)
        {
            m_Handlers[Convert.ToUInt16(command)] = (link, body) => { };
            m_Notices.Add(Convert.ToUInt16(command));
        }

        protected static void Send(ValtaNixLink link, TCommand command, object packet) => link.Send(Convert.ToUInt16(command), packet);

        protected override void Serve(Socket client)
        {
            using ValtaNixLink link = new ValtaNixLink(client, m_HeaderType);
            while (link.Receive(out ushort command, out byte[] body))
            {
                string name = Enum.GetName(typeof(TCommand), command) ?? command.ToString();
                if (!m_Handlers.TryGetValue(command, out Action<ValtaNixLink, byte[]> handler))
                {
                    Log("{0} ({1}) has no handler here: logged, not answered", name, command);
                    continue;
                }
                if (!m_Notices.Contains(command))
                    Log("{0} from {1}", name, link.Peer);
                try
                {
                    lock (State)
                        handler(link, body);
                }
                catch (System.IO.EndOfStreamException)
                {
                    Log("{0}: its body is too short: not answered", name);
                }
            }
        }
    }
}

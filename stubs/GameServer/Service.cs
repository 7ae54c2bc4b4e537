// Stand-in for the game's servers: one listener on 127.0.0.1, a thread for each client it
// accepts. The services share the state and answer under its lock, one request at a time.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
    public abstract class Service
    {
        protected readonly StandIn m_Server;
        TcpListener m_Listener;
        readonly List<Socket> m_Clients = new List<Socket>();

        protected Service(StandIn server, string name)
        {
            m_Server = server;
            Name = name;
        }

        public string Name { get; }

        public int Port => ((IPEndPoint)m_Listener.LocalEndpoint).Port;

        protected State State => m_Server.State;

        /// <summary>Listens on 127.0.0.1 at the port (0: one the system picks).</summary>
        public void Start(int port)
        {
            m_Listener = new TcpListener(IPAddress.Loopback, port);
            m_Listener.Start();
            new Thread(AcceptLoop) { IsBackground = true, Name = Name }.Start();
            Log("listening on 127.0.0.1:{0}", Port);
        }

        public void Stop()
        {
            m_Listener?.Stop();
            lock (m_Clients)
            {
                foreach (Socket client in m_Clients)
                    client.Close();
                m_Clients.Clear();
            }
        }

        void AcceptLoop()
        {
            while (true)
            {
                Socket client;
                try { client = m_Listener.AcceptSocket(); }
                catch (SocketException) { return; }
                catch (ObjectDisposedException) { return; }
                lock (m_Clients)
                    m_Clients.Add(client);
                new Thread(() => ServeClient(client)) { IsBackground = true, Name = Name + " client" }.Start();
            }
        }

        void ServeClient(Socket client)
        {
            string peer = string.Empty;
            try
            {
                peer = client.RemoteEndPoint?.ToString();
                Serve(client);
            }
            catch (Exception e) when (e is System.IO.IOException || e is SocketException || e is ObjectDisposedException) { }
            catch (Exception e) { Log("client {0} dropped: {1}", peer, e); }
            finally
            {
                lock (m_Clients)
                    m_Clients.Remove(client);
                client.Close();
            }
        }

        /// <summary>Reads the client's requests and answers them until it goes.</summary>
        protected abstract void Serve(Socket client);

        public void Log(string format, params object[] args) => m_Server.Log(Name, string.Format(format, args));
    }
}

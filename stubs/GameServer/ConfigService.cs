// Stand-in for the game's config host (the cdn_url of the client's build settings, which
// TKConfig fetches): answers a plain HTTP GET of that path with the config, encrypted as
// TKConfig reads it (its own Encrypt, with its own key), and one of a replay under the CDN
// address the config names with the replay's text.
using System;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Text;

namespace GameServer
{
    public sealed class ConfigService : Service
    {
        readonly string m_Path;

        public ConfigService(StandIn server, string path) : base(server, "config")
        {
            m_Path = path;
        }

        protected override void Serve(Socket client)
        {
            using NetworkStream stream = new NetworkStream(client, false);
            using StreamReader reader = new StreamReader(stream, Encoding.ASCII);
            string request = reader.ReadLine();
            while (!string.IsNullOrEmpty(reader.ReadLine()))
            {
            }
            string[] parts = request?.Split(' ') ?? new string[0];
            string path = parts.Length > 1 ? parts[1] : string.Empty;

            string status = "200 OK";
            string body = null;
            if (parts.Length > 0 && parts[0] == "GET" && path.Split('?')[0] == m_Path)
            {
                lock (State)
                    body = Encrypted(m_Server.ServedConfig());
            }
            else if (parts.Length > 0 && parts[0] == "GET" && path.StartsWith(m_Server.Config.CdnPath + "/replay/", StringComparison.Ordinal))
            {
                // A file under the CDN address the config names: the replay of a fight resolved.
                lock (State)
                    State.Replays.TryGetValue(path.Substring(m_Server.Config.CdnPath.Length + 1), out body);
            }
            if (body == null)
            {
                status = "404 Not Found";
                body = string.Empty;
            }
            Log("{0} {1}: {2}", parts.Length > 0 ? parts[0] : "?", path, status);

            byte[] content = Encoding.UTF8.GetBytes(body);
            byte[] head = Encoding.ASCII.GetBytes($"HTTP/1.1 {status}\r\nContent-Type: text/plain\r\nContent-Length: {content.Length}\r\nConnection: close\r\n\r\n");
            stream.Write(head, 0, head.Length);
            stream.Write(content, 0, content.Length);
        }

        static string Encrypted(string text)
        {
            string key = (string)typeof(TKConfig).GetField("ENCRYPT_KEY", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            return TKConfig.I.Encrypt(text, key);
        }
    }
}

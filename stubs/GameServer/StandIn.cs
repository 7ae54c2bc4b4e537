// Stand-in for the game's servers: starts them all on 127.0.0.1 at the ports the client's
// settings name (the world server of the data folder's Resources/NrConfigFile.txt, the config
// address of Resources/Fenbetix/buildsetting.txt, the auth manager, auth, billing and world
// servers of the config it serves), or at free ports (AnyPorts, for a test), and stops them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GameServer
{
    public sealed class StandInOptions
    {
        /// <summary>The client's data folder (Assets), whose settings name the addresses.</summary>
        public string DataFolder;
        /// <summary>The config served (clientconfig.txt beside the stand-in by default).</summary>
        public string ConfigFile;
        /// <summary>Where the state is kept between runs; null keeps it in memory only.</summary>
        public string StateFile;
        /// <summary>Listen at free ports instead of the ones the settings name.</summary>
        public bool AnyPorts;
        public Action<string> Log = Console.WriteLine;
    }

    public sealed class StandIn : IDisposable
    {
        public const string Host = "127.0.0.1";

        readonly StandInOptions m_Options;
        readonly List<Service> m_Services = new List<Service>();
        string m_ServiceCode;

        public State State { get; }
        public ClientConfig Config { get; }
        /// <summary>The client's data folder, whose tables the answers read.</summary>
        public string DataFolder => m_Options.DataFolder;
        public ConfigService ConfigHost { get; private set; }
        public AuthManagerService AuthManager { get; private set; }
        public AuthService Auth { get; private set; }
        public BillingService Billing { get; private set; }
        public List<WorldService> Worlds { get; } = new List<WorldService>();

        StandIn(StandInOptions options)
        {
            m_Options = options;
            Config = ClientConfig.Load(options.ConfigFile ?? Path.Combine(AppContext.BaseDirectory, "clientconfig.txt"));
            State = State.Load(options.StateFile);
        }

        public static StandIn Start(StandInOptions options)
        {
            StandIn server = new StandIn(options);
            try
            {
                server.StartServices();
            }
            catch
            {
                server.Dispose();
                throw;
            }
            return server;
        }

        void StartServices()
        {
            Dictionary<string, string> settings = ReadSettings(Path.Combine(m_Options.DataFolder ?? string.Empty, "Resources", "NrConfigFile.txt"));
            Dictionary<string, string> build = ReadSettings(Path.Combine(m_Options.DataFolder ?? string.Empty, "Resources", "Fenbetix", "buildsetting.txt"));
            build.TryGetValue("service", out m_ServiceCode);

            AuthManager = Run(new AuthManagerService(this), Config.AuthManagerPort);
            Auth = Run(new AuthService(this), Config.AuthPort);
            Billing = Run(new BillingService(this), Config.BillingPort);
            foreach (ClientConfig.World world in Config.Worlds)
                Worlds.Add(Run(new WorldService(this, world.Id), world.Port));

            // The world server the login stage reads from the client's settings (WS_ServerIP/WS_ServerPort).
            if (!m_Options.AnyPorts && settings.TryGetValue("WS_ServerPort", out string wsPort) && Worlds.All(w => w.Port != int.Parse(wsPort)))
                Worlds.Add(Run(new WorldService(this, Config.FirstWorldID), int.Parse(wsPort)));
            if (settings.TryGetValue("WS_ServerIP", out string wsIP) && wsIP != Host && wsIP != "localhost")
                Log("setup", $"the client's WS_ServerIP is {wsIP}, not {Host}: it will not reach this stand-in");

            if (build.TryGetValue("cdn_url", out string url) && Uri.TryCreate(url, UriKind.Absolute, out Uri uri))
            {
                if (!uri.IsLoopback)
                    Log("setup", $"the client's cdn_url is {url}, not on {Host}: it will not reach this stand-in");
                ConfigHost = Run(new ConfigService(this, uri.AbsolutePath), uri.Port);
            }
            else
                Log("setup", "the client's build settings name no cdn_url: the config is not served");
        }

        T Run<T>(T service, int port) where T : Service
        {
            service.Start(m_Options.AnyPorts ? 0 : port);
            m_Services.Add(service);
            return service;
        }

        /// <summary>The key=value lines of a settings file ("//" starts a comment); none when it is missing.</summary>
        static Dictionary<string, string> ReadSettings(string file)
        {
            Dictionary<string, string> settings = new Dictionary<string, string>();
            if (!File.Exists(file))
                return settings;
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                int split = line.IndexOf('=');
                if (line.StartsWith("//") || split <= 0)
                    continue;
                settings[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim();
            }
            return settings;
        }

        /// <summary>The config as the client gets it: the servers at the ports this stand-in listens on.</summary>
        public string ServedConfig() =>
            Config.Serve(m_ServiceCode, AuthManager.Port, Auth.Port, Billing.Port, Worlds.Take(Config.Worlds.Count).Select(w => w.Port).ToList(), ConfigHost.Port);

        public void Log(string service, string message) => m_Options.Log?.Invoke($"[GameServer] {service}: {message}");

        public void Dispose()
        {
            foreach (Service service in m_Services)
                service.Stop();
            m_Services.Clear();
        }
    }
}

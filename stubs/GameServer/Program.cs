// GameServer: a plain stand-in for the game's own servers, so that the client's code can run.
// It is not the game's server and rebuilds none of its rules: it listens on 127.0.0.1 only, at the
// addresses the client's settings name, reads and writes each packet with the client's own packet
// classes and serializer, keeps what it is given (the accounts, their avatars) and answers each
// request from the request and that state. It is signed in to no outside service and nothing is
// ever paid. A request it has no answer for is logged.
//   dotnet run --project stubs/GameServer -- [--data FOLDER] [--config FILE] [--state FILE]
// --data: the client's data folder (Assets/ by default), whose settings name the addresses;
// --config: the config it serves (clientconfig.txt beside it); --state: a file to keep the
// accounts and avatars in between runs (in memory only without it). It runs until stopped.
//   config host  the cdn_url of Resources/Fenbetix/buildsetting.txt   ConfigService
//   auth manager auth_manager of the config (ValtaNix.AuthManager)     AuthManagerService
//   auth server  auth_server of the config, named by the auth manager  AuthService
//   billing      billing_server of the config (ValtaNix.BillingServer) BillingService
//   world/game   world_server_N of the config and WS_ServerPort of
//                Resources/NrConfigFile.txt (PROTOCOL.BaseNet_Game)    WorldService
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
    static class Program
    {
        static int Main(string[] args)
        {
            StandInOptions options = new StandInOptions();
            for (int i = 0; i < args.Length; i += 2)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                if (value == null) return Usage();
                else if (args[i] == "--data") options.DataFolder = value;
                else if (args[i] == "--config") options.ConfigFile = value;
                else if (args[i] == "--state") options.StateFile = value;
                else return Usage();
            }
            options.DataFolder ??= FindDataFolder();
            if (options.DataFolder == null)
            {
                Console.Error.WriteLine("GameServer: no data folder (Assets/Resources/NrConfigFile.txt) here or above; give --data");
                return 1;
            }

            using ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => stop.Set();
            using (StandIn.Start(options))
                stop.WaitOne();
            return 0;
        }

        static int Usage()
        {
            Console.Error.WriteLine("usage: GameServer [--data FOLDER] [--config FILE] [--state FILE]");
            return 2;
        }

        static string FindDataFolder()
        {
            for (DirectoryInfo dir = new DirectoryInfo(Directory.GetCurrentDirectory()); dir != null; dir = dir.Parent)
            {
                string assets = Path.Combine(dir.FullName, "Assets");
                if (File.Exists(Path.Combine(assets, "Resources", "NrConfigFile.txt")))
                    return assets;
            }
            return null;
        }
    }
}

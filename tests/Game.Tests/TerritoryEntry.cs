using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using GameServer;
using Teldetec.Framework.Stage;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>
    /// Enters the territory in this process the way a player does: the server stand-in at free
    /// ports, a fresh data folder (the shipped one seen through links) whose settings point at
    /// them, the first scene, then the README's input through PlayerInput (the guest login, the
    /// terms, an avatar made and entered, the daily reward shown on entering taken and closed),
    /// frames run until StgTerritory has ended its loading.
    /// The game starts once a process, so the entry is one fixture of the collection "Territory",
    /// which runs before the others: a test class that starts from the territory is
    /// <c>[Collection("Territory")]</c> and takes the entry in its constructor, plays its own
    /// input with Click/PlayerInput and runs frames with RunUntil/RunFor (the tests of the
    /// collection go on from where the one before left the game). What the stand-in logged is in
    /// Log, what the game logged in ClientLog (an exception with its stack).
    /// </summary>
    public sealed class TerritoryEntry : IDisposable
    {
        public StandIn Server { get; private set; }
        public string DataFolder { get; private set; }
        public List<string> Log { get; } = new List<string>();
        public List<string> ClientLog { get; } = new List<string>();

        public TerritoryEntry()
        {
            try
            {
                Start();
                Play("Hero1");
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        void Start()
        {
            string assets = FirstScene.FindDataFolder();
            DataFolder = Path.Combine(Path.GetTempPath(), "territory-" + Guid.NewGuid().ToString("N"));
            LinkAll(assets, DataFolder, "Resources", "Persistent", "Cache");
            LinkAll(Path.Combine(assets, "Resources"), Path.Combine(DataFolder, "Resources"), "Fenbetix", "NrConfigFile.txt");
            LinkAll(Path.Combine(assets, "Resources", "Fenbetix"), Path.Combine(DataFolder, "Resources", "Fenbetix"), "buildsetting.txt");
            string config = Path.Combine(DataFolder, "Resources", "NrConfigFile.txt");
            string build = Path.Combine(DataFolder, "Resources", "Fenbetix", "buildsetting.txt");
            File.Copy(Path.Combine(assets, "Resources", "NrConfigFile.txt"), config);
            File.Copy(Path.Combine(assets, "Resources", "Fenbetix", "buildsetting.txt"), build);

            Server = StandIn.Start(new StandInOptions { DataFolder = DataFolder, AnyPorts = true, Log = line => { lock (Log) Log.Add(line); } });
            SetPort(config, "WS_ServerPort=", Server.Worlds[0].Port);
            File.WriteAllLines(build, File.ReadAllLines(build).Select(line => line.StartsWith("cdn_url=")
                ? "cdn_url=http://127.0.0.1:" + Server.ConfigHost.Port + new Uri(line.Substring(8)).AbsolutePath : line));

            ForgetConnectors();
            PlayerLoopHost.Reset();
            // The startup behaviour sets the game up once a process; a start after another test's
            // sets it up again.
            NmMainFrameWork.Is1stRunPassed = false;
            Application.logMessageReceived += OnClientLog;
            if (FirstScene.Load(DataFolder) == null)
                throw new InvalidOperationException("the first scene has no startup script");
            // A first start: the fresh folder keeps no language yet, so the game asks for one.
            NrTSingleton<Language>.Instance.LoadLanguage();
        }

        /// <summary>
        /// The README's input, each line when the window it is for has come (the waits of its
        /// example: the windows' animations and the stand-in's answers take their time).
        /// </summary>
        void Play(string avatarName)
        {
            Stage("StgLoginMobile", 60);
            RunFor(2f);
            Click("BT_Login_Guest");
            RunFor(3f);
            Click("BT_OK");
            // The first start's language (the one the device gives, kept), then the login's server.
            Click("BT_OK");
            RunFor(1f);
            Click("BT_Server");
            RunFor(3f);
            // The terms: each of the three boxes ticked, then OK.
            Click("CheckBox_ProviCheckBox1");
            Click("CheckBox_CheckBox_ProviCheckBox2");
            Click("CheckBox_CheckBox_ProviCheckBox3");
            Click("BTN_OK");
            Stage("StgSelectAvatarMobile", 60);
            RunFor(2f);
            Click("Button_Button0");
            RunFor(4f);
            Click("name_Textfield");
            RunFor(2f);
            PlayerInput.Type(avatarName);
            RunFor(2f);
            // The make step goes on only when the answer to an earlier name check has come two
            // frames after the press: it is pressed again until the avatar is made.
            for (int tries = 0; !Logged("made avatar"); tries++)
            {
                if (tries == 5)
                    throw new TimeoutException("the stand-in made no avatar" + Tail());
                Click("Button_Button0");
                RunFor(2f);
            }
            RunFor(2f);
            Click("Button_Button1");
            Stage("StgTerritory", 60);
            RunFor(3f);
            // The daily reward shown on entering: today's taken, then the window closed.
            Click("Button_OK");
            RunFor(1f);
            Click("BT_Close");
            RunFor(1f);
        }

        /// <summary>Runs frames until the stage is the current one.</summary>
        public void Stage(string name, int seconds)
        {
            RunUntil(() => StageSystem.GetCurrentStageName() == name, seconds, "no stage " + name + " (stage " + StageSystem.GetCurrentStageName() + ")");
        }

        /// <summary>Runs frames until the control is shown in an open window, then clicks it.</summary>
        public void Click(string name, int seconds = 30)
        {
            RunUntil(() => PlayerInput.Click(name), seconds, "no control " + name + " in an open window");
            RunFor(0.2f);
        }

        public bool Logged(string text)
        {
            lock (Log) return Log.Any(line => line.Contains(text));
        }

        /// <summary>Runs frames in real time until done, or fails after the seconds.</summary>
        public void RunUntil(Func<bool> done, int seconds, string failure)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!done())
            {
                if (clock.Elapsed.TotalSeconds > seconds)
                    throw new TimeoutException(failure + Tail());
                Frame();
            }
        }

        public void RunFor(float seconds)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (clock.Elapsed.TotalSeconds < seconds)
                Frame();
        }

        /// <summary>The last lines each side logged, for a failure's message.</summary>
        public string Tail(int lines = 40)
        {
            lock (ClientLog) lock (Log)
                return "\n--- game:\n" + string.Join("\n", ClientLog.Skip(Math.Max(0, ClientLog.Count - lines)))
                    + "\n--- stand-in:\n" + string.Join("\n", Log.Skip(Math.Max(0, Log.Count - lines)));
        }

        /// <summary>One frame at the rate the game asks for (60 a second if none), as the player runs them.</summary>
        static void Frame()
        {
            Stopwatch clock = Stopwatch.StartNew();
            PlayerLoopHost.RunFrame();
            int rate = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
            int rest = (int)(1000.0 / rate - clock.Elapsed.TotalMilliseconds);
            if (rest > 0) Thread.Sleep(rest);
        }

        void OnClientLog(string condition, string stackTrace, LogType type)
        {
            lock (ClientLog) ClientLog.Add(type == LogType.Exception ? "Exception: " + condition + "\n" + stackTrace : condition);
        }

        public void Dispose()
        {
            Application.logMessageReceived -= OnClientLog;
            ForgetConnectors();
            PlayerLoopHost.Reset();
            NmMainFrameWork.Is1stRunPassed = false;
            // The territory's effects (its cells' idle and work effects) stay with the effect
            // manager, which is one a process: the next test finds it empty.
            BaseEffectManager.GetInstance().Clear();
            Server?.Dispose();
            Server = null;
            if (DataFolder != null && Directory.Exists(DataFolder))
                Directory.Delete(DataFolder, true);
        }

        static void LinkAll(string from, string to, params string[] except)
        {
            Directory.CreateDirectory(to);
            foreach (string entry in Directory.GetFileSystemEntries(from))
            {
                string name = Path.GetFileName(entry);
                if (except.Contains(name)) continue;
                string link = Path.Combine(to, name);
                if (Directory.Exists(entry)) Directory.CreateSymbolicLink(link, entry);
                else File.CreateSymbolicLink(link, entry);
            }
        }

        static void SetPort(string file, string key, int port)
        {
            File.WriteAllLines(file, File.ReadAllLines(file).Select(line => line.StartsWith(key) ? key + port : line));
        }

        /// <summary>
        /// The server connectors keep their one instance, and the address it was made with, for the
        /// whole process: an entry starts from none and leaves none behind.
        /// </summary>
        static void ForgetConnectors()
        {
            ValtaNix.AuthManager.Connector.Stop();
            typeof(ValtaNix.AuthManager.Connector).GetField("_connector", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
    }
}

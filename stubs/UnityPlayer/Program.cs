// The player example: runs the game as Unity's player does, and no more.
//   dotnet run --project stubs/UnityPlayer -- [--frames N] [--data FOLDER] [--device ID]
// It loads the first scene (FirstScene), points the engine at the data folder (Assets/ by default)
// and runs frames at the rate the game asks for until the game quits or N frames have run, then ends
// (--device: the device's identifier, for a second player on the same machine). Lines on
// standard input are the player's input (PlayerInput): text typed into the focused field followed
// by Return, or "click NAME".
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using Teldetec.Framework.Stage;
using UnityEngine;

static class Program
{
    static int Main(string[] args)
    {
        int frames = -1;
        string data = null;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--frames") frames = int.Parse(args[i + 1]);
            else if (args[i] == "--data") data = args[i + 1];
            else if (args[i] == "--device") SystemInfo.deviceUniqueIdentifier = args[i + 1];
            else { Console.Error.WriteLine("usage: UnityPlayer [--frames N] [--data FOLDER] [--device ID]"); return 2; }
        }

        if (FirstScene.Load(data ?? FirstScene.FindDataFolder()) == null) return 1;

        var lines = new ConcurrentQueue<string>();
        new Thread(() => { string line; while ((line = Console.In.ReadLine()) != null) lines.Enqueue(line); }) { IsBackground = true }.Start();

        int run = 0;
        var frameClock = new Stopwatch();
        while (!PlayerLoopHost.HasQuit && (frames < 0 || run < frames))
        {
            frameClock.Restart();
            if (lines.TryDequeue(out string input)) PlayerInput.Apply(input);
            PlayerLoopHost.RunFrame();
            run++;

            int rate = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
            int rest = (int)(1000.0 / rate - frameClock.Elapsed.TotalMilliseconds);
            if (rest > 0) Thread.Sleep(rest);
        }
        Console.WriteLine($"UnityPlayer: {run} frames run{(PlayerLoopHost.HasQuit ? ", the game quit" : "")}; stage {StageSystem.GetCurrentStageName()}");
        Environment.Exit(0); // the process ends with its last frame, as Unity's player does, whatever threads the game still runs
        return 0;
    }
}

/*
 * Checks the in-game console through the player-loop host, where typed text reaches the console in
 * the next frame. Set and show commands change and report the target frame rate. A line the
 * console doesn't know is printed as unknown, and the command history keeps the last known command
 * instead.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class ConsoleTests
    {
        [Fact]
        public void TypedLinesRunTheCommandsTheConsoleRegisters()
        {
            PlayerLoopHost.Reset();
            ConsoleUI.Active(false);
            new GameObject("TsImmortal").AddComponent<ConsoleUI>();

            // The backquote opens the console and the newline submits the line; the reply "set fps
            // = 30" shows that "Set FPS" is taken in lower case.
            PlayerLoopHost.TypeText("`Set FPS 30\n");
            PlayerLoopHost.RunFrame(0.1f);
            Assert.True(Teldetec.Console.isActive);
            Assert.Equal(30, Application.targetFrameRate);
            Assert.Equal("set fps = 30", Teldetec.Console.msgBuffer.Last());

            PlayerLoopHost.TypeText("show fps\n");
            PlayerLoopHost.RunFrame(0.1f);
            Assert.Equal("Current fps = 30", Teldetec.Console.msgBuffer.Last());
        }

        [Fact]
        public void UnknownCommandIsPrintedAndNotKeptInHistory()
        {
            ConsoleUI.RegistCommands();
            Teldetec.Console.ParseInputCommand("show fps");
            Teldetec.Console.ParseInputCommand("nosuch thing");
            Assert.StartsWith("\nUnknown command nosuch.", Teldetec.Console.msgBuffer.Last());
            while (Teldetec.Console.nextCommandString != string.Empty) { }
            Assert.Equal("show fps", Teldetec.Console.prevCommandString);
        }
    }
}

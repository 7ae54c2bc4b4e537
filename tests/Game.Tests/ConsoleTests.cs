using System.Linq;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class ConsoleTests
    {
        [Fact]
        public void RegisteredCommandRunsWithItsArguments()
        {
            Teldetec.Console.Regist(new ConsoleCommand.SetFPS());
            Teldetec.Console.ParseInputCommand("Set FPS 30");
            Assert.Equal(30, UnityEngine.Application.targetFrameRate);
            Assert.Equal("set fps = 30", Teldetec.Console.msgBuffer.Last());
        }

        [Fact]
        public void UnknownCommandIsPrintedAndNotKeptInHistory()
        {
            Teldetec.Console.Regist(new ConsoleCommand.ShowFPS());
            Teldetec.Console.ParseInputCommand("show fps");
            Teldetec.Console.ParseInputCommand("nosuch thing");
            Assert.StartsWith("\nUnknown command nosuch.", Teldetec.Console.msgBuffer.Last());
            while (Teldetec.Console.nextCommandString != string.Empty) { }
            Assert.Equal("show fps", Teldetec.Console.prevCommandString);
        }
    }
}

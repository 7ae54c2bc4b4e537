/*
 * Console command that prints two debug reports between dashed rule lines: first the WebFileCache
 * report under a [Web file cache] heading, then the ResourceCache report under [Resource cached
 * list]. Both reports come from static GetDebugString calls, and the command ignores its
 * arguments. The leading newline in each heading leaves a blank line above it.
 */
using Teldetec.Memory;
using System.Collections.Generic;
namespace ConsoleCommand
{
    public class ShowResourceCache : Teldetec.Console.ICommand
    {
        Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SHOW, "resourcecache");
        #region ICommand Members
        public ShowResourceCache()
        {
        }

        public string name
        {
            get
            {
                return this._cmdStrs.fullCmd;
            }
        }
        public string desc
        {
            get
            {
                return string.Format(": Show resource cached information.");
            }
        }

        public void DoCommand(List<string> args)
        {
            Teldetec.Console.Print("-----------------------------------------------------------------------------------");
            Teldetec.Console.Print("\n[Web file cache]");
            Teldetec.Console.Print(WebFileCache.GetDebugString());

            Teldetec.Console.Print("\n[Resource cached list]");
            Teldetec.Console.Print( ResourceCache.GetDebugString());

            Teldetec.Console.Print("-----------------------------------------------------------------------------------");
        }

        #endregion
    }
}

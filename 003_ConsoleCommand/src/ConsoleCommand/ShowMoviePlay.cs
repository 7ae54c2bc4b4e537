/*
 * Console command that starts a game drama through the NrGameDramaManager singleton, passing the
 * first argument to WatchGameDrama as the drama name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ConsoleCommand
{
    public class ShowMoviePlay : Teldetec.Console.ICommand
    {
        Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SHOW, "movie");

        #region ICommand implementation
        public ShowMoviePlay()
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
                return ": Show movie";
            }
        }

        public void DoCommand(List<string> args)
        {
            // Requires at least one argument, which is passed on without checks or changes.
            string text = args[0];
            NrTSingleton<NrGameDramaManager>.Instance.WatchGameDrama(text);
        }
        #endregion
    }
}

/*
 * Console command that lists, between two rule lines, the names of the game event triggers in the
 * player's current map section. The map index and section ID from the local character's map info
 * select a SectionTriggerInfo, and each trigger's name is printed on its own line.
 */
using System.Collections.Generic;
using UnityEngine;
namespace ConsoleCommand
{
    public class ShowEventTriggerList : Teldetec.Console.ICommand
    {
        Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SHOW, "ev");

        #region ICommand implementation
        public ShowEventTriggerList()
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
                return string.Format(": Show ev");
            }
        }

        public void DoCommand(List<string> args)
        {
            short mapIndex = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_kCharMapInfo.m_siMapIndex;
            byte sectionID = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_kCharMapInfo.m_siSectionID;

            SectionTriggerInfo toggleSet = EventTriggerDungeonManager.Instance.GetSectionTriggerInfo(mapIndex, sectionID);

            // When the section has no trigger info, the command returns silently, printing not
            // even the header.
            if (toggleSet == null)
                return;

            Teldetec.Console.Print("======================");
            Teldetec.Console.Print("EventTrigger Name");

            // The foreach types each item from GetTrigger_Game as EventTrigger_Game, and only its
            // name is printed.
            foreach (EventTrigger_Game item in toggleSet.GetTrigger_Game())
            {
                Teldetec.Console.Print("{0}", item.name);

            }
            Teldetec.Console.Print("======================");
        }
        #endregion
    }
}

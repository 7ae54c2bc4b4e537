/*
 * Console command that dumps the state of one event trigger in the player's current map section.
 * It reads the map index and section ID from the local character's map info, looks up the trigger
 * named by the first argument, and prints the trigger's name, unique ID, enabled flag and
 * TriggerOn. It then prints the overall event verification, followed by each event condition's
 * Verify value. Last come the overall state verification and each state condition's Verify result
 * and comment, with rule lines between the sections.
 */
using System.Collections.Generic;
using UnityEngine;
namespace ConsoleCommand
{
    public class ShowEevntTriggerState : Teldetec.Console.ICommand
    {
        Teldetec.Console.CommandString _cmdStrs = new Teldetec.Console.CommandString(Teldetec.Console.CommandString.MainCommand.SHOW, "evst");

        #region ICommand implementation
        public ShowEevntTriggerState()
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
                return string.Format(": Show evst");
            }
        }

        public void DoCommand(List<string> args)
        {
            short mapIndex = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_kCharMapInfo.m_siMapIndex;
            byte sectionID = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_kCharMapInfo.m_siSectionID;

            // Requires args[0], the trigger name, and the looked-up trigger is expected to be an
            // EventTrigger_Game, since the result is cast with as.
            EventTrigger_Game eventTrigger = EventTriggerDungeonManager.Instance.GetEventTrigger(mapIndex, sectionID, args[0]) as EventTrigger_Game;

            // Both lists hold GameObjects; the condition components are taken from those objects
            // below.
            List<GameObject> e = eventTrigger.EventConditionList;
            List<GameObject> s = eventTrigger.StateConditionList;


            Teldetec.Console.Print("EventTrigger Name - {0} (Unique:{1})\nActive : {2}, TriggerOn : {3}", eventTrigger.gameObject.name, 
                                                                                                      eventTrigger.EventTriggerUnique, 
                                                                                                      eventTrigger.enabled, 
                                                                                                      eventTrigger.TriggerOn);

            
            Teldetec.Console.Print("\nEventCondition Event : {0}" , eventTrigger.IsVerifyEvent());
            Teldetec.Console.Print("======================================");

            foreach (GameObject go in e)
            {
                // Only the first EventTriggerItem_EventCondition on each object is shown, and
                // objects without one are skipped.
                EventTriggerItem_EventCondition evt = go.GetComponent<EventTriggerItem_EventCondition>();

                if (evt == null)
                    continue;

                Teldetec.Console.Print("{0} - Event : {1}", evt.gameObject.name, evt.Verify);
            }

            Teldetec.Console.Print("======================================");

            Teldetec.Console.Print("\nStateCondition State : {0}", eventTrigger.IsVerifyState());
            Teldetec.Console.Print("======================================");

            foreach (GameObject go in s)
            {
                // GetComponents returns every state condition component on the object, so an
                // object carrying several prints one entry for each.
                EventTriggerItem_StateCondition[] evt = go.GetComponents<EventTriggerItem_StateCondition>();

                if (evt == null)
                    continue;

                foreach (var item in evt)
                {
                    Teldetec.Console.Print("{0} - State : {1}\n{2}", item.gameObject.name, item.Verify(), item.GetComment());
                }
            }

            Teldetec.Console.Print("======================================");
        }
        #endregion
    }
}

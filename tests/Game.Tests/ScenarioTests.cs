using System;
using System.IO;
using Teldetec.Framework.Stage;
using UnityEngine;
using UnityForms;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class ScenarioTests
    {
        static void NewPlayer()
        {
            PlayerLoopHost.Reset();
            string folder = Path.Combine(Path.GetTempPath(), "scenario-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            PlayerLoopHost.DataFolder = folder;
        }

        /// <summary>A trigger of the game's own kinds: an item object under the trigger holding the item.</summary>
        static T AddItem<T>(EventTrigger trigger, string name) where T : Component
        {
            var go = new GameObject(name);
            go.transform.parent = trigger.transform;
            return go.AddComponent<T>();
        }

        [Fact]
        public void TriggerWaitsForItsSceneThenItsStepSwitchesTheMapObjectOffAfterItsWaitAndTheTriggerEnds()
        {
            NewPlayer();
            Scene.ChangeSceneType(Scene.Type.LOGIN);
            var door = new GameObject("Door");

            var goTrigger = new GameObject("ET_Door");
            goTrigger.SetActive(false);
            var trigger = goTrigger.AddComponent<EventTrigger_GameMovie>();
            var inTerritory = AddItem<StateCondition_CurrentScene>(trigger, "State_0");
            inTerritory.sceneName = Scene.Type.TERRITORY.ToString();
            trigger.StateConditionList.Add(inTerritory.gameObject);
            var closeDoor = AddItem<Behavior_MapObjectDeActive_TimeAfterActive>(trigger, "Behavior_0");
            closeDoor.m_ObjectName = "Door";
            closeDoor.WaitTime_Second = 1f;
            trigger.BehaviorList.Add(closeDoor.gameObject);
            goTrigger.SetActive(true);

            // The state does not hold: the trigger waits and its step does not start.
            PlayerLoopHost.RunFrames(5, 0.1f);
            Assert.False(trigger.TriggerOn);
            Assert.True(door.activeSelf);

            // The scene changes: the trigger is on, its step waits its second first.
            Scene.ChangeSceneType(Scene.Type.TERRITORY);
            PlayerLoopHost.RunFrame(0.1f);
            Assert.True(trigger.TriggerOn);
            PlayerLoopHost.RunFrames(5, 0.1f);
            Assert.True(door.activeSelf);

            // After the wait the step switches the door off, the step and the run end, and the
            // trigger switches itself off.
            PlayerLoopHost.RunFrames(7, 0.1f);
            Assert.False(door.activeSelf);
            Assert.False(trigger.TriggerOn);
            Assert.False(trigger.enabled);
        }

        [Fact]
        public void AnAntiCloseStepHoldsTheOpenFormAndTheTriggerEnds()
        {
            NewPlayer();
            PlayerLoopHost.DataFolder = FirstScene.FindDataFolder();
            FormsManager forms = NrTSingleton<FormsManager>.Instance;
            forms.SetCreateFactory(new CCreateFormFactory_User());
            EzForm window = forms.ShowForm(G_ID.LANG_SELECT_DLG);

            var goTrigger = new GameObject("ET_AntiClose");
            goTrigger.SetActive(false);
            var trigger = goTrigger.AddComponent<EventTrigger_GameMovie>();
            var antiClose = AddItem<Behavior_FormAntiClose>(trigger, "Behavior_0");
            antiClose.m_FormID = G_ID.LANG_SELECT_DLG.ToString();
            trigger.BehaviorList.Add(antiClose.gameObject);
            goTrigger.SetActive(true);

            // The step sets the flag on the open form and ends, and with it the trigger's run.
            PlayerLoopHost.RunFrames(5, 0.1f);
            Assert.True(window.forceAntiClose);
            Assert.False(trigger.TriggerOn);
            forms.CloseForm(G_ID.LANG_SELECT_DLG);
        }

        /// <summary>The trigger's state list, one item object each: a scene condition by name, or an operator.</summary>
        static EventTrigger StateTrigger(params string[] tokens)
        {
            var goTrigger = new GameObject("ET_State");
            goTrigger.SetActive(false);
            var trigger = goTrigger.AddComponent<EventTrigger>();
            foreach (string token in tokens)
            {
                EventTriggerItem_StateCondition item;
                switch (token)
                {
                    case "OR": item = AddItem<StateCondition_OR>(trigger, token); break;
                    case "AND": item = AddItem<StateCondition_AND>(trigger, token); break;
                    case "(": item = AddItem<StateCondition_BracketOpen>(trigger, token); break;
                    case ")": item = AddItem<StateCondition_BracketClose>(trigger, token); break;
                    default: item = AddItem<StateCondition_CurrentScene>(trigger, token); ((StateCondition_CurrentScene)item).sceneName = token; break;
                }
                trigger.StateConditionList.Add(item.gameObject);
            }
            return trigger;
        }

        [Fact]
        public void StateConditionsReadAsAnExpressionWhereAndBindsBeforeOrAndBracketsGroup()
        {
            NewPlayer();
            Scene.ChangeSceneType(Scene.Type.TERRITORY);

            Assert.True(StateTrigger("LOGIN", "OR", "TERRITORY", "AND", "TERRITORY").IsVerifyState());
            Assert.False(StateTrigger("(", "LOGIN", "OR", "TERRITORY", ")", "AND", "WORLD").IsVerifyState());
            Assert.True(StateTrigger("TERRITORY", "OR", "LOGIN", "AND", "WORLD").IsVerifyState());
            // Conditions side by side must all hold.
            Assert.False(StateTrigger("TERRITORY", "WORLD").IsVerifyState());
            Assert.True(StateTrigger().IsVerifyState());
        }
    }
}

/*
 * Mobile skip button shown during mini directions, placed at a fixed screen position. Clicking it
 * asks NrEventTriggerInfoManager for the triggers currently on and, in each one, starts the first
 * behavior that carries a mini-direction or mini-drama end component.
 */
using UnityEngine;
using System.Collections.Generic;

//스킵 이펙트
public class UI_MiniDirectionBG : UnityForms.EzForm
{
    UnityForms.Button btnSkipDrama;

    public UI_MiniDirectionBG() : base()
    {
    }

    public override void InitializeComponent()
    {
        UIBaseFileManager TempUIBaseFileManager = NrTSingleton<UIBaseFileManager>.Instance;
		UnityForms.EzForm TempEzForm = (UnityForms.EzForm)this;
		TopMost = true;
		TempUIBaseFileManager.LoadFileAll( eUIOsType._MOBILE, ref TempEzForm, "MiniDirection/DLG_MiniDirection_mobile", (G_ID)G_ID.MINIDIRECTION_BG, true );
    }

    public override void SetComponent()
    {
        btnSkipDrama = GetControl("Button_Skip") as UnityForms.Button;
  
        btnSkipDrama.Click += new EZValueChangedDelegate(Event_Skip);

        Draggable = false;

        // Fixed coordinates; unlike the drama forms this one does not follow the camera size.
        SetLocation(1140f, 630f);
    }

    public override void InitData()
    {
        base.InitData();
        Draggable = false;
        Draggable = false;
        AlwaysUpdate = false;
    }

    //스킵 클릭
    private void Event_Skip(IUIObject sender)
    {
        List<EventTrigger_Game> TriggerList = NrTSingleton<NrEventTriggerInfoManager>.Instance.GetOnTrigger();

        if (TriggerList != null)
        {
            foreach (EventTrigger_Game Trigger in TriggerList)
            {
                foreach (GameObject Behavior in Trigger.BehaviorList)
                {
                    // The break leaves only the behavior loop, so each active trigger gets at most
                    // one end behavior started, and triggers without one are left alone.
                    Behavior_MiniDirectionEnd BehaviorMiniEnd = Behavior.GetComponent<Behavior_MiniDirectionEnd>();
                    if(BehaviorMiniEnd != null)
                    {
                        Trigger.StartBehavior(Behavior);
                        break;
                    }

                    Behavior_MiniDramaEnd BehaviorEnd = Behavior.GetComponent<Behavior_MiniDramaEnd>();
                    if (BehaviorEnd != null)
                    {
                        Trigger.StartBehavior(Behavior);
                        break;
                    }
                }
            }
        }
    }
}

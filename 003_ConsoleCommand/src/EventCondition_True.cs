/*
 * A test condition that is always met. RegisterEvent sets Verify immediately instead of
 * subscribing to any event, so CleanEvent and IsVerify have nothing to do.
 */
using System;
using UnityEngine;
using Protocol;

public class EventCondition_True:EventTriggerItem_EventCondition
{
    void Update()
    {
        Verify = true;
    }
    public override bool IsVaildValue()
    {
        return true;
    }

    public override void RegisterEvent()
    {
        Verify = true;
    }

    public override void CleanEvent()
    {

    }

    public override void IsVerify(object sender, EventArgs e)
    {
        
    }

    public override string GetComment()
    {
        return "테스트용 컨디션!(무조건 true)";
    }

}

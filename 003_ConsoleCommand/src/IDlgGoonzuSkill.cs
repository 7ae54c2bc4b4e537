/*
 * Declares four parameterless, void calls that a skill dialog implements; any call order is left
 * to the caller.
 */
using UnityEngine;
using GameDefine;
using GameMessage;

public interface IDlgGoonzuSkill
{
    void InitData();

    void SetData();

    void UpdateData();

    void Update();
}

/*
 * Gets a character's name, weapon, weapon sound, terrain material and integer ID.
 */
using UnityEngine;
using GameDefine;
using GameMessage;


public interface INrCharInfo
{
    string GetCharName();

    string GetWeapon();

    string GetSoundWeapon();

    string GetTerrainMaterial();

    int Get_Char_ID();
}

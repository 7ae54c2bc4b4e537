/*
 * Holds one parsed row of the magic-kind table, plus the enums used to read and describe it.
 * SetData walks the row's columns in a fixed order and parses the two type columns by enum name
 * inside a try. Its catch resets the types and moves the index past those columns, so the later
 * columns still line up. Key-string columns become enum values, with defaults for unknown keys,
 * and the raw strings stay private; the manager maps the enums back to key strings.
 */
using System;
using UnityEngine;
using Protocol;
using Protocol.Plugin;


public class MagicKindInfoTable
{
    // 데이터 엑셀 테이블 순서대로
    public int magicKindUnique;             // 마법고유번호

    /// <summary>
    /// Not a column: SetData sets it when the effect's enum name contains "_RATE", as in
    /// DAMAGE_RATE or HEAL_RATE.
    /// </summary>
    public bool isRateType;                 // rate 사용 여부
    public float time;                      // 지속시간
    public int value;                       // 값
    public float statusRate;                // 캐릭터 상태에 영향을 받는 수치
    public float activeRate;                // 진행률에 영향을 받는 수치
    public int magicLevelIDX;               // 마법 레벨

    public struct TypeInfo
    {
        public eMagicMultiType multiType;   // 단일타겟인지 다중타겟인지
        public eMagicTarget target;         // 대상
        public eMagicEffect effect;         // 효과
    };
    /// <summary>
    /// A struct held in a field, so SetData can assign its members in place; assigning members of a
    /// struct returned by a property would not compile.
    /// </summary>
    public TypeInfo typeInfo = new TypeInfo();

    public Protocol.Plugin.Define.eCOUNTRY country; // 국가
    public short fromUnique;                // 계보
    /// <summary>
    /// Used only while parsing; outside code sees cutSceneType, and
    /// MagicKindInfoManager.GetEffectCutsceneKey rebuilds a key from it.
    /// </summary>
    private string  cutSceneKey;            // 컷씬 키
    public eMagicCutsceneType cutSceneType; // 컷씬(공격, 버프, 디버프)
    /// <summary>
    /// Also private: magicEffectType and cameraAniType are derived from it, and GetEffectKey
    /// rebuilds the string.
    /// </summary>
    private string  magicEffectKey;         // 마법 이펙트 키
    public eMagicEffectType magicEffectType;// 마법 이펙트 타입
    /// <summary>
    /// A short column, passed as an int together with langIndexName to TableText in
    /// MagicKindInfoManager.GetMagicName.
    /// </summary>
    public short    langType;               // 텍스트  
    public string   langIndexName;          // 텍스트
    public string langIndexExplain;
    public string   iconPath;               // 아이콘 경로
    public int iconIndex;                   // 아이콘(버프 리스트)
    public int battleIconIndex;             // 교전 화면에서 쓰는 아이콘
 
    public eCameraAniType cameraAniType;    // 카메라 애니메이션 타입

    /// <summary>
    /// Parsed from column 1 by member name, so the cell text must match a name here. This
    /// Enum.Parse overload is case-sensitive and also accepts a numeric string.
    /// </summary>
    public enum eMagicMultiType
    {
        NONE = 0,
        SINGLE,
        GROUP,
        AREA            // 한 편 전체 (story mode: every living general of the side the magic lands on)
    }

    /// <summary>
    /// Read as an int and cast rather than parsed by name: 1 is ALLY and 2 is ENEMY, and the cast
    /// does not reject other numbers.
    /// </summary>
    public enum eMagicTarget
    {
        NONE = 0,
        ALLY,
        ENEMY
    }

    /// <summary>
    /// Parsed by name from column 4. Names containing "_RATE" make isRateType true; any other name,
    /// or NONE after a failed parse, makes it false. GetMagicApplyOrder and GetBuffEffectType list
    /// only some members and send the rest to their defaults.
    /// </summary>
    public enum eMagicEffect 
    {  
        NONE = 0,
 
        BUFF_ATTACK,    
        DEBUFF_ATTACK,          
        BUFF_ATTACK_RATE,       
        DEBUFF_ATTACK_RATE,      

        BUFF_DEFENSE,          
        DEBUFF_DEFENSE,          
        BUFF_DEFENSE_RATE,      
        DEBUFF_DEFENSE_RATE,      

        BUFF_ATTACK_SPEED,     
        DEBUFF_ATTACK_SPEED,    
        BUFF_ATTACK_SPEED_RATE, 
        DEBUFF_ATTACK_SPEED_RATE,
        
        DAMAGE,
        DAMAGE_RATE,

        CC_SILENCE,  
        CC_NON_ATTACK,  
        CC_MAGICDEBUFF,
        CC_MAGICDEBUFF_RATE,

        BUFF_FREE,
        DEBUFF_FREE,
        CC_FREE,

        IMMOTAL, 
        HEAL,
        HEAL_RATE,

        // The effect names the story-mode battle reads (StoryModeBattleDlg); each is a table name
        // of its own, parsed like the ones above.
        DAMAGE_RISE_CONTINUED,
        DAMAGE_FALL_CONTINUED,
        HEAL_RISE_CONTINUED,

        STRENGTH_BUFF,
        STRENGTH_DEBUFF,
        INTEL_BUFF,
        INTEL_DEBUFF,
        LEADERSHIP_BUFF,
        LEADERSHIP_DEBUFF,
        CRITICAL_CHANCE_BUFF,
        CRITICAL_CHANCE_DEBUFF,
        STAMINA_SPEED_BUFF,
        STAMINA_SPEED_BUFF_S,
        STAMINA_SPEED_DEBUFF,
        STAMINA_SPEED_DEBUFF_S,

        SILENCE_NEXT_ATTACK,
        SLEEP_NEXT_ATTACK,
        SILENCE_MAGIC_CONTINUED,
        SLEEP_MAGIC_CONTINUED,

        FREE_BUFF,
        FREE_DEBUFFF,
        FREE_CC,

        IMMOTAL_MAGIC
    };

    /// <summary>
    /// SetData only ever produces ATTACK, BUFF and DEBUFF; TYPE_NUM is 3, the member count.
    /// </summary>
    public enum eMagicCutsceneType
    {
        ATTACK = 0,
        BUFF,
        DEBUFF,
        TYPE_NUM
    }

    /// <summary>
    /// TYPE_NUM is 13. Each TYPE_n shares a value with an ATTACK name, so ToString on such a value
    /// may return either name, and a switch cannot list both names of one value.
    /// </summary>
    public enum eMagicEffectType
    {
        ATTACK01 = 0,
        ATTACK02,
        ATTACK03,
        ATTACK04,
        ATTACK05,
        ATTACK06,
        ATTACK07,
        ATTACK08_d,
        ATTACK08_r,
        ATTACK08_b,
        ATTACK09,
        ATTACK10,
        ATTACK11,

        TYPE_NUM,

        // The same effects by number, as the story-mode battle names them (its cutscene sound
        // gives TYPE_7 to TYPE_9 the one ATTACK-08 sound of the three attack08 variants).
        TYPE_0 = ATTACK01,
        TYPE_1 = ATTACK02,
        TYPE_2 = ATTACK03,
        TYPE_3 = ATTACK04,
        TYPE_4 = ATTACK05,
        TYPE_5 = ATTACK06,
        TYPE_6 = ATTACK07,
        TYPE_7 = ATTACK08_d,
        TYPE_8 = ATTACK08_r,
        TYPE_9 = ATTACK08_b,
        TYPE_10 = ATTACK09,
        TYPE_11 = ATTACK10,
        TYPE_12 = ATTACK11
    }

    /// <summary>
    /// The three attack08 effect variants share ATTACK08, and NONE marks an effect key that SetData
    /// did not recognise.
    /// </summary>
    public enum eCameraAniType
    {
        NONE = 0,
        ATTACK01,
        ATTACK02,
        ATTACK03,
        ATTACK04,
        ATTACK05,
        ATTACK06,
        ATTACK07,
        ATTACK08,
        ATTACK09,
        ATTACK10,
        ATTACK11,

        TYPE_MAX
    }

    /// <summary>
    /// TYPE_NUM, which is 8, is also what GetBuffEffectType returns for effects that have no
    /// condition type.
    /// </summary>
    public enum eMagicBuffEffectType
    {
        BUFF01 = 0,
        BUFF02,
        BUFF03,
        BUFF04,
        BUFF05,
        BUFF06,
        BUFF07,
        BUFF08,

        TYPE_NUM
    }
    /// <summary>
    /// Column map: 0 kind, 1 multi type, 2 target, 3 skipped, 4 effect, 5 time, 6 value, 7
    /// statusRate, 8 activeRate, 9 level, 10 country, 11 fromUnique, 12 skipped, 13 cutscene key,
    /// 14 effect key, 15 to 17 text type, name and explanation, 18 icon path, 19 iconIndex, 20
    /// battleIconIndex. Inserting a column means shifting every later read.
    /// </summary>
    public void SetData(ValtaNix.NDataReader.Row row)
    {
        int index = 0;

        row.GetColumn(index++, out magicKindUnique);

        string effectType = string.Empty;

        // The index is 1 here, so this is 5: the column right after the effect name, where the
        // normal path also ends.
        int afterTypeColumns = index + 4;
        // If anything inside throws, all three types go back to NONE, even ones already parsed.
        // For example, a valid "GROUP" followed by a bad effect name still leaves multiType as
        // NONE.
        try
        {
            row.GetColumn(index++, out effectType);
            // typeInfo.multiType.GetType() is typeof(eMagicMultiType); the field's current value
            // does not matter.
            typeInfo.multiType = (eMagicMultiType)Enum.Parse(typeInfo.multiType.GetType(), effectType);

            int target = 0;
            row.GetColumn(index++, out target);
            typeInfo.target = (eMagicTarget)target;

            // Column 3 is skipped on both paths.
            index++;

            row.GetColumn(index++, out effectType);
            typeInfo.effect = (eMagicEffect)Enum.Parse(typeInfo.effect.GetType(), effectType);
        }
        catch(System.Exception e)
        {
            typeInfo.multiType = eMagicMultiType.NONE;
            typeInfo.target = eMagicTarget.NONE;
            typeInfo.effect = eMagicEffect.NONE;
            Debug.LogError(e);
            index = afterTypeColumns;
        }

        if (typeInfo.effect.ToString().Contains("_RATE"))
        {
            isRateType = true;
        }
        else
        {
            isRateType = false;
        }

        // Reading continues past the type columns after a parse failure, because the catch moves
        // the index to the column after the effect.
        row.GetColumn(index++, out time);
        row.GetColumn(index++, out value);
        row.GetColumn(index++, out statusRate);
        row.GetColumn(index++, out activeRate);
        row.GetColumn(index++, out magicLevelIDX);

        int temp;
        row.GetColumn(index++, out temp);

        country = (Protocol.Plugin.Define.eCOUNTRY)temp;
        row.GetColumn(index++, out fromUnique);

        // Column 12 is skipped.
        index++;

        row.GetColumn(index++, out cutSceneKey);

        // An unknown or empty cutscene key falls back to ATTACK without logging.
        switch (cutSceneKey)
        {
            case "fx_battle_skillscene_attack":
                cutSceneType = eMagicCutsceneType.ATTACK;
                break;

            case "fx_battle_skillscene_buff":
                cutSceneType = eMagicCutsceneType.BUFF;
                break;

            case "fx_battle_skillscene_debuff":
                cutSceneType = eMagicCutsceneType.DEBUFF;
                break;
            default:
                cutSceneType = eMagicCutsceneType.ATTACK;
                break;
        }
        row.GetColumn(index++, out magicEffectKey);
        // Each effect key sets both the effect and the camera, and the three attack08 keys share
        // camera ATTACK08. An unknown key gives ATTACK01 with camera NONE, so the camera is the
        // only field that shows the key was not recognised.
        switch (magicEffectKey)
        {
            case "fx_battle_skill_attack01":
                {
                    magicEffectType = eMagicEffectType.ATTACK01;
                    cameraAniType = eCameraAniType.ATTACK01;
                }
                break;

            case "fx_battle_skill_attack02":
                {
                    magicEffectType = eMagicEffectType.ATTACK02;
                    cameraAniType = eCameraAniType.ATTACK02;
                }
                break;

            case "fx_battle_skill_attack03":
                {
                    magicEffectType = eMagicEffectType.ATTACK03;
                    cameraAniType = eCameraAniType.ATTACK03;
                }
                break;
            case "fx_battle_skill_attack04":
                {
                    magicEffectType = eMagicEffectType.ATTACK04;
                    cameraAniType = eCameraAniType.ATTACK04;
                }
                break;

            case "fx_battle_skill_attack05":
                {
                    magicEffectType = eMagicEffectType.ATTACK05;
                    cameraAniType = eCameraAniType.ATTACK05;
                }
                break;

            case "fx_battle_skill_attack06":
                {
                    magicEffectType = eMagicEffectType.ATTACK06;
                    cameraAniType = eCameraAniType.ATTACK06;
                }
                break;

            case "fx_battle_skill_attack07":
                {
                    magicEffectType = eMagicEffectType.ATTACK07;
                    cameraAniType = eCameraAniType.ATTACK07;
                }
                break;

            case "fx_battle_skill_attack08_b":
                {
                    magicEffectType = eMagicEffectType.ATTACK08_b;
                    cameraAniType = eCameraAniType.ATTACK08;
                }
                break;
            case "fx_battle_skill_attack08_d":
                {
                    magicEffectType = eMagicEffectType.ATTACK08_d;
                    cameraAniType = eCameraAniType.ATTACK08;
                }
                break;
            case "fx_battle_skill_attack08_r":
                {
                    magicEffectType = eMagicEffectType.ATTACK08_r;
                    cameraAniType = eCameraAniType.ATTACK08;
                }
                break;

            case "fx_battle_skill_attack09":
                {
                    magicEffectType = eMagicEffectType.ATTACK09;
                    cameraAniType = eCameraAniType.ATTACK09;
                }
                break;

            case "fx_battle_skill_attack10":
                {
                    magicEffectType = eMagicEffectType.ATTACK10;
                    cameraAniType = eCameraAniType.ATTACK10;
                }
                break;

            case "fx_battle_skill_attack11":
                {
                    magicEffectType = eMagicEffectType.ATTACK11;
                    cameraAniType = eCameraAniType.ATTACK11;
                }
                break;

            default:
                {
                    magicEffectType = eMagicEffectType.ATTACK01;
                    cameraAniType = eCameraAniType.NONE;
                }
                break;
        }

        // The remaining columns are read as they are, with no defaults or checks.
        row.GetColumn(index++, out langType);
        row.GetColumn(index++, out langIndexName);
        row.GetColumn(index++, out langIndexExplain);
        row.GetColumn(index++, out iconPath);
        row.GetColumn(index++, out iconIndex);
        row.GetColumn(index++, out battleIconIndex);
    }
}

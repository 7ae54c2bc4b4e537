/*
 * Test MonoBehaviour that survives scene loads and draws a single on-screen button which starts a
 * scripted story-mode battle. StartBattle opens the battle dialog and sets it up in order: a fresh
 * effect manager, fixed opponent info (five-versus-five, a hard-coded name, portrait 100,
 * background 1,1, boss), an end callback, FULL_GENERAL_NUM generals, and a server result in which
 * side A wins using five fixed attacks. When the battle ends, EndBattle logs the result message
 * and closes the dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocol.Plugin.Define;

public class StoryMopdeBattleSample : MonoBehaviour
{
    StoryModeEffectManager effectManager;
    UIPanel parent;

    void Start ()
    {
        // Keeps the object, and its button, alive across scene changes.
        DontDestroyOnLoad ( this );
    }

    void OnGUI ()
    {
        // A 200 by 200 button at the top-left corner; GUI.Button returns true on the frame it is
        // clicked.
        if ( GUI.Button ( new Rect ( 0, 0, 200, 200 ), "STORY_MODE_BATTLE" ) )
        {
            StartBattle (); 
        }
    }

    void PreSetting ()
    {
        // Each call creates a new effect manager, so every battle gets its own.
        effectManager = new StoryModeEffectManager ();
        DLG_TerritoryMain teritoryDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>(G_ID.TERRITORY_MAIN_DLG, string.Empty);
    }

    void StartBattle ()
    {
        StoryModeBattleDlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<StoryModeBattleDlg>(G_ID.DLG_StoryMode_Battle, string.Empty);
        StoryModeBattleDlg.eMode mode = StoryModeBattleDlg.eMode.FIVE_VS_FIVE;
        string name = "연의왕봉신연의";
        Texture portrait = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait ( 100, eCHAR_IMG_TYPE.PORTRAIT );
        Texture map = NrTSingleton<StoryModeManager>.Instance.GetBGImg ( 1, 1 );
        bool isBoss = true;

        // Has to run before SetEffectPreloadInfo, which passes along the effectManager created
        // here.
        PreSetting ();
        dlg.SetEffectPreloadInfo ( effectManager, parent );
        dlg.SetDefaultInfo ( mode, name, portrait, map, isBoss );
        ResultInfo info = new ResultInfo ();
        // The message is built from the opponent name, for example "연의왕봉신연의과의 전투가 종료!!".
        info.result = string.Format ( "{0}과의 전투가 종료!!", name );
        // info is handed back to EndBattle as its object argument.
        dlg.SetBattleEndCallback ( EndBattle, info );

        StoryModeBattleDlg.General[] all_generals = new StoryModeBattleDlg.General[NrTSingleton<StoryModeManager>.Instance.FULL_GENERAL_NUM];
        for ( int i = 0; i < all_generals.Length; ++i )
        {
            all_generals[i] = new StoryModeBattleDlg.General ();
            // Each general gets its slot index as a short and 100 + i, so slot 3 gets 103; the
            // other arguments are the same for every general.
            all_generals[i].InitDefaultInfo ( dlg, ( short )i, 100+i, 1f, 100, 0, 0f, 0f, 1 );
        }

        StoryModeBattleDlg.ServerBattleInfo sv_info;
        sv_info = new StoryModeBattleDlg.ServerBattleInfo ();
        // The scripted outcome: side A wins with a clear time of 5.
        sv_info.winSide = StoryModeBattleDlg.eTeam.ASIDE;
        sv_info.clearTime = 5;
        sv_info.list = GetAttackList ();

        dlg.InitAttackInfoList ( sv_info, all_generals );
            
    }

    void EndBattle ( StoryModeBattleDlg dlg, object obj )
    {
        // Casts back the ResultInfo passed to SetBattleEndCallback and writes its message as an
        // error log entry.
        ResultInfo info = obj as ResultInfo;
        Debug.LogError ( info.result );

        // The dialog to close is looked up through UIMgr rather than taken from the dlg parameter.
        StoryModeBattleDlg str_dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<StoryModeBattleDlg>(G_ID.DLG_StoryMode_Battle, string.Empty);
        str_dlg.Close();
    }

    /// <summary>
    /// Builds five attacks: attacker k (0 to 4) hits enemy k + 5 for value 100 at attackTime k + 1,
    /// with ally target and magic kind both -1 and every attack ending its turn.
    /// </summary>
    public List<PROTOCOL.StoryMode_AttackInfo> GetAttackList ()
    {
        List<PROTOCOL.StoryMode_AttackInfo> attackList = new List<PROTOCOL.StoryMode_AttackInfo> ();
        PROTOCOL.StoryMode_AttackInfo info = new PROTOCOL.StoryMode_AttackInfo();
        info.offenseID = 0;
        info.allyTargetID = -1;
        info.enemyTargetID = 5;
        info.magicKind = -1;
        info.value = 100;
        info.attackTime = 1f;
        info.turnEnd = true;

        attackList.Add ( info );
        // A fresh object is created before each entry, so filling the next one does not change the
        // entry already added.
        info = new PROTOCOL.StoryMode_AttackInfo();

        info.offenseID = 1;
        info.allyTargetID = -1;
        info.enemyTargetID = 6;
        info.magicKind = -1;
        info.value = 100;
        info.attackTime = 2f;
        info.turnEnd = true;

        attackList.Add ( info );
        info = new PROTOCOL.StoryMode_AttackInfo();

        info.offenseID = 2;
        info.allyTargetID = -1;
        info.enemyTargetID = 7;
        info.magicKind = -1;
        info.value = 100;
        info.attackTime = 3f;
        info.turnEnd = true;

        attackList.Add ( info );
        info = new PROTOCOL.StoryMode_AttackInfo();

        info.offenseID = 3;
        info.allyTargetID = -1;
        info.enemyTargetID = 8;
        info.magicKind = -1;
        info.value = 100;
        info.attackTime = 4f;
        info.turnEnd = true;

        attackList.Add ( info );
        info = new PROTOCOL.StoryMode_AttackInfo();

        info.offenseID = 4;
        info.allyTargetID = -1;
        info.enemyTargetID = 9;
        info.magicKind = -1;
        info.value = 100;
        info.attackTime = 5f;
        info.turnEnd = true;
        attackList.Add ( info );
        return attackList;
    }


    /// <summary>
    /// Carries the end-of-battle message through the callback's object parameter.
    /// </summary>
    class ResultInfo
    {
        public string result;
    }
}

/*
 * Holds the relative paths of the game's data tables as public static strings. Each one is built
 * once, when the type initializes, by joining a directory prefix declared at the top with a
 * subfolder and a table name. C# runs these field initializers in textual order, so the prefixes
 * are set before any path that uses them is computed. WorldRPPathURL also reads the base path from
 * NrGlobalReference.Instance during that same initialization. WebData and the two bundle flags
 * read NrGlobalReference.Instance again on every call. The two XML methods return fixed literals.
 */
using UnityEngine;

/// <summary>
/// The class is static, so every value is shared across the process. The fields are not readonly,
/// so any code may reassign one, and every later reader sees the new value.
/// </summary>
public static class CDefinePath
{
	/// <summary>
	/// Prefix for nearly every table path in this class. The paths are joined with it only once, at
	/// type initialization, so giving this field a new value later leaves the already computed
	/// paths unchanged. For example, CHARKIND_INFO_URL becomes
	/// "customserialize/Char/charkind_info".
	/// </summary>
	public static string ms_strCustomSerializeDir		= "customserialize/";
	/// <summary>
	/// Prefix for WorldMapAttrURL and CASTALEMAPATTR. It must stay declared above them: an
	/// initializer that read it before it was set would see null and produce a path with no prefix.
	/// </summary>
	public static string ms_strSerializeDir				= "serialize/";
	public static string ms_strNonSerializeDir			= "nonserialize/";

	/// <summary>
	/// Like the other prefix-based entries, this gives a relative name with no file extension, here
	/// "customserialize/Setting_Info". WorldRPPathURL is the only value that carries an extension.
	/// </summary>
	public static string SettingInfoURL					= ms_strCustomSerializeDir + "Setting_Info";
	/// <summary>
	/// The subfolder comes from the literal after the prefix, giving
	/// "customserialize/Char/charkind_info". The same Char/ folder also holds the general, monster,
	/// magic level and char_talk tables declared further down.
	/// </summary>
	public static string CHARKIND_INFO_URL				= ms_strCustomSerializeDir + "Char/charkind_info";
	public static string CHARKIND_ATTACKINFO_URL		= ms_strCustomSerializeDir + "Char/charkind_attackinfo";
	/// <summary>
	/// The five BattleSkill tables sit directly under the prefix with no subfolder and share the
	/// _at2 suffix, for example "customserialize/BattleSkill_Detail_at2".
	/// </summary>
	public static string s_strBattleSkillBaseURL		= ms_strCustomSerializeDir + "BattleSkill_Base_at2";
	public static string s_strBattleSkillDetailIncludeURL	= ms_strCustomSerializeDir + "BattleSkill_DetailInclude_at2";
	public static string s_strBattleSkillDetailURL		= ms_strCustomSerializeDir + "BattleSkill_Detail_at2";
	public static string s_strBattleSkillTrainingURL	= ms_strCustomSerializeDir + "BattleSkill_Training_at2";
	public static string s_strBattleSkillTrainingIncludeURL	= ms_strCustomSerializeDir + "BattleSkill_TrainingInclude_at2";
	/// <summary>
	/// Soldier tables live under Soldier/. This group has soldier_kind, soldier_detail and
	/// soldier_upgrade, and soldier_activate_info and soldier_speech are declared later in the same
	/// folder.
	/// </summary>
	public static string SoldiersInfoURL				= ms_strCustomSerializeDir + "Soldier/soldier_kind";
	public static string SolDetailURL					= ms_strCustomSerializeDir + "Soldier/soldier_detail";
	public static string SoldierUpgradeURL				= ms_strCustomSerializeDir + "Soldier/soldier_upgrade";
	/// <summary>
	/// Territory/ holds the cell, building, expansion, warehouse and watchtower tables here. It is
	/// reused later for actionpower, altar_detail, deplomaccy_detail and the two thief tables, so
	/// renaming the folder means editing every one of those literals.
	/// </summary>
	public static string s_strTerritotyCellURL			= ms_strCustomSerializeDir + "Territory/territory_cell";
	public static string s_strBuilding_KindURL			= ms_strCustomSerializeDir + "Territory/Building_kind";
	public static string s_strBuilding_DetailURL		= ms_strCustomSerializeDir + "Territory/Building_Detail";
	public static string s_strTerritory_ExpansionURL	= ms_strCustomSerializeDir + "Territory/territory_expansion";
	public static string WAREHOUSE_DETIAL_URL			= ms_strCustomSerializeDir + "Territory/warehouse_detail";
	public static string WATCHTOWER_DETIAL_URL			= ms_strCustomSerializeDir + "Territory/watchtower_detail";
	public static string ReservedWordURL				= ms_strCustomSerializeDir + "reservedword";
	/// <summary>
	/// Built from the serialize/ prefix instead of customserialize/, giving
	/// "serialize/map_tileinfo_0_1". This is the same string as CASTALEMAPATTR followed by "0_1".
	/// </summary>
	public static string WorldMapAttrURL				= ms_strSerializeDir + "map_tileinfo_0_1";

	/// <summary>
	/// This entry is prefixed with WebData() instead of a directory constant. It reads
	/// NrGlobalReference.Instance.basePath once, during type initialization, and keeps that value
	/// even if basePath changes later. If basePath were null at that moment, C# would treat it as
	/// empty and the result would be just "rppathdata/rptest.txt". If Instance itself were null,
	/// the member access would throw, and the runtime would report a TypeInitializationException
	/// when this class is used.
	/// </summary>
	public static string WorldRPPathURL					= WebData() + "rppathdata/rptest.txt";

	/// <summary>
	/// The three Goonzu tables resolve under Goonzu/, for example
	/// "customserialize/Goonzu/goonzu_skill_detail".
	/// </summary>
	public static string TEXT_GOONZU_EXP				= ms_strCustomSerializeDir + "Goonzu/goonzu_exp";
	public static string TEXT_GOONZU_SKILL_KIND			= ms_strCustomSerializeDir + "Goonzu/goonzu_skill_kind";
	public static string TEXT_GOONZU_SKILL_DETAIL		= ms_strCustomSerializeDir + "Goonzu/goonzu_skill_detail";

	public static string TEXT_STAFF_OFFICE_KIND			= ms_strCustomSerializeDir + "Staffoffice/staffoffice_kind";
	public static string TEXT_STAFF_OFFICE_DETAIL		= ms_strCustomSerializeDir + "Staffoffice/staffoffice_detail";
	/// <summary>
	/// Grouped with the staff-office entries but resolves into the Goonzu/ folder, giving
	/// "customserialize/Goonzu/fivestonespowder_exp".
	/// </summary>
	public static string TEXT_FIVESTONESPOWDER_EXP		= ms_strCustomSerializeDir + "Goonzu/fivestonespowder_exp";

	/// <summary>
	/// The folder name is repeated as the start of the file name, giving
	/// "customserialize/SoldierResearch/SoldierResearch_kind".
	/// </summary>
	public static string TEXT_SOLDIER_RESEARCH_KIND		= ms_strCustomSerializeDir + "SoldierResearch/SoldierResearch_kind";
	public static string TEXT_SOLDIER_RESEARCH_DETAIL	= ms_strCustomSerializeDir + "SoldierResearch/SoldierResearch_detail";
	public static string TEXT_LEVEL_EXP					= ms_strCustomSerializeDir + "level_exp";

	public static string FONT_COLOR_PATH				= ms_strCustomSerializeDir + "font_color";

	/// <summary>
	/// The four dungeon tables and system_constant sit directly under the prefix with no subfolder,
	/// for example "customserialize/dungeon_portal".
	/// </summary>
	public static string DUNGEON_SECTION_PATH			= ms_strCustomSerializeDir + "dungeon_section";
	public static string DUNGEON_PATH					= ms_strCustomSerializeDir + "dungeon";
	public static string DUNGEON__PORTAL_PATH			= ms_strCustomSerializeDir + "dungeon_portal";
	public static string DUNGEON_TOI_PATH				= ms_strCustomSerializeDir + "dungeon_toi";
	public static string SYSTEM_CONSTANT_PATH			= ms_strCustomSerializeDir + "system_constant";

	/// <summary>
	/// A prefix, not a full path: it ends in "map_tileinfo_", so a suffix has to be appended to
	/// name a table. Appending "0_1" gives the same string as WorldMapAttrURL.
	/// </summary>
	public static string CASTALEMAPATTR					= ms_strSerializeDir + "map_tileinfo_";

	/// <summary>
	/// Both effect tables resolve under effect/, for example "customserialize/effect/effect_data".
	/// </summary>
	public static string EffectUnitInfoURL				= ms_strCustomSerializeDir + "effect/effect_unit";
	public static string EffectDataInfoURL				= ms_strCustomSerializeDir + "effect/effect_data";
	/// <summary>
	/// These three battle tables use the _at2 suffix, as the BattleSkill tables do.
	/// BATTLEMAPINFO_at2 keeps its upper-case spelling inside the path.
	/// </summary>
	public static string BattleMapInfoURL_AT2			= ms_strCustomSerializeDir + "BATTLEMAPINFO_at2";
	public static string BattlePosURL_AT2				= ms_strCustomSerializeDir + "battlepos_at2";
	public static string BattleGridDataURL_AT2			= ms_strCustomSerializeDir + "battle_grid_data_at2";
	/// <summary>
	/// Several constant tables sit directly under the prefix: common, battle, community, system and
	/// newguild. The event and Enthrone constant tables use subfolders.
	/// </summary>
	public static string COMMON_CONSTANT_URL			= ms_strCustomSerializeDir + "common_constant";
	public static string EVENT_CONSTANT_URL				= ms_strCustomSerializeDir + "event/event_constant";
	public static string FACEBOOK_FEED_URL				= ms_strCustomSerializeDir + "facebook_feed";
	/// <summary>
	/// The field name differs from the file it points to: this resolves to
	/// "customserialize/Recruit/recruit_refresh".
	/// </summary>
	public static string TIMESHOPREFRESH_URL			= ms_strCustomSerializeDir + "Recruit/recruit_refresh";

	public static string s_strItemArmorURL				= ms_strCustomSerializeDir + "item/item_armor";
	public static string s_strItemBoxURL				= ms_strCustomSerializeDir + "item/item_box";
	public static string s_strItemMaterialURL			= ms_strCustomSerializeDir + "item/item_material";
	public static string s_strItemRideURL				= ms_strCustomSerializeDir + "Item/item_ride";
	public static string s_strItemSuppliesURL			= ms_strCustomSerializeDir + "item/item_supplies";
	public static string s_strItemWeaponURL				= ms_strCustomSerializeDir + "Item/item_weapon";
	public static string s_strItemTreasureURL			= ms_strCustomSerializeDir + "Item/item_treasure";
	/// <summary>
	/// Listed with the item tables and stored in the same Item/ folder, giving
	/// "customserialize/Item/building_change".
	/// </summary>
	public static string s_strBuildingChangeURL			= ms_strCustomSerializeDir + "Item/building_change";
	public static string s_strItemRankURL				= ms_strCustomSerializeDir + "Item/item_rank";
	public static string s_strItemRankInfoURL			= ms_strCustomSerializeDir + "Item/item_rank_info";
	public static string s_strItemPieceURL				= ms_strCustomSerializeDir + "Item/item_piece";
	public static string s_steItemMergeCostURL			= ms_strCustomSerializeDir + "Item/item_merge_cost";
	public static string s_strItemSellURL				= ms_strCustomSerializeDir + "Item/item_sell";
	/// <summary>
	/// Declared among the item tables but resolves into Mail/, the same folder as MAIL_DETAIL_PATH.
	/// </summary>
	public static string s_strEmperorMailURL			= ms_strCustomSerializeDir + "Mail/Emperor_Mail_detail";
	public static string s_strItemExpURL				= ms_strCustomSerializeDir + "Item/item_exp";
	public static string s_strItemOptionInfoURL			= ms_strCustomSerializeDir + "Item/item_option_info";
	public static string s_strItemOptionGroupURL		= ms_strCustomSerializeDir + "Item/item_option_group";
	public static string s_strItemOptionDetailURL		= ms_strCustomSerializeDir + "Item/item_option_detail";
	public static string ITEM_REINPORCE_PATH			= ms_strCustomSerializeDir + "Item/item_reinforce";

	public static string CUSTOM_PART_PATH				= ms_strCustomSerializeDir + "monarchcustomparttable";

	public static string BATTLE_CONSTANT_URL			= ms_strCustomSerializeDir + "battle_constant";
	public static string COMMUNITY_CONSTANT_URL			= ms_strCustomSerializeDir + "community_constant";

	public static string EventTriggerInfoURL			= ms_strCustomSerializeDir + "eventtrigger_info";
	public static string EventTriggerItemURL			= ms_strCustomSerializeDir + "eventtrigger_item";
	public static string GameDramaInfoURL				= ms_strCustomSerializeDir + "gamedrama";

	public static string CHATCMD_PATH					= ms_strCustomSerializeDir + "chatcmd";
	public static string RESTRICTION_PATH				= ms_strCustomSerializeDir + "restriction";

	public static string CARDCHOICE_PATH				= ms_strCustomSerializeDir + "cardchoice";
	public static string MAIN_MENU_PATH				= ms_strCustomSerializeDir + "quick_menu";

	// The quests: their groups, the quests, their rewards and the lines of their dialogues.
	public static string QUEST_GROUP_PATH				= ms_strCustomSerializeDir + "Quest/quest_group";
	/// <summary>
	/// All four quest tables share the Quest/ subfolder, for example
	/// "customserialize/Quest/quest_reward".
	/// </summary>
	public static string QUEST_PATH						= ms_strCustomSerializeDir + "Quest/quest";
	public static string QUEST_REWARD_PATH				= ms_strCustomSerializeDir + "Quest/quest_reward";
	public static string QUEST_DIALOG_PATH				= ms_strCustomSerializeDir + "Quest/quest_dialog";

	public static string EXPEDITION_PATH				= ms_strCustomSerializeDir + "Expedition/Expedition_info";

	/// <summary>
	/// World/ holds these twelve tables. Invade_Monster and World_DeathLand_Penalty, declared
	/// later, are in the same folder.
	/// </summary>
	public static string WORLD_MONSTER					= ms_strCustomSerializeDir + "World/World_Monster";
	public static string WORLD_DECO_INFO				= ms_strCustomSerializeDir + "World/World_Deco_info";
	public static string WORLD_ENTHRONE_INFO			= ms_strCustomSerializeDir + "World/World_Enthrone";
	public static string GROUP_DROP_ITEMS				= ms_strCustomSerializeDir + "World/group_drop_items";
	public static string MONSTER_SOLDIER_DETAIL			= ms_strCustomSerializeDir + "World/monster_soldier_detail";
	public static string WORLD_RESOURCE_INFO			= ms_strCustomSerializeDir + "World/World_Resource_info";
	public static string WORLD_USER_CASTLE				= ms_strCustomSerializeDir + "World/World_User_castle";
	public static string WORLD_MONSTER_GUESS			= ms_strCustomSerializeDir + "World/World_Monster_guess";
	public static string WORLD_USERSET					= ms_strCustomSerializeDir + "World/World_UserSet";
	public static string WORLD_FLAGSET					= ms_strCustomSerializeDir + "World/World_FlagSet";
	public static string WORLD_RESOURCE_DETAIL			= ms_strCustomSerializeDir + "World/World_Resource_detail";
	public static string WORLD_HIDEOUT					= ms_strCustomSerializeDir + "World/World_Hideout";

	public static string CHALLENGE_PATH					= ms_strCustomSerializeDir + "Challenge/Challenge";
	public static string CHALLENGE_RECOMMEND_PATH		= ms_strCustomSerializeDir + "Challenge/Challenge_list";
	public static string CHALLENGE_COMPLETE_PATH		= ms_strCustomSerializeDir + "Challenge/Challenge_complete";
	/// <summary>
	/// The only value here not joined with a prefix or the base path. It is fixed text containing
	/// spaces, not a relative table path.
	/// </summary>
	public static string DOWNLOAD_MOVIE					= "Download Play Movie";
	/// <summary>
	/// Store/ also holds item_AccPurchaseReward, declared near the end of the class.
	/// </summary>
	public static string STORE_URL						= ms_strCustomSerializeDir + "Store/item_shop";
	public static string EXCHANGE_SHOP_URL				= ms_strCustomSerializeDir + "Store/ExchangeShop";

	/// <summary>
	/// The general and awakening tables are in Char/, while evolution_exp sits directly under the
	/// prefix as "customserialize/evolution_exp".
	/// </summary>
	public static string GENERALINFO_PATH				= ms_strCustomSerializeDir + "Char/general_info";
	public static string GENERAL_AWAKENINGINFO_PATH		= ms_strCustomSerializeDir + "Char/general_awakening_info";
	public static string EVOLUTIONEXP_PATH				= ms_strCustomSerializeDir + "evolution_exp";

	public static string BOXITEM_DETAIL_URL				= ms_strCustomSerializeDir + "item/item_box_detail";
	public static string TICKETITEM_DETAIL_URL			= ms_strCustomSerializeDir + "item/item_ticket_detail";
	public static string EVENT_URL						= ms_strCustomSerializeDir + "event/event_schedule_info";

	public static string GROWTHEVENT_URL				= ms_strCustomSerializeDir + "event/growth_plan";
	public static string GROWTHEVENT2_URL				= ms_strCustomSerializeDir + "event/growth_plan_2";

	public static string GUILDREWARD_URL				= ms_strCustomSerializeDir + "guild/guild_Killpoint_reward";

	/// <summary>
	/// The field name differs from the file it points to: this resolves to
	/// "customserialize/Enthrone/Enthrone_PvPPMarket".
	/// </summary>
	public static string PVPSHOP_URL					= ms_strCustomSerializeDir + "Enthrone/Enthrone_PvPPMarket";
	public static string MAXACTIONPOWER_URL				= ms_strCustomSerializeDir + "Territory/actionpower";
	public static string GOOGLEACHIEVEMENT_URL			= ms_strCustomSerializeDir + "googleachievement";
	/// <summary>
	/// StoryMode/ holds seven tables. STORYMODE_COST_PATH resolves to storymode_gold_cost, not to a
	/// file named after the field.
	/// </summary>
	public static string STORYMODE_INFO_PATH			= ms_strCustomSerializeDir + "StoryMode/storymode_info";
	public static string STORYMODE_DETAIL_PATH			= ms_strCustomSerializeDir + "StoryMode/storymode_detail";
	public static string STORYMODE_REWARD_PATH			= ms_strCustomSerializeDir + "StoryMode/storymode_reward";
	public static string STORYMODE_RANK_PATH			= ms_strCustomSerializeDir + "StoryMode/storymode_rank";
	public static string STORYMODE_COST_PATH			= ms_strCustomSerializeDir + "StoryMode/storymode_gold_cost";
	public static string STORYMODE_DIRECTING_PATH		= ms_strCustomSerializeDir + "StoryMode/storymode_directing";
	public static string STORYMODE_DIRECTINGMAIN_PATH	= ms_strCustomSerializeDir + "StoryMode/storymode_directing_main";
	public static string GENERAL_GRADE_INFO_PATH		= ms_strCustomSerializeDir + "Char/general_grade_info";
	public static string GENERAL_RELATIONSHIP_INFO_PATH	= ms_strCustomSerializeDir + "Char/general_relationship_info";
	/// <summary>
	/// This points to Magic/magic_kind, which is a different file from MAGICKIND_INFO_PATH's
	/// Char/magickind_Info.
	/// </summary>
	public static string GENERAL_MAGIC_KIND_PATH		= ms_strCustomSerializeDir + "Magic/magic_kind";
	public static string GENERAL_MAGIC_DETAIL_PATH		= ms_strCustomSerializeDir + "Magic/magic_detail";
	public static string GENERAL_PASSIVE_INFO_PATH		= ms_strCustomSerializeDir + "Char/passivekind_Info";
	public static string ALTAR_PATH						= ms_strCustomSerializeDir + "Territory/altar_detail";
	public static string CLASSIFICATION_PATH			= ms_strCustomSerializeDir + "common_classification";

	/// VIP
	public static string VIP_DETAIL_PATH				= ms_strCustomSerializeDir + "VIP/VIP_Detail";
	public static string VIP_DAILY_PATH					= ms_strCustomSerializeDir + "VIP/VIP_daily_reward_info";
	/// <summary>
	/// VIP_EXP_PATH resolves to "customserialize/VIP/VIP_Info", not to a file named after the
	/// field.
	/// </summary>
	public static string VIP_EXP_PATH					= ms_strCustomSerializeDir + "VIP/VIP_Info";

	public static string SOLDIER_ACTIVATE_INFO_PATH		= ms_strCustomSerializeDir + "Soldier/soldier_activate_info";

	/// <summary>
	/// The guild constant table sits directly under the prefix, while the skill, store and reward
	/// tables are in Guild/.
	/// </summary>
	public static string NEWGUILD_CONSTANT_PATH			= ms_strCustomSerializeDir + "newguild_constant";
	public static string NEWGUILD_SKILL_KIND_PATH		= ms_strCustomSerializeDir + "Guild/guild_skill_kind";
	public static string NEWGUILD_SKILL_DETAIL_PATH		= ms_strCustomSerializeDir + "Guild/guild_skill_detail";
	/// <summary>
	/// Despite the NEWGUILD name, this resolves into Territory/, giving
	/// "customserialize/Territory/deplomaccy_detail".
	/// </summary>
	public static string NEWGUILD_SUPPORT_PATH			= ms_strCustomSerializeDir + "Territory/deplomaccy_detail";
	public static string NEWGUILD_STORE_PATH			= ms_strCustomSerializeDir + "Guild/guild_store_info";
	public static string NEWGUILD_GUILDGIVEREWARD_PATH	= ms_strCustomSerializeDir + "Guild/guild_give_reward";

	public static string MAGICKIND_INFO_PATH			= ms_strCustomSerializeDir + "Char/magickind_Info";

	public static string RECRUITPUBNOTIFY_PATH			= ms_strCustomSerializeDir + "Recruit/recruit_pub_notify";

	public static string SOLDIER_SPEECH_PATH			= ms_strCustomSerializeDir + "Soldier/soldier_speech";

	public static string TERRITORY_THIEF_PATH			= ms_strCustomSerializeDir + "Territory/territory_thief";
	public static string TERRITORY_THIEF_LOCATION_PATH	= ms_strCustomSerializeDir + "Territory/territory_thief_location";

	public static string BUFF_KIND_PATH					= ms_strCustomSerializeDir + "Buff/buff_kind";
	public static string BUFF_DETAIL_PATH				= ms_strCustomSerializeDir + "Buff/buff_detail";
	public static string BUFF_STATE_PATH				= ms_strCustomSerializeDir + "Buff/buff_state";

	/// <summary>
	/// The three talk tables are numbered in declaration order: CHAR_TALK_WI_PATH goes to
	/// char_talk_1, CHAR_TALK_CHOK_PATH to char_talk_2 and CHAR_TALK_O_PATH to char_talk_3.
	/// </summary>
	public static string CHAR_TALK_WI_PATH				= ms_strCustomSerializeDir + "Char/char_talk_1";
	public static string CHAR_TALK_CHOK_PATH			= ms_strCustomSerializeDir + "Char/char_talk_2";
	public static string CHAR_TALK_O_PATH				= ms_strCustomSerializeDir + "Char/char_talk_3";

	public static string SEASON_INFO_PATH				= ms_strCustomSerializeDir + "Season_info";

	public static string MAIL_DETAIL_PATH				= ms_strCustomSerializeDir + "Mail/Mail_detail";

	/// <summary>
	/// Resolves to "customserialize/Gmtool/Unity_LanguageType".
	/// </summary>
	public static string COUNTRY_LANGUAGE_PATH			= ms_strCustomSerializeDir + "Gmtool/Unity_LanguageType";

	public static string DOMAIN_PATH					= ms_strCustomSerializeDir + "domain";

	public static string MONSTER_INFO_PATH				= ms_strCustomSerializeDir + "Char/monster_info";

	public static string INVADE_MONSTER_PATH			= ms_strCustomSerializeDir + "World/Invade_Monster";

	/// <summary>
	/// The Enthrone constant, buff, castle and explore-reward tables all share Enthrone/, together
	/// with the PvP market table declared earlier.
	/// </summary>
	public static string ENTHRONE_CONSTANT_PATH			= ms_strCustomSerializeDir + "Enthrone/Enthrone_constant";
	public static string ENTHRONE_BUFF_PATH				= ms_strCustomSerializeDir + "Enthrone/Enthrone_Buff";
	public static string ENTHRONE_CASTLE_INFO_PATH		= ms_strCustomSerializeDir + "Enthrone/Enthrone_Castleinfo";

	public static string ENTHRONE_EXPLORE_REWARD_PATH	= ms_strCustomSerializeDir + "Enthrone/Enthrone_Explore_reward";

	public static string WORLD_DEATH_LAND_PENALTY_PATH	= ms_strCustomSerializeDir + "World/World_DeathLand_Penalty";

	/// <summary>
	/// MGMG/ holds seven tables. MGMG_NORMAL_QUEST_PATH resolves to MGMG_Quest and
	/// MGMG_SPECIAL_QUEST_PATH resolves to MGMG_SpecialQuest.
	/// </summary>
	public static string MGMG_FRIENDSHIPINFO_PATH		= ms_strCustomSerializeDir + "MGMG/MGMG_FriendShip_Info";
	public static string MGMG_INFO_PATH					= ms_strCustomSerializeDir + "MGMG/MGMG_Info";
	public static string MGMG_NORMAL_QUEST_PATH			= ms_strCustomSerializeDir + "MGMG/MGMG_Quest";
	public static string MGMG_SPECIAL_QUEST_PATH		= ms_strCustomSerializeDir + "MGMG/MGMG_SpecialQuest";
	public static string MGMG_QUEST_DETAIL_PATH			= ms_strCustomSerializeDir + "MGMG/MGMG_Quest_Detail";
	public static string MGMG_SPECIAL_QUEST_DETAIL_PATH	= ms_strCustomSerializeDir + "MGMG/MGMG_SpecialQuest_Detail";
	public static string MGMG_BUFF_PATH					= ms_strCustomSerializeDir + "MGMG/MGMG_Buff";

	/// <summary>
	/// Resolves to "customserialize/MoohoneSkill/moohon_skill_kind": the folder and the file name
	/// are spelled differently.
	/// </summary>
	public static string EVOLUTION_SKILL_KIND_PATH		= ms_strCustomSerializeDir + "MoohoneSkill/moohon_skill_kind";
	public static string EVOLUTION_SKILL_DETAIL_PATH	= ms_strCustomSerializeDir + "MoohoneSkill/moohon_skill_detail";

	/// <summary>
	/// Both magic-level tables are in Char/, for example "customserialize/Char/magicLevel_cost".
	/// </summary>
	public static string MAGICLEVEL_INFO_PATH			= ms_strCustomSerializeDir + "Char/magicLevel_Info";
	public static string MAGICLEVEL_COST_PATH			= ms_strCustomSerializeDir + "Char/magicLevel_cost";

	public static string EVENT_REWARD_PATH				= ms_strCustomSerializeDir + "Event/Event_Reward";
	public static string RANKING_EVENT_PATH				= ms_strCustomSerializeDir + "Event/ranking_event";

	// 스탯
	public static string GENERAL_STAT_VALUE_PATH			= ms_strCustomSerializeDir + "general_stat_value";
	/// <summary>
	/// The two general stat tables sit directly under the prefix, while
	/// FORGE_GENERAL_STAT_VALUE_PATH resolves into Item/.
	/// </summary>
	public static string GENERAL_ADDSTAT_VALUE_PATH			= ms_strCustomSerializeDir + "general_addstat_value";
	public static string FORGE_GENERAL_STAT_VALUE_PATH		= ms_strCustomSerializeDir + "Item/item_forge_general_stat_value";

	// 길드 깃발
	public static string GUILD_FLAG_PATH					= ms_strCustomSerializeDir + "Guild/guild_Flag";

	// PVP
	public static string PVP_BATTLE_REWARD_PATH				= ms_strCustomSerializeDir + "PVP/pvp_battle_reward";
	/// <summary>
	/// PVP/ holds six tables. PVP_USECOST_PATH resolves to pvp_usercost.
	/// </summary>
	public static string PVP_RANKING_PATH					= ms_strCustomSerializeDir + "PVP/pvp_ranking";
	public static string PVP_RANKING_REWARD_PATH			= ms_strCustomSerializeDir + "PVP/pvp_rankingreward";
	public static string PVP_USECOST_PATH					= ms_strCustomSerializeDir + "PVP/pvp_usercost";
	public static string PVP_WORSHIP_REWARD_PATH			= ms_strCustomSerializeDir + "PVP/pvp_worshipreward";
	public static string PVP_BATTLE_BG_PATH					= ms_strCustomSerializeDir + "PVP/pvp_battlebg";

	/// <summary>
	/// GuildBuilding/ holds these seven tables. Their field names carry no _PATH or _URL suffix.
	/// </summary>
	public static string GUILDBUILDING_BUILD_INFO			= ms_strCustomSerializeDir + "GuildBuilding/guildbuilding_build_info";
	public static string GUILDBUILDING_KIND					= ms_strCustomSerializeDir + "GuildBuilding/guildbuilding_kind";
	public static string GUILDBUILDING_DETAIL				= ms_strCustomSerializeDir + "GuildBuilding/guildbuilding_detail";
	public static string GUILDBUILDING_SKILL_KIND			= ms_strCustomSerializeDir + "GuildBuilding/guildbuilding_skill_kind";
	public static string GUILDBUILDING_SKILL_DETAIL			= ms_strCustomSerializeDir + "GuildBuilding/guildbuilding_skill_detail";
	public static string GUILDBUILDING_WAREHOUSE			= ms_strCustomSerializeDir + "GuildBuilding/guildbuilding_warehouse";
	public static string GUILDBUILDING_WATCHTOWER			= ms_strCustomSerializeDir + "GuildBuilding/guildbuilding_watchtower";

	/// <summary>
	/// Resolves to "customserialize/Store/item_AccPurchaseReward".
	/// </summary>
	public static string ITEM_ACCPURCHASEREWARD_PATH		= ms_strCustomSerializeDir + "Store/item_AccPurchaseReward";
	public static string ITEM_BATTLEPOWERRATE_PATH			= ms_strCustomSerializeDir + "Item/item_battlepower_rate";

	/// <summary>
	/// Both NPC castle tables share NpcCastle/, for example
	/// "customserialize/NpcCastle/Npc_Castle_Guild_Info".
	/// </summary>
	public static string NPC_CASTLE_INFO_PATH				= ms_strCustomSerializeDir + "NpcCastle/Npc_Castle_Info";
	public static string NPC_GUILD_INFO_PATH				= ms_strCustomSerializeDir + "NpcCastle/Npc_Castle_Guild_Info";

	/// <summary>
	/// Recruit/ also holds recruit_refresh and recruit_pub_notify, declared earlier.
	/// </summary>
	public static string RECRUIT_PICKUP_RATE_INFO_PATH		= ms_strCustomSerializeDir + "Recruit/recruit_pickup_rate";

	/// <summary>
	/// Returns NrGlobalReference.Instance.basePath as it is at the time of the call, so callers get
	/// the current value. WorldRPPathURL is the exception: it captured the value once at
	/// initialization.
	/// </summary>
	public static string WebData()
	{
		return NrGlobalReference.Instance.basePath;
	}
	
	/// <summary>
	/// Read on every access rather than cached, so a change to useXMLBundle on the global reference
	/// shows up for the next reader. There is no setter, so the flag can only be changed there.
	/// </summary>
	public static bool	ms_bXMLBUNDLE
	{
		get
		{
			return NrGlobalReference.Instance.useXMLBundle;
		}
	}
	
	/// <summary>
	/// Works like ms_bXMLBUNDLE but returns useVALDATECBundle. The property and the flag have
	/// different names, so searching for one will not find the other.
	/// </summary>
	public static bool	ms_bNDTBUNDLE
	{
		get
		{
			return NrGlobalReference.Instance.useVALDATECBundle;
		}
	}
	
	//xml번들 경로는 asset아래의 경로와 같게 한다.
	public static string XMLBundlePath()
	{
		// Returns the same literal as XMLPath. The two methods are separate, so changing one
		// leaves the other returning "xml/".
		return "xml/";
	}
	
	/// <summary>
	/// Unlike the table paths above, the XML directory comes from a method. It is produced on each
	/// call and does not depend on type-initialization order.
	/// </summary>
	public static string XMLPath()
	{
		return "xml/";
	}
		
}

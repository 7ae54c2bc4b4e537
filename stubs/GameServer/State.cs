// Stand-in for the game's servers: what they keep (the accounts, their avatars), in memory and,
// when a file is named, saved to it after each change and read back at the next start.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
    public class Avatar
    {
        public long CID { get; set; }
        public string Name { get; set; }
        public byte Country { get; set; }
        public int CharKind { get; set; }
        /// <summary>The account's slot, 1 to NrCharAccountInfo.MAX_CHAR_SLOT.</summary>
        public int Slot { get; set; }
        public byte Level { get; set; }
        public long LastLoginTime { get; set; }
        /// <summary>Unix seconds, as the client's server time counts.</summary>
        public long CreateDate { get; set; }
        public List<Mail> Mails { get; set; } = new List<Mail>();
        /// <summary>The day (unix seconds at its start, UTC) of MailsSent, the mails sent that day.</summary>
        public long MailDay { get; set; }
        public int MailsSent { get; set; }
        /// <summary>Whether the mails a new avatar finds ([standin_mail]) were put in its mailbox.</summary>
        public bool MailsGiven { get; set; }
        /// <summary>The reports of the fights the avatar fought, newest last.</summary>
        public List<WarReport> WarReports { get; set; } = new List<WarReport>();
        /// <summary>True once the avatar has been given what a new avatar starts with (its first entering).</summary>
        public bool Started { get; set; }
        public List<Building> Buildings { get; set; } = new List<Building>();
        /// <summary>The kinds (Building.Unique) of the buildings the avatar has entered once.</summary>
        public List<int> EnteredBuildings { get; set; } = new List<int>();
        public List<Item> Items { get; set; } = new List<Item>();
        /// <summary>The push options the options window last sent (System_Config_Dlg.PushOption: 1 on), none until then.</summary>
        public List<short> PushOptions { get; set; } = new List<short>();
        public List<General> Generals { get; set; } = new List<General>();
        public Colosseum Colosseum { get; set; } = new Colosseum();
        /// <summary>The territory's expansion areas (territory_expansion's index) the avatar has opened.</summary>
        public List<int> OpenAreas { get; set; } = new List<int>();
        /// <summary>The staff office's researches done, and the one at work (null for none).</summary>
        public List<Research> Researches { get; set; } = new List<Research>();
        public Research ResearchWork { get; set; }
        /// <summary>The tutorial step the client saved last (0: a new avatar's).</summary>
        public int TutorialStep { get; set; }
        /// <summary>The watched game dramas' bits, 63 an element, as the client's GameDramaFlag lays them out.</summary>
        public List<long> GameDramaFlags { get; set; } = new List<long>();
        public Pub Pub { get; set; } = new Pub();
        /// <summary>The pick-up gacha's cards (PICKUP_GACHA_INFO: the slot and the general kind, shown once drawn).</summary>
        public List<PickupCard> PickupCards { get; set; } = new List<PickupCard>();
        public List<Soldier> Soldiers { get; set; } = new List<Soldier>();
        /// <summary>The soldiers fights have wounded, by kind, and the medical corps' cure at work (null for none).</summary>
        public List<Soldier> Wounded { get; set; } = new List<Soldier>();
        public Cure Cure { get; set; }
        /// <summary>True once the avatar has been given the soldiers a new one starts with.</summary>
        public bool SoldiersGiven { get; set; }
        /// <summary>Whether the avatar's castle stands on the world map yet, at CastleX, CastleY (cells).</summary>
        public bool HasCastle { get; set; }
        public int CastleX { get; set; }
        public int CastleY { get; set; }
        /// <summary>The avatar's marches on the world map, under way or coming home.</summary>
        public List<March> Marches { get; set; } = new List<March>();
        public List<ChallengeProgress> Challenges { get; set; } = new List<ChallengeProgress>();
        public int[] ChallengeCompleteRewarded { get; set; } = new int[6];
        public long ChallengeDay { get; set; }
        public long ChallengeWeek { get; set; }
        public List<StoryRecord> Stories { get; set; } = new List<StoryRecord>();
        public StoryFight StoryFight { get; set; }
        public List<Expedition> Expeditions { get; set; } = new List<Expedition>();
        /// <summary>The user dungeons open for the avatar: the dungeon's unique by its warp mode (occupy, infinity tower).</summary>
        public Dictionary<int, long> Dungeons { get; set; } = new Dictionary<int, long>();
        public long ActionPower { get; set; } = -1;
        /// <summary>The quests the avatar has accepted and not yet turned in or given up.</summary>
        public List<QuestProgress> Quests { get; set; } = new List<QuestProgress>();
        /// <summary>The avatar's record of each quest group it has turned a quest of in.</summary>
        public List<QuestGroupRecord> QuestGroups { get; set; } = new List<QuestGroupRecord>();
        /// <summary>The avatar's part in the events: attendance, rewards taken, coupons, friends.</summary>
        public AvatarEvents Events { get; set; } = new AvatarEvents();
        /// <summary>The trader's eight offers at the dock, a bought one emptied (item 0).</summary>
        public List<TradeOffer> TradeOffers { get; set; } = new List<TradeOffer>();
        /// <summary>When the offers were set, and when they are set anew by themselves (unix seconds).</summary>
        public long TradeSetTime { get; set; }
        public long TradeRefreshTime { get; set; }
        /// <summary>The refreshes asked for since the offers were last set by themselves.</summary>
        public int TradeRefreshCount { get; set; }
        /// <summary>The exchange shop's goods the avatar exchanged for, each when (unix seconds).</summary>
        public List<ExchangeBuy> ExchangeBuys { get; set; } = new List<ExchangeBuy>();
        /// <summary>The cash store's products the avatar bought (Goods: the product), each when (unix seconds).</summary>
        public List<ExchangeBuy> CashBuys { get; set; } = new List<ExchangeBuy>();
        /// <summary>The month (1-12) of GoldRewardNum, the gold purchase rewards taken in it.</summary>
        public int GoldRewardMonth { get; set; }
        public int GoldRewardNum { get; set; }
        /// <summary>The avatar's VIP experience, the end of its VIP buff (unix seconds), the days in a row it entered and the day it last entered (unix seconds at its start, UTC).</summary>
        public long VipExp { get; set; }
        public long VipBuffTime { get; set; }
        public int VipDaily { get; set; }
        public long VipDay { get; set; }
    }

    /// <summary>An exchange made at the exchange shop, or a product bought: the goods and when (unix seconds).</summary>
    public class ExchangeBuy
    {
        public long Goods { get; set; }
        public long Time { get; set; }
    }

    /// <summary>An offer of the trader: the item and count, the item and count it costs, the price it is shown against, special, its slot's colour.</summary>
    public class TradeOffer
    {
        public int Item { get; set; }
        public int Count { get; set; }
        public int PriceItem { get; set; }
        public int Price { get; set; }
        public int ViewCash { get; set; }
        public bool Special { get; set; }
        public short Color { get; set; }
    }

    /// <summary>A quest under way: its unique and group, the grade it was accepted at and its three conditions' counts.</summary>
    public class QuestProgress
    {
        public string Unique { get; set; }
        public int Group { get; set; }
        public int Grade { get; set; }
        public long[] Counts { get; set; } = new long[3];
        /// <summary>Unix seconds it was accepted at.</summary>
        public long Time { get; set; }
    }

    /// <summary>A quest group's record: the last quest of it turned in, the grades, whether all of it is done.</summary>
    public class QuestGroupRecord
    {
        public int Group { get; set; }
        public string LastQuest { get; set; }
        public int CurrentGrade { get; set; }
        public int LastGrade { get; set; }
        public bool Cleared { get; set; }
    }

    /// <summary>The avatar's pub: the generals on offer, the refreshes paid since the last free one and when the offer is drawn anew.</summary>
    public class Pub
    {
        public List<PubOffer> Offers { get; set; } = new List<PubOffer>();
        public short RefreshCount { get; set; }
        /// <summary>Unix seconds.</summary>
        public long NextRefresh { get; set; }
    }

    /// <summary>A general on offer at the pub (TIMESHOP_INFODATA).</summary>
    public class PubOffer
    {
        public long IDX { get; set; }
        public int Kind { get; set; }
        public int Grade { get; set; }
        public int Rate { get; set; }
        public int Price { get; set; }
        public bool Bought { get; set; }
    }

    public class PickupCard
    {
        public int Slot { get; set; }
        public int Kind { get; set; }
        public bool Drawn { get; set; }
    }

    /// <summary>A cure of wounded soldiers: when it is over (unix seconds), its time, the building it started from and its soldiers.</summary>
    public class Cure
    {
        public long CompleteTime { get; set; }
        public long TotalTime { get; set; }
        public long BuildingID { get; set; }
        public List<Soldier> Soldiers { get; set; } = new List<Soldier>();
    }

    /// <summary>Soldiers of a kind the avatar keeps, and the general they follow (0: none).</summary>
    public class Soldier
    {
        public int Kind { get; set; }
        public int Count { get; set; }
        public long GeneralID { get; set; }
    }

    /// <summary>An evolution skill slot of a general: the skill and its level.</summary>
    public class EvolutionSkill
    {
        public int Id { get; set; }
        public short Level { get; set; }
    }

    /// <summary>An avatar's progress on one challenge goal (group, code, target) and the rewards taken, a bit an order.</summary>
    public class ChallengeProgress
    {
        public short Group { get; set; }
        public int Type { get; set; }
        public int Target { get; set; }
        public long Value { get; set; }
        public long RewardFlag { get; set; }
    }

    /// <summary>An avatar's record of one story: each mission's clear rank (3 bits a mission, LEVEL1 apart) and each difficulty's all-clear step.</summary>
    public class StoryRecord
    {
        public int Unique { get; set; }
        public long EachPassInfo { get; set; }
        public long EachPassInfoExpand { get; set; }
        public short PassStep { get; set; }
    }

    /// <summary>The story battle fought last: its mission, its reward cards (reward table indexes) and those taken.</summary>
    public class StoryFight
    {
        public short Difficulty { get; set; }
        public int Unique { get; set; }
        public short Index { get; set; }
        public List<short> Cards { get; set; } = new List<short>();
        public List<short> Taken { get; set; } = new List<short>();
    }

    /// <summary>An expedition of the avatar: its row, when it comes back (client ticks; 0 while not out), the generals sent, its cool time.</summary>
    public class Expedition
    {
        public int Unique { get; set; }
        public int Group { get; set; }
        public long CompleteTime { get; set; }
        public long[] Generals { get; set; } = new long[3];
        public long CoolTime { get; set; }
    }

    /// <summary>A general the avatar holds: its kind, level, grade, place and soldiers.</summary>
    public class General
    {
        public long ID { get; set; }
        public int Kind { get; set; }
        public int Level { get; set; } = 1;
        public int Grade { get; set; }
        /// <summary>Its place in the avatar's line-up (0 for none).</summary>
        public int Position { get; set; }
        public int SoldierKind { get; set; }
        public int Soldiers { get; set; }
        public long Exp { get; set; }
        /// <summary>The experience another of its kind recruited gave it towards its next grade.</summary>
        public long EvolutionExp { get; set; }
        /// <summary>The generals in its sub slots (0: empty), NrGeneral.MAX_SUBGENERAL of them.</summary>
        public long[] SubGenerals { get; set; } = new long[5];
        public int SkillLevel { get; set; } = 1;
        public int PassiveLevel { get; set; } = 1;
        /// <summary>The souls (moohon) it keeps, which its evolution skills are learned with.</summary>
        public int Souls { get; set; }
        /// <summary>Its evolution skill slots, as its kind's charkind_info row lists them.</summary>
        public List<EvolutionSkill> EvolutionSkills { get; set; } = new List<EvolutionSkill>();
    }

    /// <summary>The avatar's colosseum: its team, the day's and all fights, the fight reported, the reward cards and the history.</summary>
    public class Colosseum
    {
        public long[] Team { get; set; } = new long[5];
        /// <summary>The day (unix seconds at its start, UTC) of BattleCnt, the fights fought that day.</summary>
        public long BattleDay { get; set; }
        public int BattleCnt { get; set; }
        public int StaticBattleCnt { get; set; }
        public int WinCnt { get; set; }
        /// <summary>The enemy of the fight whose teams were asked for and whose result is not yet set.</summary>
        public long TargetCID { get; set; }
        public List<ColosseumReward> Rewards { get; set; } = new List<ColosseumReward>();
        public List<ColosseumHistory> History { get; set; } = new List<ColosseumHistory>();
    }

    public class ColosseumReward
    {
        /// <summary>The reward's column in its pvp_battle_reward row.</summary>
        public int Index { get; set; }
        public long Unique { get; set; }
        public int Num { get; set; }
        public bool Taken { get; set; }
    }

    public class ColosseumHistory
    {
        public long CID { get; set; }
        public long TargetCID { get; set; }
        public int BeforeRanking { get; set; }
        public int AfterRanking { get; set; }
        public bool Win { get; set; }
        public long Time { get; set; }
    }

    /// <summary>
    /// A building of the avatar's territory, as the client's Protocol.Plugin.Define.Building holds
    /// it; times are unix seconds (0: none), sent as the seconds left.
    /// </summary>
    public class Building
    {
        public long ID { get; set; }
        /// <summary>The building kind (the building_kind table's index).</summary>
        public int Unique { get; set; }
        /// <summary>The territory cell it stands on (the territory_cell table's index).</summary>
        public int Cell { get; set; }
        public byte Level { get; set; }
        public byte Status { get; set; }
        public long BuildEnd { get; set; }
        /// <summary>When what it makes is next ready to collect.</summary>
        public long CollectEnd { get; set; }
        /// <summary>When it was last collected from.</summary>
        public long LastCollect { get; set; }
        public long AssignGeneralID { get; set; }
        public long AssignTime { get; set; }
        public long WorkGeneralID { get; set; }
        public long MakeUnique { get; set; }
        public int MakeNum { get; set; }
        public long AccelStart { get; set; }
        public long AccelEnd { get; set; }
        public int AccelRate { get; set; }
        /// <summary>The territory's work slot (0-5, the client's TERRITORY_INFO.ai32WorkPos) its work takes; -1 for none.</summary>
        public int WorkPos { get; set; } = -1;
    }

    /// <summary>
    /// A research of the staff office (staffoffice_kind's index) at its level; at work, the level
    /// it leads to, when it is done (unix seconds) and its general.
    /// </summary>
    public class Research
    {
        public long Index { get; set; }
        public int Level { get; set; }
        public long CompleteTime { get; set; }
        public long GeneralID { get; set; }
    }

    /// <summary>An item of the avatar, as the client's Plugin_Item.GameItem holds it.</summary>
    public class Item
    {
        public long ID { get; set; }
        /// <summary>The item kind (the item tables' unique).</summary>
        public long Unique { get; set; }
        /// <summary>The general that wears it (0: none).</summary>
        public long GeneralID { get; set; }
        /// <summary>The bag (Plugin_Item.E_ITEM_POSTYPE) and the slot in it.</summary>
        public byte PosType { get; set; }
        public short Pos { get; set; }
        public int Count { get; set; }
        public long Exp { get; set; }
        public int Level { get; set; }
        public short Rank { get; set; }
        public long EndTime { get; set; }
        public byte Seal { get; set; }
        public short Reinforce { get; set; }
        /// <summary>The buffs of its options (Plugin_Item.ItemOption.m_BuffUnique), up to five.</summary>
        public List<long> Options { get; set; } = new List<long>();
    }

    public class Mail
    {
        public long ID { get; set; }
        public int Type { get; set; }
        public int SubType { get; set; }
        public string From { get; set; }
        public string Text { get; set; }
        /// <summary>Unix seconds, as the client's server time counts.</summary>
        public long SentTime { get; set; }
        public long ExpiryTime { get; set; }
        public bool Read { get; set; }
        /// <summary>The items the mail holds, up to five, and whether they were taken.</summary>
        public List<MailItem> Items { get; set; } = new List<MailItem>();
        public bool ItemsTaken { get; set; }
    }

    public class MailItem
    {
        public long ID { get; set; }
        public long Unique { get; set; }
        public int Num { get; set; }
        public int Level { get; set; }
    }

    /// <summary>
    /// A report of a fight, as one side keeps it: its WAR_HISTORY_TYPE, whether this side attacked
    /// and won, the time (unix seconds, as the client reads it), each side's leader and the units
    /// that fought.
    /// </summary>
    public class WarReport
    {
        public long ID { get; set; }
        public byte HistoryType { get; set; }
        public bool Attack { get; set; }
        public bool Win { get; set; }
        public long Time { get; set; }
        public bool Read { get; set; }
        public List<WarSide> Sides { get; set; } = new List<WarSide>();
        public List<WarUnit> Units { get; set; } = new List<WarUnit>();
        /// <summary>A scout report's: the castle's cell, its generals, the soldiers and the four resources seen.</summary>
        public int SeenX { get; set; }
        public int SeenY { get; set; }
        public int SeenGenerals { get; set; }
        public List<Soldier> SeenSoldiers { get; set; } = new List<Soldier>();
        public List<int> SeenResources { get; set; } = new List<int>();
    }

    /// <summary>One side of a fight: its leader and the totals of its units.</summary>
    public class WarSide
    {
        public long CID { get; set; }
        public string Name { get; set; }
        public int PortraitKind { get; set; }
        public int Level { get; set; }
        public bool Attack { get; set; }
        public bool Win { get; set; }
        public int Kill { get; set; }
        public int Wound { get; set; }
        public int Alive { get; set; }
        public int Dead { get; set; }
        public int LoseBP { get; set; }
        /// <summary>A castle fight's: the side's castle cell.</summary>
        public int CastleX { get; set; }
        public int CastleY { get; set; }
    }

    /// <summary>A unit that fought: a general (CharType 1) and the soldiers it led, alive or dead after.</summary>
    public class WarUnit
    {
        public long CID { get; set; }
        public string Name { get; set; }
        public bool Attack { get; set; }
        public byte CharType { get; set; }
        public int GeneralKind { get; set; }
        public int SolKind { get; set; }
        public int Alive { get; set; }
        public int Wound { get; set; }
        public int Dead { get; set; }
    }

    /// <summary>
    /// A guild: its names and message, its master and members (with their guild ranks), the
    /// avatars waiting for an answer to their application, its join settings, fund and military
    /// points, and its researched skills.
    /// </summary>
    public class Guild
    {
        public long ID { get; set; }
        public string Name { get; set; }
        public string ShortName { get; set; }
        public string Message { get; set; }
        /// <summary>Unix seconds, as the client's server time counts.</summary>
        public long CreateDate { get; set; }
        public long Fund { get; set; }
        public long MilitaryPoint { get; set; }
        public bool AutoJoin { get; set; }
        public int JoinLimitLevel { get; set; }
        public long JoinLimitMilitaryPoint { get; set; }
        public List<GuildMember> Members { get; set; } = new List<GuildMember>();
        public List<GuildApplicant> Applicants { get; set; } = new List<GuildApplicant>();
        public List<GuildSkill> Skills { get; set; } = new List<GuildSkill>();
        public List<GuildSupportReq> SupportReqs { get; set; } = new List<GuildSupportReq>();
        /// <summary>The guild's chat, oldest first: the lines its members said (GS_NEWGUILD_CHAT_GET_REQ reads the last ones).</summary>
        public List<GuildChat> Chats { get; set; } = new List<GuildChat>();
        /// <summary>The flag its master or sub-master set (null: none yet, the basic flag shows).</summary>
        public GuildFlag Flag { get; set; }
        /// <summary>The flag parts (guild_flag IDX) the guild bought with its points.</summary>
        public List<int> BoughtFlags { get; set; } = new List<int>();
        /// <summary>The guild's buildings on the world map.</summary>
        public List<GuildBuilding> Buildings { get; set; } = new List<GuildBuilding>();
        /// <summary>The joint attacks its members gathered; their troops are the marches of each (March.AllyBattleID).</summary>
        public List<GuildGathering> Gatherings { get; set; } = new List<GuildGathering>();
    }

    /// <summary>
    /// A joint attack a member set on another avatar's castle: its leader, its target, when its
    /// gathering ends (unix seconds) and the soldiers it takes at most.
    /// </summary>
    public class GuildGathering
    {
        public long ID { get; set; }
        public long LeaderCID { get; set; }
        public long TargetCID { get; set; }
        public int TargetX { get; set; }
        public int TargetY { get; set; }
        public int GatherMinute { get; set; }
        public long EndTime { get; set; }
        public int GatherSolNum { get; set; }
    }

    /// <summary>
    /// A guild building: its row (guildbuilding_build_info's unique and level), its cell, when its
    /// building began and how long it takes; what each member stores in it, by CID.
    /// </summary>
    public class GuildBuilding
    {
        public long ID { get; set; }
        public int Unique { get; set; }
        public int Level { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public int HP { get; set; }
        public long BuildStart { get; set; }
        public int BuildSeconds { get; set; }
        public List<GuildWarehouseSave> Saves { get; set; } = new List<GuildWarehouseSave>();
    }

    /// <summary>The resources a member keeps in a guild warehouse, and since when.</summary>
    public class GuildWarehouseSave
    {
        public long CID { get; set; }
        public int Rice { get; set; }
        public int Wood { get; set; }
        public int Copper { get; set; }
        public int Iron { get; set; }
        public long SaveTime { get; set; }
    }

    /// <summary>A guild's flag: its flag and pattern parts (guild_flag IDX) with their hues, and its edge.</summary>
    public class GuildFlag
    {
        public int FlagIDX { get; set; }
        public short FlagHue { get; set; }
        public int PatternIDX { get; set; }
        public short PatternHue { get; set; }
        public byte EdgeLock { get; set; }
        public short EdgeHue { get; set; }
    }

    /// <summary>A line of a guild's chat: who said it, when and what.</summary>
    public class GuildChat
    {
        public long CID { get; set; }
        public string Name { get; set; }
        /// <summary>Unix seconds.</summary>
        public long Time { get; set; }
        /// <summary>CHAT_TYPE of the line.</summary>
        public int Type { get; set; }
        public string Text { get; set; }
    }

    /// <summary>
    /// A member's call for support on one of its buildings at work: each supporter takes time off
    /// the work, as many as the count left allows.
    /// </summary>
    public class GuildSupportReq
    {
        public long CID { get; set; }
        public long BuildingID { get; set; }
        public int BuildingUnique { get; set; }
        public int BuildingLevel { get; set; }
        /// <summary>NewGuildDefine.eNEWGUILD_SUPPORT_TYPE.</summary>
        public byte SupportType { get; set; }
        public int SupportCount { get; set; }
        public List<long> Supporters { get; set; } = new List<long>();
    }

    /// <summary>A guild skill researched: its experience so far, done once it reaches the skill's maximum.</summary>
    public class GuildSkill
    {
        public int MagicKind { get; set; }
        public int Exp { get; set; }
        public bool Complete { get; set; }
    }

    public class GuildMember
    {
        public long CID { get; set; }
        /// <summary>NewGuildDefine.eNEWGUILD_MEMBER_RANK: 1 initiate ... 5 master.</summary>
        public byte Rank { get; set; }
        public long JoinDate { get; set; }
        public int Contribute { get; set; }
    }

    public class GuildApplicant
    {
        public long CID { get; set; }
        public long ApplyDate { get; set; }
    }

    public class Account
    {
        public long SN { get; set; }
        public string Id { get; set; }
        public string Password { get; set; }
        public int AuthPlatform { get; set; }
        public int WorldID { get; set; }
        public bool Consent { get; set; }
        public bool TermsConsent { get; set; }
        public string PushToken { get; set; } = string.Empty;
        /// <summary>The key of the last sign-in, which the world login must bring back.</summary>
        public string AuthKey { get; set; } = string.Empty;
        /// <summary>The key of the last world login, which the game server's session check must bring back.</summary>
        public int SessionKey { get; set; }
        public long LastCID { get; set; }
        public List<Avatar> Avatars { get; set; } = new List<Avatar>();
        /// <summary>The account's second password, empty while none is set.</summary>
        public string SecondPass { get; set; } = string.Empty;
        /// <summary>The key of the sign-in (AuthKey) in which the second password was last entered (or set).</summary>
        public string SecondPassSignIn { get; set; } = string.Empty;
        /// <summary>The phone the last code for setting the second password was sent to, the code and its end (unix seconds).</summary>
        public string AccreditPhone { get; set; } = string.Empty;
        public string AccreditCode { get; set; } = string.Empty;
        public long AccreditUntil { get; set; }
        /// <summary>The one-time key the customer centre's address was last given with.</summary>
        public string WebOtp { get; set; } = string.Empty;
    }

    /// <summary>The world raid: who found and who finished its boss at each level, and each avatar's contributions.</summary>
    public class Raid
    {
        public List<RaidKill> Discoverers { get; set; } = new List<RaidKill>();
        public List<RaidKill> Finishers { get; set; } = new List<RaidKill>();
        public List<RaidContribution> Contributions { get; set; } = new List<RaidContribution>();
    }

    /// <summary>The avatar that found or finished the raid's boss at a level.</summary>
    public class RaidKill
    {
        public int Level { get; set; }
        public long CID { get; set; }
    }

    /// <summary>What an avatar dealt the raid's boss at a level.</summary>
    public class RaidContribution
    {
        public int Level { get; set; }
        public long CID { get; set; }
        public long Amount { get; set; }
    }

    public class State
    {
        public long NextSN { get; set; } = 1;
        public long NextCID { get; set; } = 1;
        public long NextMailID { get; set; } = 1;
        public long NextWarReportID { get; set; } = 1;
        public long NextGeneralID { get; set; } = 1;
        public long NextItemID { get; set; } = 1;
        /// <summary>The colosseum's ranking: the avatars' CIDs, first rank first.</summary>
        public List<long> ColosseumRanking { get; set; } = new List<long>();
        public long NextGuildID { get; set; } = 1;
        public List<Guild> Guilds { get; set; } = new List<Guild>();
        public long NextBuildingID { get; set; } = 1;
        public List<Account> Accounts { get; set; } = new List<Account>();
        public WorldMap World { get; set; } = new WorldMap();
        /// <summary>The replays of the fights resolved, each by its path under the CDN address (replay/world/yyyymmdd/report id.txt): its text.</summary>
        public Dictionary<string, string> Replays { get; set; } = new Dictionary<string, string>();
        /// <summary>The coupons the stand-in was given (its config's [standin_coupon], or a test's own), each used once.</summary>
        public List<Coupon> Coupons { get; set; } = new List<Coupon>();
        /// <summary>The world raid: who found and who finished its boss at each level, and each avatar's contributions.</summary>
        public Raid Raid { get; set; } = new Raid();

        string m_File;

        public static State Load(string file)
        {
            State state = file != null && File.Exists(file) ? JsonSerializer.Deserialize<State>(File.ReadAllText(file)) : new State();
            state.m_File = file;
            return state;
        }

        /// <summary>Writes the state to its file, if it has one. Callers hold the lock of the state.</summary>
        public void Save()
        {
            if (m_File == null)
                return;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(m_File)));
            File.WriteAllText(m_File, JsonSerializer.Serialize(this, new JsonSerializerOptions { WriteIndented = true }));
        }

        public Account FindAccount(string id) => Accounts.FirstOrDefault(a => a.Id == id);

        public Account FindAccount(long sn) => Accounts.FirstOrDefault(a => a.SN == sn);

        public Account AddAccount(string id, string password, int authPlatform, int worldID)
        {
            Account account = new Account { SN = NextSN++, Id = id, Password = password, AuthPlatform = authPlatform, WorldID = worldID };
            Accounts.Add(account);
            return account;
        }

        public Avatar FindAvatar(string name) =>
            Accounts.SelectMany(a => a.Avatars).FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));

        public Avatar FindAvatar(long cid) => Accounts.SelectMany(a => a.Avatars).FirstOrDefault(c => c.CID == cid);

        public Guild FindGuild(long id) => Guilds.FirstOrDefault(g => g.ID == id);

        /// <summary>The guild the avatar is a member of; null for none.</summary>
        public Guild GuildOf(long cid) => Guilds.FirstOrDefault(g => g.Members.Any(m => m.CID == cid));

        public bool IsNameTaken(string name) =>
            Accounts.Any(a => a.Avatars.Any(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase)));
    }

    /// <summary>A unit standing on the world map: a resource tile, a monster, a throne building or flag, an NPC castle.</summary>
    public class WorldUnit
    {
        public long ID { get; set; }
        /// <summary>Its kind (eWORLDMAP_UNIT_TYPE) and its row in the table of that kind.</summary>
        public int Type { get; set; }
        public long Unique { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public int Level { get; set; }
        public int ResourceType { get; set; }
        /// <summary>What is left on a resource tile; the soldiers left of a monster.</summary>
        public int Amount { get; set; }
        /// <summary>The avatar that placed a flag or holds a throne building.</summary>
        public long OwnerCID { get; set; }
        public long CoolTime { get; set; }
    }

    /// <summary>A march of one of the avatar's generals to a unit of the world map and back.</summary>
    public class March
    {
        public long WarID { get; set; }
        public long GeneralID { get; set; }
        public int WarType { get; set; }
        public long TargetID { get; set; }
        public int TargetType { get; set; }
        public int FromX { get; set; }
        public int FromY { get; set; }
        public int ToX { get; set; }
        public int ToY { get; set; }
        /// <summary>Unix seconds: set out, arrives (or comes home, once State is a return).</summary>
        public long StartTime { get; set; }
        public long ArriveTime { get; set; }
        public int State { get; set; }
        /// <summary>The soldiers sent, by kind, and those still standing.</summary>
        public Dictionary<int, int> Soldiers { get; set; } = new Dictionary<int, int>();
        /// <summary>What the march carries home (item unique and count), once it has won or gathered.</summary>
        public long LoadUnique { get; set; }
        public long LoadNum { get; set; }
        public bool Won { get; set; }
        /// <summary>A scout: it only looks, and comes home with what it saw.</summary>
        public bool Scout { get; set; }
        /// <summary>The resources a march carries to its guild's warehouse to keep there (null: none).</summary>
        public GuildWarehouseSave Saving { get; set; }
        /// <summary>The guild's gathering the march is a troop of (0: none).</summary>
        public long AllyBattleID { get; set; }
    }

    /// <summary>The world map's units and its throne.</summary>
    public class WorldMap
    {
        public long NextUnitID { get; set; } = 1;
        public long NextWarID { get; set; } = 1;
        public long NextAllyBattleID { get; set; } = 1;
        public List<WorldUnit> Units { get; set; } = new List<WorldUnit>();
        /// <summary>The avatar holding the throne (0: none yet) and since when (unix seconds).</summary>
        public long ThroneCID { get; set; }
        public long ThroneSince { get; set; }
    }

    /// <summary>What an avatar has done in the events.</summary>
    public class AvatarEvents
    {
        /// <summary>The daily attendance: the last of the seven days taken (-1 none), the day it was taken (unix seconds at its start) and the rounds of seven done.</summary>
        public int DailyLastIndex { get; set; } = -1;
        public long DailyDay { get; set; }
        public int DailyRounds { get; set; }
        /// <summary>The avatar's friends (CIDs); a request to be one is a mail of FRIEND_REQUEST_MAIL from who asked.</summary>
        public List<long> Friends { get; set; } = new List<long>();
        /// <summary>The opening gift taken; the growth plan's pass bought (GrowthOpen) and the steps taken of the growth events (their IDX).</summary>
        public bool OpenEventTaken { get; set; }
        public bool GrowthOpen { get; set; }
        public List<int> GrowthSteps { get; set; } = new List<int>();
        public List<int> Growth2Steps { get; set; } = new List<int>();
    }

    /// <summary>A coupon: its code, the mail its gift comes in (mail type, text, items) and the avatar that used it (0: none yet).</summary>
    public class Coupon
    {
        public string Code { get; set; }
        public int MailType { get; set; }
        public string Text { get; set; } = string.Empty;
        public List<MailItem> Items { get; set; } = new List<MailItem>();
        public long UsedBy { get; set; }
    }
}

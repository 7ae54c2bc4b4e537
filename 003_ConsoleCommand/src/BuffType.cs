using Protocol.Plugin.Define;

/// <summary>
/// The sources of a replay's buffs (ReplayParser.Buff.From) as the soldier buff window sums them
/// (Soldier_BuffInfo_Dlg). A replay carries the server's buff sources, so each name the window
/// shares with the buff sources (eBUFF_FROM) has that source's number: the lord's three skills,
/// the three staff offices below him, the two item uses, the general's passive, VIP, the season,
/// enthronement, MGMG and the two towers that defend a territory. The elite types have no buff
/// source of their own there; they get numbers of their own past it.
/// </summary>
public enum BuffType
{
	Goonzu = eBUFF_FROM.GOONZU_SKILL_0,
	GoonzuOwner = eBUFF_FROM.GOONZU_SKILL_1,
	GoonzuMaster = eBUFF_FROM.GOONZU_SKILL_2,
	TowerDefense = eBUFF_FROM.TOWERLEFT,
	TowerDefense2 = eBUFF_FROM.TOWERRIGHT,
	Vip = eBUFF_FROM.VIP,
	Item = eBUFF_FROM.ITEM_USE,
	Item2 = eBUFF_FROM.ITEM_USE_2,
	GeneralPassive = eBUFF_FROM.ePASSIVE,
	GoonzuBelow1 = eBUFF_FROM.STAFF_OFFICE_0,
	GoonzuBelow2 = eBUFF_FROM.STAFF_OFFICE_1,
	GoonzuBelow3 = eBUFF_FROM.STAFF_OFFICE_2,
	Season = eBUFF_FROM.eSEASON,
	MGMG = eBUFF_FROM.MGMG,
	Enthrone = eBUFF_FROM.ENTHRONE,

	EliteType1 = 81,
	EliteType2 = 82,
	EliteType3 = 83,
	EliteType4 = 84,
	EliteType5 = 85,
	EliteType6 = 86,
	EliteType7 = 87,
	EliteType8 = 88,
	EliteType9 = 89,
	EliteType10 = 90,
	EliteType11 = 91,
	EliteType12 = 92,
}

// Stand-in for the game's servers: the avatar's generals and soldiers. The pub offers
// common_constant's TIMESHOP_LINE generals drawn from recruit_pickup_rate (kind and grade, each
// row weighted by its card count) with the stand-in's own random numbers, each for the config's
// [standin] pub_price in dragon jade; the offer is drawn anew after pub_refresh_minutes for free,
// or at once for recruit_refresh's item and count by the refreshes paid. The store's gacha draws
// one (or ten and one for a continuous voucher) from the same rows for its item_shop row's price;
// the pick-up gacha's fifty cards are the rows' card counts shuffled, drawn as the player picks
// them. A general recruited (at the pub or by a gacha) joins the avatar; one of a kind it holds
// already composes into that one instead: evolution experience (evolution_exp's HaveExp of the
// recruit's grade) while its grade's units digit is below 5, souls (one a grade) from then on.
// A general is promoted to the next grade with evolution_exp's cost in silver once its evolution
// experience reaches the next grade's NeedExp, and awakened at the top level of its grade
// (level_exp) with the stones of its kingdom (charkind_info's country) that evolution_exp names;
// its evolution skills (charkind_info's ids) are learned a level at a time with the souls
// moohon_skill_detail asks; souls are exchanged for its kingdom's stones. Sub generals are kept
// in the main general's slots. The avatar's soldiers (a new one starts with the config's
// [standin] new_avatar_soldiers) are sent with its generals on entering.
using System;
using System.Collections.Generic;
using System.Linq;
using Protocol.Plugin.Define;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using ValtaNix;

namespace GameServer
{
    public sealed partial class WorldService
    {
        // The items the paths spend: the dragon jade (Plugin_Item's INVEN_DRAGONBALL, what Pub_Dlg,
        // the store and DLG_Pickup_Gacha count), General_Evolution_Dlg's silver and its kingdoms'
        // awakening stones.
        const long JADE_UNIQUE = 700072;
        const long SILVER_UNIQUE = 600041;
        static readonly Dictionary<eCOUNTRY, long> StoneUnique = new Dictionary<eCOUNTRY, long>
        {
            { eCOUNTRY.eCOUNTRY_WEI, 700904 }, { eCOUNTRY.eCOUNTRY_SHU, 700905 }, { eCOUNTRY.eCOUNTRY_WU, 700906 }, { eCOUNTRY.OTHER, 700907 },
        };

        // The answers' results: the time shop and the evolution skills read 0 as done; the gacha
        // reads eRESULT.SUCC; GS_GENERAL_GRADE_SET_ACK and GS_GENERAL_AWAKEN_ACK show the notice
        // of 9402 (the general is not ready for it); any other code is shown as it is.
        const int GEN_OK = 0;
        const int GEN_FAIL = 1;
        const int GEN_SHORT = 2;
        const int GEN_NOT_READY = 9402;
        const int GACHA_COUNT_BIG = 11;
        // CHARKIND_INFO's evolution skill ids, as many as GS_GENERAL_EVOLUTION_SKILL_INFO_ACK sends.
        const int EVOLUTION_SKILL_SLOTS = 8;

        void OnGenerals()
        {
            OnEmpty(ePACKET_ID.GS_TIMESHOP_ITEMLIST_INFO_REQ, (link, s) =>
            {
                if (s.Avatar != null)
                    SendPub(link, s.Avatar);
            });

            On<GS_TIMESHOP_ITEMLIST_REFRESH_REQ>(ePACKET_ID.GS_TIMESHOP_ITEMLIST_REFRESH_REQ, (link, s, req) =>
            {
                int result = GEN_FAIL;
                if (s.Avatar != null)
                {
                    Pub pub = PubOf(s.Avatar);
                    NDataReader.Row cost = TableRows("recruit/recruit_refresh").FirstOrDefault(r => int.Parse(r.GetColumn(0)) == pub.RefreshCount);
                    long unique = 0, num = 0;
                    cost?.GetColumn(1, out unique);
                    cost?.GetColumn(2, out num);
                    if (cost == null)
                        Log("refresh {0} of the pub has no recruit_refresh row: refused", pub.RefreshCount);
                    else if (ItemNum(s.Avatar, unique) < num)
                        result = GEN_SHORT;
                    else
                    {
                        if (num > 0)
                            AddItem(s.Avatar, unique, (int)-num);
                        pub.RefreshCount++;
                        DrawPub(s.Avatar);
                        State.Save();
                        result = GEN_OK;
                    }
                }
                link.Send(ePACKET_ID.GS_TIMESHOP_ITEMLIST_REFRESH_ACK, new GS_TIMESHOP_ITEMLIST_REFRESH_ACK { i32Result = result });
                if (result == GEN_OK)
                {
                    SendItems(link, s.Avatar);
                    SendPub(link, s.Avatar);
                }
            });

            On<GS_TIMESHOP_ITEM_BUY_REQ>(ePACKET_ID.GS_TIMESHOP_ITEM_BUY_REQ, (link, s, req) =>
            {
                GS_TIMESHOP_ITEM_BUY_ACK ack = new GS_TIMESHOP_ITEM_BUY_ACK { i32Result = GEN_FAIL, i64IDX = req.select_item.i64IDX, ComposeGID = -1 };
                PubOffer offer = s.Avatar == null ? null : PubOf(s.Avatar).Offers.FirstOrDefault(o => o.IDX == req.select_item.i64IDX);
                if (offer == null || offer.Bought)
                    Log("pub offer {0}: not on offer: refused", req.select_item.i64IDX);
                else if (ItemNum(s.Avatar, JADE_UNIQUE) < offer.Price)
                {
                    Log("{0} recruits at the pub with {1} dragon jade of {2}: refused", s.Avatar.Name, ItemNum(s.Avatar, JADE_UNIQUE), offer.Price);
                    ack.i32Result = GEN_SHORT;
                }
                else
                {
                    AddItem(s.Avatar, JADE_UNIQUE, -offer.Price);
                    offer.Bought = true;
                    General general = Recruit(s.Avatar, offer.Kind, offer.Grade, out long composed, out long gained);
                    State.Save();
                    Log("{0} recruited general {1} (kind {2}, grade {3}) at the pub", s.Avatar.Name, general.ID, general.Kind, general.Grade);
                    ack.i32Result = GEN_OK;
                    ack.i8Buy = -1;
                    ack.ComposeGID = composed;
                    ack.recruit_general = DBGeneral(general);
                }
                link.Send(ePACKET_ID.GS_TIMESHOP_ITEM_BUY_ACK, ack);
                if (ack.i32Result == GEN_OK)
                    SendItems(link, s.Avatar);
            });

            On<GS_GENERAL_RECRUIT_GACHA_REQ>(ePACKET_ID.GS_GENERAL_RECRUIT_GACHA_REQ, (link, s, req) =>
            {
                GS_GENERAL_RECRUIT_GACHA_ACK ack = new GS_GENERAL_RECRUIT_GACHA_ACK { Result = (int)eRESULT.R_FAIL };
                List<General> drawn = new List<General>();
                // The store's row of the voucher; its price (m_nItemNum, as the store's question
                // shows it) is gold for the common and epic vouchers, dragon jade for the others.
                eVOUCHER_TYPE type = (eVOUCHER_TYPE)req.type;
                STORE_ITEM store = Table<STORE_ITEM>("store/item_shop").FirstOrDefault(r => r.m_Idx == req.storeIDX);
                long money = type == eVOUCHER_TYPE.UPGRADE_COMMON_VOUCHER || type == eVOUCHER_TYPE.UPGRADE_EPIC_VOUCHER || type == eVOUCHER_TYPE.UPGRADE_CONTINOUS_EPIC_VOUCHER ? GOLD_UNIQUE : JADE_UNIQUE;
                if (s.Avatar == null || store == null)
                    Log("gacha of store row {0}: no such row in item_shop: refused", req.storeIDX);
                else if (ItemNum(s.Avatar, money) < store.m_nItemNum)
                    Log("{0} draws from the gacha with {1} of {2} item {3}: refused", s.Avatar.Name, ItemNum(s.Avatar, money), store.m_nItemNum, money);
                else
                {
                    AddItem(s.Avatar, money, (int)-store.m_nItemNum);
                    // The continuous vouchers draw ten and one; the others one.
                    int count = type.ToString().Contains("CONTINOUS") ? GACHA_COUNT_BIG : 1;
                    foreach (NDataReader.Row row in DrawRecruits(count))
                    {
                        row.GetColumn(1, out int kind);
                        row.GetColumn(3, out int grade);
                        // The answer's experience is what the draw added (GS_GENERAL_RECRUIT_GACHA_ACK adds it).
                        General general = Recruit(s.Avatar, kind, grade, out long composed, out long gained);
                        ack.ComposeGID[drawn.Count] = composed;
                        ack.evolutionExp[drawn.Count] = gained;
                        drawn.Add(general);
                    }
                    State.Save();
                    ack.Result = drawn.Count > 0 ? (int)eRESULT.SUCC : (int)eRESULT.R_FAIL;
                    Log("{0} drew {1} from the gacha", s.Avatar.Name, string.Join(", ", drawn.Select(g => "kind " + g.Kind)));
                }
                ack.general_cnt = drawn.Count;
                link.Send(ePACKET_ID.GS_GENERAL_RECRUIT_GACHA_ACK, ack, drawn.Select(DBGeneral).Cast<object>().ToArray());
                if (drawn.Count > 0)
                    SendItems(link, s.Avatar);
            });

            OnEmpty(ePACKET_ID.GS_GENERAL_PICKUP_GACHA_LIST_GET_REQ, (link, s) =>
            {
                GS_GENERAL_PICKUP_GACHA_LIST_GET_ACK ack = new GS_GENERAL_PICKUP_GACHA_LIST_GET_ACK { i32Result = s.Avatar != null ? GEN_OK : GEN_FAIL };
                if (s.Avatar != null)
                    FillPickup(ack.kArrPickupGachaInfo, PickupOf(s.Avatar));
                link.Send(ePACKET_ID.GS_GENERAL_PICKUP_GACHA_LIST_GET_ACK, ack);
            });

            On<GS_GENERAL_PICKUP_GACHA_REQ>(ePACKET_ID.GS_GENERAL_PICKUP_GACHA_REQ, (link, s, req) => PickupGacha(link, s, req));

            OnEmpty(ePACKET_ID.GS_GENERAL_PICKUP_GACHA_RESET_REQ, (link, s) =>
            {
                GS_GENERAL_PICKUP_GACHA_RESET_ACK ack = new GS_GENERAL_PICKUP_GACHA_RESET_ACK { i32Result = s.Avatar != null ? GEN_OK : GEN_FAIL };
                if (s.Avatar != null)
                {
                    s.Avatar.PickupCards = DrawPickupCards();
                    State.Save();
                    FillPickup(ack.kArrPickupGachaInfo, s.Avatar.PickupCards);
                }
                link.Send(ePACKET_ID.GS_GENERAL_PICKUP_GACHA_RESET_ACK, ack);
            });

            On<GS_GENERAL_GRADE_SET_REQ>(ePACKET_ID.GS_GENERAL_GRADE_SET_REQ, (link, s, req) =>
            {
                GS_GENERAL_GRADE_SET_ACK ack = new GS_GENERAL_GRADE_SET_ACK { m_nResult = GEN_FAIL, m_i64GeneralID = req.m_i64GeneralID };
                General general = GeneralOf(s.Avatar, req.m_i64GeneralID);
                EvolutionExp_Data next = general == null ? null : Evolution(general.Grade + 1);
                if (general == null || next == null)
                    Log("promotion of general {0}: no such general or no next grade in evolution_exp: refused", req.m_i64GeneralID);
                else if (general.Grade % 10 >= 5 || general.EvolutionExp < next.NeedExp)
                {
                    Log("promotion of general {0}: evolution experience {1} of {2}: refused", general.ID, general.EvolutionExp, next.NeedExp);
                    ack.m_nResult = GEN_NOT_READY;
                }
                else if (ItemNum(s.Avatar, SILVER_UNIQUE) < next.Evolution_Cost)
                    ack.m_nResult = GEN_SHORT;
                else
                {
                    AddItem(s.Avatar, SILVER_UNIQUE, -next.Evolution_Cost);
                    general.Grade++;
                    State.Save();
                    Log("{0} promoted general {1} to grade {2}", s.Avatar.Name, general.ID, general.Grade);
                    ack.m_nResult = GEN_OK;
                }
                ack.m_i32GeneralGrade = general?.Grade ?? 0;
                link.Send(ePACKET_ID.GS_GENERAL_GRADE_SET_ACK, ack);
                if (ack.m_nResult == GEN_OK)
                    SendItems(link, s.Avatar);
            });

            On<GS_GENERAL_AWAKEN_REQ>(ePACKET_ID.GS_GENERAL_AWAKEN_REQ, (link, s, req) =>
            {
                GS_GENERAL_AWAKEN_ACK ack = new GS_GENERAL_AWAKEN_ACK { m_nResult = GEN_FAIL, m_i64GeneralID = req.m_i64GeneralID };
                General general = GeneralOf(s.Avatar, req.m_i64GeneralID);
                EvolutionExp_Data next = general == null ? null : Evolution(general.Grade + 1);
                long stone = general == null ? 0 : StoneOf(general.Kind);
                if (general == null || next == null || stone == 0)
                    Log("awakening of general {0}: no such general, next grade or kingdom stone: refused", req.m_i64GeneralID);
                else if (general.Grade % 10 < 5 || general.Level != MaxLevel(general.Grade) || MaxLevel(general.Grade + 1) <= MaxLevel(general.Grade))
                {
                    Log("awakening of general {0}: level {1} of grade {2} is not its grade's top: refused", general.ID, general.Level, general.Grade);
                    ack.m_nResult = GEN_NOT_READY;
                }
                else if (ItemNum(s.Avatar, stone) < StoneCost(next, stone))
                    ack.m_nResult = GEN_SHORT;
                else
                {
                    AddItem(s.Avatar, stone, -StoneCost(next, stone));
                    general.Grade++;
                    State.Save();
                    Log("{0} awakened general {1} to grade {2}", s.Avatar.Name, general.ID, general.Grade);
                    ack.m_nResult = GEN_OK;
                    ack.m_i32ResultMoohonStoneCnt = ItemNum(s.Avatar, stone);
                }
                ack.m_i32GeneralGrade = general?.Grade ?? 0;
                link.Send(ePACKET_ID.GS_GENERAL_AWAKEN_ACK, ack);
                if (ack.m_nResult == GEN_OK)
                    SendItems(link, s.Avatar);
            });

            On<GS_GENERAL_SUB_SET_REQ>(ePACKET_ID.GS_GENERAL_SUB_SET_REQ, (link, s, req) =>
            {
                GS_GENERAL_SUB_SET_ACK ack = new GS_GENERAL_SUB_SET_ACK { m_nResult = GEN_FAIL, m_GeneralID = req.m_GeneralID, m_Slot = req.m_Slot };
                General main = GeneralOf(s.Avatar, req.m_GeneralID), sub = GeneralOf(s.Avatar, req.m_SubGeneralID);
                bool free = main != null && req.m_Slot >= 0 && req.m_Slot < main.SubGenerals.Length && main.SubGenerals[req.m_Slot] == 0;
                // A general serves in one place only: not under itself, nor twice.
                bool serving = sub != null && GeneralsOf(s.Avatar).Any(g => g.SubGenerals.Contains(sub.ID));
                if (free && sub != null && sub != main && !serving)
                {
                    main.SubGenerals[req.m_Slot] = sub.ID;
                    State.Save();
                    ack.m_nResult = GEN_OK;
                    ack.m_SubGeneralID = sub.ID;
                }
                else
                    Log("sub general {0} in slot {1} of general {2}: refused", req.m_SubGeneralID, req.m_Slot, req.m_GeneralID);
                link.Send(ePACKET_ID.GS_GENERAL_SUB_SET_ACK, ack);
            });

            On<GS_GENERAL_SUB_DEL_REQ>(ePACKET_ID.GS_GENERAL_SUB_DEL_REQ, (link, s, req) =>
            {
                GS_GENERAL_SUB_DEL_ACK ack = new GS_GENERAL_SUB_DEL_ACK { m_nResult = GEN_FAIL, m_GeneralID = req.m_GeneralID, m_Slot = req.m_Slot, m_SubGeneralID = req.m_SubGeneralID };
                General main = GeneralOf(s.Avatar, req.m_GeneralID);
                if (main != null && req.m_Slot >= 0 && req.m_Slot < main.SubGenerals.Length && main.SubGenerals[req.m_Slot] == req.m_SubGeneralID && req.m_SubGeneralID > 0)
                {
                    main.SubGenerals[req.m_Slot] = 0;
                    State.Save();
                    ack.m_nResult = GEN_OK;
                    // The slot now holds none, which the client sets.
                    ack.m_SubGeneralID = 0;
                }
                link.Send(ePACKET_ID.GS_GENERAL_SUB_DEL_ACK, ack);
            });

            On<GS_GENERAL_EVOLUTION_SKILL_INFO_REQ>(ePACKET_ID.GS_GENERAL_EVOLUTION_SKILL_INFO_REQ, (link, s, req) =>
            {
                GS_GENERAL_EVOLUTION_SKILL_INFO_ACK ack = new GS_GENERAL_EVOLUTION_SKILL_INFO_ACK { GeneralId = req.GeneralId };
                General general = GeneralOf(s.Avatar, req.GeneralId);
                ack.ResultCode = general != null ? GEN_OK : GEN_FAIL;
                if (general != null)
                {
                    ack.MoohonstoneCnt = general.Souls;
                    int[] ids = EvolutionSkillIds(general.Kind);
                    for (int i = 0; i < ack.EvolutionSKills.Length; i++)
                        ack.EvolutionSKills[i] = new GeneralEvolutionSKill { SkillId = i < ids.Length ? ids[i] : 0, SkillLevel = SkillLevel(general, i) };
                }
                link.Send(ePACKET_ID.GS_GENERAL_EVOLUTION_SKILL_INFO_ACK, ack);
            });

            On<GS_GENERAL_EVOLUTION_SKILL_REQ>(ePACKET_ID.GS_GENERAL_EVOLUTION_SKILL_REQ, (link, s, req) =>
            {
                GS_GENERAL_EVOLUTION_SKILL_ACK ack = new GS_GENERAL_EVOLUTION_SKILL_ACK
                {
                    ResultCode = GEN_FAIL, GeneralId = req.GeneralId, EvolutionSkillIndex = req.EvolutionSkillIndex, EvolutionSkillId = req.EvolutionSkillId,
                };
                General general = GeneralOf(s.Avatar, req.GeneralId);
                int[] ids = general == null ? new int[0] : EvolutionSkillIds(general.Kind);
                int index = req.EvolutionSkillIndex;
                bool slot = index >= 0 && index < ids.Length && ids[index] > 0 && ids[index] == req.EvolutionSkillId;
                int need = slot && req.EvolutionSkillLevel == SkillLevel(general, index) + 1 ? NeedSouls(req.EvolutionSkillId, req.EvolutionSkillLevel) : -1;
                if (need < 0)
                    Log("evolution skill {0} level {1} of general {2}: no such slot or level: refused", req.EvolutionSkillId, req.EvolutionSkillLevel, req.GeneralId);
                else if (general.Souls < need)
                    ack.ResultCode = GEN_SHORT;
                else
                {
                    general.Souls -= need;
                    while (general.EvolutionSkills.Count <= index)
                        general.EvolutionSkills.Add(new EvolutionSkill { Id = ids[general.EvolutionSkills.Count] });
                    general.EvolutionSkills[index].Id = ids[index];
                    general.EvolutionSkills[index].Level = req.EvolutionSkillLevel;
                    State.Save();
                    Log("{0} taught general {1} evolution skill {2} level {3} with {4} souls", s.Avatar.Name, general.ID, ids[index], req.EvolutionSkillLevel, need);
                    ack.ResultCode = GEN_OK;
                    ack.UseEvolutionCount = need;
                }
                ack.EvolutionSkillLevel = general == null ? (short)0 : SkillLevel(general, index);
                ack.EvolutionCount = general?.Souls ?? 0;
                link.Send(ePACKET_ID.GS_GENERAL_EVOLUTION_SKILL_ACK, ack);
            });

            On<GS_GENERAL_EVOLUTION_INIT_REQ>(ePACKET_ID.GS_GENERAL_EVOLUTION_INIT_REQ, (link, s, req) =>
            {
                GS_GENERAL_EVOLUTION_INIT_ACK ack = new GS_GENERAL_EVOLUTION_INIT_ACK { ResultCode = GEN_FAIL, GeneralId = req.GeneralId };
                General general = GeneralOf(s.Avatar, req.GeneralId);
                if (general != null && ItemNum(s.Avatar, req.ItemUnique) > 0)
                {
                    // The souls the learned levels took come back.
                    foreach (EvolutionSkill skill in general.EvolutionSkills)
                    {
                        for (int level = 1; level <= skill.Level; level++)
                            general.Souls += Math.Max(0, NeedSouls(skill.Id, level));
                        skill.Level = 0;
                    }
                    AddItem(s.Avatar, req.ItemUnique, -1);
                    State.Save();
                    ack.ResultCode = GEN_OK;
                }
                ack.EvolutionCount = general?.Souls ?? 0;
                link.Send(ePACKET_ID.GS_GENERAL_EVOLUTION_INIT_ACK, ack);
                if (ack.ResultCode == GEN_OK)
                    SendItems(link, s.Avatar);
            });

            On<C2GS_GENERAL_MOOHON_EXCHANGE_REQ>(ePACKET_ID.C2GS_GENERAL_MOOHON_EXCHANGE_REQ, (link, s, req) =>
            {
                GS2C_GENERAL_MOOHON_EXCHANGE_ACK ack = new GS2C_GENERAL_MOOHON_EXCHANGE_ACK { i32Result = GEN_FAIL, i64GeneralID = req.i64GeneralID, i32UseMoohonCnt = req.i32UseMoohonCnt };
                General general = GeneralOf(s.Avatar, req.i64GeneralID);
                long stone = general == null ? 0 : StoneOf(general.Kind);
                int rate = general == null ? 0 : ExchangeRate(general);
                if (general != null && stone != 0 && rate > 0 && req.i32UseMoohonCnt > 0 && req.i32UseMoohonCnt <= general.Souls)
                {
                    general.Souls -= req.i32UseMoohonCnt;
                    AddItem(s.Avatar, stone, req.i32UseMoohonCnt * rate);
                    State.Save();
                    ack.i32Result = GEN_OK;
                    ack.i64MoohonstoneIdx = stone;
                    ack.i32AddMoohonstoneCnt = req.i32UseMoohonCnt * rate;
                }
                ack.i32ResultMoohonExp = general?.Souls ?? 0;
                ack.i32ResultMoohonstoneCnt = stone == 0 ? 0 : ItemNum(s.Avatar, stone);
                link.Send(ePACKET_ID.GS2C_GENERAL_MOOHON_EXCHANGE_ACK, ack);
                if (ack.i32Result == GEN_OK)
                    SendItems(link, s.Avatar);
            });
        }

        /// <summary>The avatar's soldiers, sent as it enters; a new avatar's are the config's.</summary>
        void SendSoldiers(GameLink link, Avatar avatar)
        {
            if (!avatar.SoldiersGiven)
            {
                foreach (KeyValuePair<int, int> soldier in m_Server.Config.NewAvatarSoldiers)
                    avatar.Soldiers.Add(new Soldier { Kind = soldier.Key, Count = soldier.Value });
                avatar.SoldiersGiven = true;
                State.Save();
            }
            link.Send(ePACKET_ID.GS_SOLDIERS_NFY, new GS_SOLDIERS_NFY { Cnt = (short)(avatar.Soldiers.Count + avatar.Wounded.Count) },
                avatar.Soldiers.Select(x => (object)new SOLDIER_INFO { Sol_Kind = (short)x.Kind, PosType = (byte)eSOLDIER_POSTYPE.STOCK, Sol_Cnt = x.Count })
                    .Concat(avatar.Wounded.Select(x => (object)new SOLDIER_INFO { Sol_Kind = (short)x.Kind, PosType = (byte)eSOLDIER_POSTYPE.INJURY, Sol_Cnt = x.Count })).ToArray());
            SendMedi(link, avatar);
        }

        void SendItems(GameLink link, Avatar avatar) =>
            link.Send(ePACKET_ID.GS_ITEM_RELOAD_USER_NFY, new GS_ITEM_RELOAD_USER_NFY { result = AVATAR_OK }, avatar.Items.Select(i => (object)ItemInfo(i)).ToArray());

        /// <summary>The pub's offer, drawn anew once its time has come.</summary>
        Pub PubOf(Avatar avatar)
        {
            if (avatar.Pub.Offers.Count == 0 || DateTimeOffset.UtcNow.ToUnixTimeSeconds() >= avatar.Pub.NextRefresh)
            {
                avatar.Pub.RefreshCount = 0;
                DrawPub(avatar);
                State.Save();
            }
            return avatar.Pub;
        }

        void DrawPub(Avatar avatar)
        {
            long first = avatar.Pub.Offers.Count == 0 ? 1 : avatar.Pub.Offers.Max(o => o.IDX) + 1;
            avatar.Pub.Offers = DrawRecruits(Math.Max(1, CommonConstant("TIMESHOP_LINE"))).Select((row, i) =>
            {
                row.GetColumn(1, out int kind);
                row.GetColumn(3, out int grade);
                return new PubOffer { IDX = first + i, Kind = kind, Grade = grade, Price = m_Server.Config.PubPrice };
            }).ToList();
            avatar.Pub.NextRefresh = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + m_Server.Config.PubRefreshMinutes * 60L;
        }

        void SendPub(GameLink link, Avatar avatar)
        {
            Pub pub = PubOf(avatar);
            GS_TIMESHOP_ITEMLIST_INFO_ACK ack = new GS_TIMESHOP_ITEMLIST_INFO_ACK
            {
                i32Result = GEN_OK,
                i32ItemListCount = pub.Offers.Count,
                i16RefreshCount = pub.RefreshCount,
                i64NextRefreshTime = pub.NextRefresh,
            };
            link.Send(ePACKET_ID.GS_TIMESHOP_ITEMLIST_INFO_ACK, ack, pub.Offers.Select(o => (object)new TIMESHOP_INFODATA
            {
                i64IDX = o.IDX, i8IsBuy = (sbyte)(o.Bought ? 1 : 0), CharKind = o.Kind, Grade = o.Grade, Rate = o.Rate, Price_Cash = o.Price,
            }).ToArray());
        }

        /// <summary>Rows of recruit_pickup_rate drawn with the stand-in's random numbers, each row as likely as its card count.</summary>
        List<NDataReader.Row> DrawRecruits(int count)
        {
            List<NDataReader.Row> rows = TableRows("recruit/recruit_pickup_rate").Where(r => Cards(r) > 0).ToList();
            List<NDataReader.Row> drawn = new List<NDataReader.Row>();
            int total = rows.Sum(Cards);
            for (int n = 0; n < count && total > 0; n++)
            {
                int pick;
                lock (m_Random)
                    pick = m_Random.Next(total);
                foreach (NDataReader.Row row in rows)
                {
                    pick -= Cards(row);
                    if (pick < 0)
                    {
                        drawn.Add(row);
                        break;
                    }
                }
            }
            return drawn;
        }

        static int Cards(NDataReader.Row row)
        {
            row.GetColumn(4, out int cards);
            return cards;
        }

        /// <summary>The pick-up gacha's cards, face down: each recruit_pickup_rate row's card count of its kind, shuffled into slots.</summary>
        List<PickupCard> DrawPickupCards()
        {
            List<int> kinds = new List<int>();
            foreach (NDataReader.Row row in TableRows("recruit/recruit_pickup_rate"))
            {
                row.GetColumn(1, out int kind);
                kinds.AddRange(Enumerable.Repeat(kind, Cards(row)));
            }
            lock (m_Random)
                kinds = kinds.OrderBy(k => m_Random.Next()).ToList();
            return kinds.Take(GS_PICKUP_SLOTS).Select((kind, slot) => new PickupCard { Slot = slot + 1, Kind = kind }).ToList();
        }

        const int GS_PICKUP_SLOTS = 50;

        List<PickupCard> PickupOf(Avatar avatar)
        {
            if (avatar.PickupCards.Count == 0 || avatar.PickupCards.All(c => c.Drawn))
            {
                avatar.PickupCards = DrawPickupCards();
                State.Save();
            }
            return avatar.PickupCards;
        }

        /// <summary>Every slot; a card drawn shows its general's kind, one not drawn 0.</summary>
        static void FillPickup(PICKUP_GACHA_INFO[] infos, List<PickupCard> cards)
        {
            for (int i = 0; i < infos.Length; i++)
                infos[i] = i < cards.Count ? new PICKUP_GACHA_INFO { i32SlotIdx = cards[i].Slot, i32GeneralIdx = cards[i].Drawn ? cards[i].Kind : 0 } : new PICKUP_GACHA_INFO();
        }

        /// <summary>
        /// The cards picked (face down), paid with common_constant's PICKUP_GACHA_DRAGON_COST each:
        /// they turn over and their generals join the avatar.
        /// </summary>
        void PickupGacha(GameLink link, Session s, GS_GENERAL_PICKUP_GACHA_REQ req)
        {
            GS_GENERAL_PICKUP_GACHA_ACK ack = new GS_GENERAL_PICKUP_GACHA_ACK { i32Result = GEN_FAIL };
            List<General> drawn = new List<General>();
            if (s.Avatar != null)
            {
                List<PickupCard> pool = PickupOf(s.Avatar);
                int count = Math.Min(req.i32GachaCnt, req.i32ArrSlotIdx.Length);
                List<PickupCard> picked = req.i32ArrSlotIdx.Take(Math.Max(0, count)).Distinct().Select(slot => pool.FirstOrDefault(c => c.Slot == slot && !c.Drawn)).ToList();
                int cost = picked.Count * CommonConstant("PICKUP_GACHA_DRAGON_COST");
                if (picked.Count == 0 || picked.Count != count || picked.Any(c => c == null))
                    Log("pick-up gacha of slots {0}: not all face down in the pool: refused", string.Join(",", req.i32ArrSlotIdx.Take(Math.Max(0, count))));
                else if (ItemNum(s.Avatar, JADE_UNIQUE) < cost)
                    ack.i32Result = GEN_SHORT;
                else
                {
                    AddItem(s.Avatar, JADE_UNIQUE, -cost);
                    foreach (PickupCard card in picked)
                    {
                        card.Drawn = true;
                        int grade = TableRows("recruit/recruit_pickup_rate").Where(r => int.Parse(r.GetColumn(1)) == card.Kind).Select(r => { r.GetColumn(3, out int g); return g; }).FirstOrDefault();
                        // The answer's experience is the general's whole (GS_GENERAL_PICKUP_GACHA_ACK sets it).
                        General general = Recruit(s.Avatar, card.Kind, grade, out long composed, out long gained);
                        ack.ComposeGID[drawn.Count] = composed;
                        ack.evolutionExp[drawn.Count] = general.EvolutionExp;
                        drawn.Add(general);
                    }
                    State.Save();
                    Log("{0} drew {1} from the pick-up gacha", s.Avatar.Name, string.Join(", ", drawn.Select(g => "kind " + g.Kind)));
                    ack.i32Result = GEN_OK;
                }
                FillPickup(ack.kArrPickupGachaInfo, pool);
            }
            ack.general_cnt = drawn.Count;
            link.Send(ePACKET_ID.GS_GENERAL_PICKUP_GACHA_ACK, ack, drawn.Select(DBGeneral).Cast<object>().ToArray());
            if (ack.i32Result == GEN_OK)
                SendItems(link, s.Avatar);
        }

        /// <summary>
        /// A general recruited: a new one joins the avatar (composed is -1); one of a kind held
        /// already gives that one evolution experience (gained), or souls once its grade's units
        /// digit is 5 or more (composed is that general's ID).
        /// </summary>
        General Recruit(Avatar avatar, int kind, int grade, out long composed, out long gained)
        {
            General held = GeneralsOf(avatar).FirstOrDefault(g => g.Kind == kind);
            gained = 0;
            if (held != null)
            {
                composed = held.ID;
                if (held.Grade % 10 < 5)
                    held.EvolutionExp += gained = EvolutionExpOf(grade);
                else
                    held.Souls += Math.Max(1, grade);
                return held;
            }
            composed = -1;
            General general = new General { ID = State.NextGeneralID++, Kind = kind, Level = 1, Grade = grade };
            avatar.Generals.Add(general);
            return general;
        }

        long EvolutionExpOf(int grade) => Math.Max(1, Evolution(grade)?.HaveExp ?? 1);

        General GeneralOf(Avatar avatar, long id) => avatar == null ? null : GeneralsOf(avatar).FirstOrDefault(g => g.ID == id);

        EvolutionExp_Data Evolution(int grade) => Table<EvolutionExp_Data>("evolution_exp").FirstOrDefault(r => r.Grade == grade);

        /// <summary>The top level of a grade: level_exp's highest level of that grade (0 for none).</summary>
        int MaxLevel(int grade) => Table<LEVEL_EXP>("level_exp").Where(r => r.GRADE == grade).Select(r => (int)r.LEVEL).DefaultIfEmpty(0).Max();

        /// <summary>The kingdom of a kind (charkind_info's country) and its awakening stone; 0 for none.</summary>
        long StoneOf(int kind)
        {
            NDataReader.Row row = TableRows("char/charkind_info").FirstOrDefault(r => int.Parse(r.GetColumn(0)) == kind);
            if (row == null)
                return 0;
            row.GetColumn(11, out int country);
            return StoneUnique.TryGetValue((eCOUNTRY)country, out long stone) ? stone : StoneUnique[eCOUNTRY.OTHER];
        }

        static int StoneCost(EvolutionExp_Data next, long stone) =>
            stone == StoneUnique[eCOUNTRY.eCOUNTRY_WEI] ? next.Evolution_WI_Cost
            : stone == StoneUnique[eCOUNTRY.eCOUNTRY_SHU] ? next.Evolution_SHU_Cost
            : stone == StoneUnique[eCOUNTRY.eCOUNTRY_WU] ? next.Evolution_WU_Cost
            : next.Evolution_GUN_Cost;

        /// <summary>The stones a soul is exchanged for: the kingdom's common_constant count (GENERAL_MOOHON/LIPO/YEOUI/ETC_GAME_COUNT).</summary>
        int ExchangeRate(General general)
        {
            long stone = StoneOf(general.Kind);
            string name = stone == StoneUnique[eCOUNTRY.eCOUNTRY_WEI] ? "GENERAL_MOOHON_GAME_COUNT"
                : stone == StoneUnique[eCOUNTRY.eCOUNTRY_SHU] ? "GENERAL_LIPO_GAME_COUNT"
                : stone == StoneUnique[eCOUNTRY.eCOUNTRY_WU] ? "GENERAL_YEOUI_GAME_COUNT"
                : "GENERAL_ETC_GAME_COUNT";
            return CommonConstant(name);
        }

        /// <summary>The evolution skill ids of a kind: charkind_info's columns from 25, as CHARKIND_INFO reads them.</summary>
        int[] EvolutionSkillIds(int kind)
        {
            NDataReader.Row row = TableRows("char/charkind_info").FirstOrDefault(r => int.Parse(r.GetColumn(0)) == kind);
            int[] ids = new int[EVOLUTION_SKILL_SLOTS];
            for (int i = 0; row != null && i < ids.Length; i++)
                row.GetColumn(25 + i, out ids[i]);
            return ids;
        }

        static short SkillLevel(General general, int index) =>
            index >= 0 && index < general.EvolutionSkills.Count ? general.EvolutionSkills[index].Level : (short)0;

        /// <summary>The souls a level of an evolution skill takes (moohon_skill_detail); -1 for no such level.</summary>
        int NeedSouls(int skillId, int level)
        {
            DataEvolutionSkillDetail row = Table<DataEvolutionSkillDetail>("moohoneskill/moohon_skill_detail").FirstOrDefault(r => r.SkillId == skillId && r.SkillLevel == level);
            return row?.NeedSoulCount ?? -1;
        }
    }
}

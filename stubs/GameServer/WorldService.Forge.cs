// Stand-in for the game's servers: the forge's reinforcement of a piece of equipment, answered
// from the avatar's items and the item tables: the item_rank_info row of the item's quality level
// and its next reinforce level gives the silver it costs, its chance of success (of 10000) and of
// falling a level on a failure, which a blue jewel asked for prevents; a jewel asked for is used.
// The answer carries the levels before and after and the item, then the items it changed.
using System.Collections.Generic;
using System.Linq;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;

namespace GameServer
{
    public sealed partial class WorldService
    {
        const long RED_JEWEL = 700902L;
        const long BLUE_JEWEL = 700903L;

        void OnForge()
        {
            On<GS_ITEM_REINFORCE_REQ>(ePACKET_ID.GS_ITEM_REINFORCE_REQ, (link, s, req) =>
            {
                Avatar avatar = s.Avatar ?? throw new UnansweredException("no avatar entered");
                Item target = Held(avatar, req.m_TargetItem);
                Item_Total_Info info = target == null ? null : ItemTable(target.Unique);
                Item_Rank_Info row = info == null ? null : Table("item/item_rank_info", r => { Item_Rank_Info i = new Item_Rank_Info(); i.SetData(r); return i; })
                    .FirstOrDefault(i => i.QualityLevel == info.m_nQualityLevel && i.Item_Rank == target.Reinforce + 1);
                List<Item> before = Snapshot(avatar);
                short ex = target == null ? (short)0 : target.Reinforce;
                bool ok = row != null && Plugin_Item.Is_EquipItem(target.Unique) && Held(avatar, SILVER) >= row.Cost_Silver
                    && (!req.m_bRedJewel || Held(avatar, RED_JEWEL) >= 1) && (!req.m_bBlueJewel || Held(avatar, BLUE_JEWEL) >= 1);
                if (ok)
                {
                    TakeKind(avatar, SILVER, row.Cost_Silver);
                    if (req.m_bRedJewel)
                        TakeKind(avatar, RED_JEWEL, 1);
                    if (req.m_bBlueJewel)
                        TakeKind(avatar, BLUE_JEWEL, 1);
                    int roll;
                    lock (m_Random)
                        roll = m_Random.Next(10000);
                    if (roll < row.Success_Rate)
                        target.Reinforce++;
                    else if (!req.m_bBlueJewel && target.Reinforce > 0 && roll - row.Success_Rate < row.Rankdown_Rate)
                        target.Reinforce--;
                    State.Save();
                    Log("{0} reinforced item {1}: +{2} -> +{3} for {4} silver", avatar.Name, target.Unique, ex, target.Reinforce, row.Cost_Silver);
                }
                else
                    Log("item reinforce of {0} (quality level {1}, +{2}): not held, no item_rank_info row for its next level, or short of silver or jewels",
                        req.m_TargetItem.m_lUnique, info == null ? -1 : info.m_nQualityLevel, ex);
                link.Send(ePACKET_ID.GS_ITEM_REINFORCE_ACK, new GS_ITEM_REINFORCE_ACK
                {
                    m_nResult = ok ? ITEM_OK : ITEM_FAIL,
                    m_ExReinforece = ex,
                    m_CurReinforce = ok ? target.Reinforce : ex,
                    m_bBlueJewel = req.m_bBlueJewel,
                    m_NewItem = ok ? ItemInfo(target) : new Plugin_Item.GameItem(),
                }, Changes(avatar, before));
            });
        }

        /// <summary>Takes the count of the kind from the avatar's bags, stack by stack.</summary>
        static void TakeKind(Avatar avatar, long unique, long count)
        {
            foreach (Item item in avatar.Items.Where(i => i.Unique == unique && i.GeneralID == 0).ToList())
            {
                int take = (int)System.Math.Min(count, item.Count);
                Take(avatar, item, take);
                count -= take;
                if (count <= 0)
                    break;
            }
        }
    }
}

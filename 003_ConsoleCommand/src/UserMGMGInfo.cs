using System.Collections.Generic;

/// <summary>
/// The player's standing with the job sellers: the job held, and for each seller the friendship
/// gathered and the player's rank among the seller's customers (0 unranked).
/// </summary>
public class UserMGMGInfo
{
    public short MyJobID;

    private Dictionary<short, long> m_kSellerFriendship = new Dictionary<short, long>();
    private Dictionary<short, int> m_kSellerRank = new Dictionary<short, int>();

    public void Init()
    {
        MyJobID = 0;
        m_kSellerFriendship.Clear();
        m_kSellerRank.Clear();
    }

    public void SetSellerInfo(short seller, long totalFriendship, int rank)
    {
        m_kSellerFriendship[seller] = totalFriendship;
        m_kSellerRank[seller] = rank;
    }

    public long GetSellerTotalFriendship(short seller)
    {
        long friendship;
        m_kSellerFriendship.TryGetValue(seller, out friendship);
        return friendship;
    }

    public int GetMyRank(short seller)
    {
        int rank;
        m_kSellerRank.TryGetValue(seller, out rank);
        return rank;
    }

    /// <summary>
    /// The seller the player has the most friendship with (the lowest on a tie); 0 with none.
    /// </summary>
    public short GetMyBestSeller()
    {
        short best = 0;
        long bestFriendship = 0;
        foreach (KeyValuePair<short, long> seller in m_kSellerFriendship)
        {
            if (seller.Value > bestFriendship || (seller.Value == bestFriendship && seller.Value > 0 && seller.Key < best))
            {
                best = seller.Key;
                bestFriendship = seller.Value;
            }
        }
        return best;
    }
}

/*
 * Tracks a player's gold in two parts, a base value and a client-side delta. SetGold replaces the
 * base, and the delta can optionally be replaced too. ChangeDeltaGold adds to the delta and always
 * returns true, while AddGoldByTotal adjusts the delta so the total matches a target.
 */
using UnityEngine;

/// <summary>
/// 玩家虚拟财富，绝计财富为 gold + nDeltaGold。
/// 其中 gold 记录了玩家当前财富指，由服务器重置，不能随便给 gold 赋值。
/// nDeltaGold 记录了客户端和服务器的差值。
/// </summary>
public class PlayerTreasure
{
    private int userId;
    private long gold;
    private long nDeltaGold;
    private int nYuanBao;

    public PlayerTreasure(int userID, long gold)
    {
        userId = userID;
        this.gold = gold;
        nDeltaGold = 0;
    }

    public PlayerTreasure(int userID, long gold, int ndeltaGold)
    {
        userId = userID;
        this.gold = gold;
        nDeltaGold = ndeltaGold;
    }

    public long totalGold
    {
        // Summed as longs, so a large base and delta do not overflow int.
        get { return gold + nDeltaGold;}
    }

    public bool ChangeDeltaGold(int ndeltaGold)
    {
        nDeltaGold += ndeltaGold;
        return true;
    }

    public long  GetDeltaGold()
    {
        return nDeltaGold;
    }

    public void SetGold(long gold,int ndeltaGold)
    {
        this.gold = gold;
        nDeltaGold = ndeltaGold;
    }

    /// <summary>
    /// Leaves the delta unchanged, so the total moves by the change in base.
    /// </summary>
    public void SetGold(long gold)
    {
        this.gold = gold;
    }

    public void AddGoldByTotal(long gold)
    {
        // Example: with gold 100 and delta 5, a target of 120 gives a change of 15, so delta
        // becomes 20 and the total becomes 120. The base is never touched.
        long changeValue = gold - (this.gold + nDeltaGold);
        nDeltaGold += changeValue;
    }

   

}

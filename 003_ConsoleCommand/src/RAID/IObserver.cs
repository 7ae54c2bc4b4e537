/*
 * Receiver contract for raid updates: either an HP value for one raid or a full notification.
 */
using System;
using PROTOCOL.GAME;

namespace RAID
{
    public interface IObserver
    {
        void UpdateHP(long raidId, int hp);
        void UpdateState(CS2C_WORLD_RAID_NFY nfy);
    }
}

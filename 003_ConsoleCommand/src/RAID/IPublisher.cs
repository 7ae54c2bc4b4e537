/*
 * Registers and removes observers and pushes raid updates to them; Notify passes HP as a byte,
 * while IObserver.UpdateHP takes an int.
 */
using System;
using PROTOCOL.GAME;

namespace RAID
{
    public interface IPublisher
    {
        void AddObserver(RAID.IObserver obj);
        void RemoveObserver(RAID.IObserver obj);
        void Notify(long raidId, byte hp);
        void Notify(CS2C_WORLD_RAID_NFY nfy);
    }
}

/*
 * Maps a flat flag number to one bit in an array of longs, 63 bits per element, and sets, clears
 * or tests that bit. Set splits the number into _FlagArrayIndex and _FlagIndex, Get rebuilds the
 * number from them, and IsFlag, AddFlag and DelFlag index the caller's array with the stored pair.
 */
using System;

[Serializable]
public class GameDramaFlag
{
    public GameDramaFlag(long index)
    {
        Set(index);
    }

    /// <summary>
    /// 63: each long holds bits 0 through 62, matching the 63 entries of _BitFlag, so the sign bit
    /// is never used.
    /// </summary>
    private const short MAX_FLAG = sizeof(long) * 8 - 1;

    private short _FlagIndex;
    private short _FlagArrayIndex;

    /// <summary>
    /// _BitFlag[i] is 1 shifted left by i, for i from 0 to 62.
    /// </summary>
    private static readonly long[] _BitFlag = new long[] 
    {	
        1,        2,         4,         8,
        16,         32,        64,        128,
        256,        512,        1024,       2048,
        4096,       8192,       16384,      32768,
        65536,      131072,     262144,     524288,
        1048576,    2097152,    4194304,    8388608,
        16777216,   33554432,   67108864,   134217728,
        268435456,  536870912,  1073741824, 2147483648,
        4294967296, 8589934592, 17179869184, 34359738368,
        68719476736, 137438953472, 274877906944, 549755813888,
        1099511627776, 2199023255552, 4398046511104, 8796093022208,
        17592186044416, 35184372088832, 70368744177664, 140737488355328,
        281474976710656, 562949953421312, 1125899906842624, 2251799813685248,
        4503599627370496, 9007199254740992, 18014398509481984, 36028797018963968,
        72057594037927936, 144115188075855872, 288230376151711744, 576460752303423488,
        1152921504606846976, 2305843009213693952, 4611686018427387904
    };

    public void Set(long index)
    {
        // Example: index 10 gives array 0 and bit 10; index 130 gives array 2 and bit (130 - 2) %
        // 63 = 2, and Get() returns 126 + 4 = 130.
        _FlagArrayIndex = (short)(index / MAX_FLAG);
        // Subtracts the array index before the modulo; Get() adds it back to recover the original index.
        // For example, index 64 gives array 1 and bit 0, and Get() returns 64.
        _FlagIndex = (short)((index - _FlagArrayIndex) % MAX_FLAG);

        // A computed bit outside the table is logged and replaced with bit 0.
        if (MAX_FLAG <= _FlagIndex)
        {
            TsLog.LogError("GameDramaFlag - FlagIndex Error");
            _FlagIndex = 0;
        }
    }

    public long Get()
    {
        return (long)_FlagArrayIndex * MAX_FLAG + (_FlagIndex + _FlagArrayIndex) % MAX_FLAG;
    }

    public bool IsFlag(long[] FlagArray)
    {
        if (FlagArray.Length <= _FlagArrayIndex)
            return false;

        // The bit is never the sign bit, so a set bit always makes the masked value positive.
        return (FlagArray[_FlagArrayIndex] & _BitFlag[_FlagIndex]) > 0 ? true : false;
    }

    /// <summary>
    /// Sets the bit in place and returns the touched element's index, or -1 when the array is too
    /// short to hold it; the array is not resized.
    /// </summary>
    public short AddFlag(ref long[] FlagArray)
    {        
        if (FlagArray.Length <= _FlagArrayIndex)
            return -1;

        FlagArray[_FlagArrayIndex] |= _BitFlag[_FlagIndex];
        return _FlagArrayIndex;
    }

    public short DelFlag(ref long[] FlagArray)
    {
        if (FlagArray.Length <= _FlagArrayIndex)
            return -1;

        FlagArray[_FlagArrayIndex] &= ~_BitFlag[_FlagIndex];
        return _FlagArrayIndex;
    }

    public override string ToString()
    {
        // Example: array 1, bit 0 prints as (1)0.
        return string.Format("({0}){1}", _FlagArrayIndex, _FlagIndex);
    }
}

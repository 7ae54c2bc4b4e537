/*
 * Wraps a byte array in a pooled object. NewArray acquires an instance from ObjectPoolManager
 * keyed by the requested length, and Delete releases it under its recorded length, so each
 * NewArray should be paired with one Delete.
 */
using System;
using Teldetec.Memory;

[ObjectPool(typeof(ByteArBuffer), 2, 2, 32)]
public class ByteArBuffer : IPoolObject
{
    private byte[] mDestBuffer = null;
    public int mTotalByteLen = -1;

    public ByteArBuffer() { }


    void IPoolObject.OnCreate(object param)
    {
    }

    void IPoolObject.OnDelete()
    {
    }

    private static object CreateInstanceStaicPrivate()
    {
        return new ByteArBuffer();
    }

	public static ByteArBuffer NewArray(int TotalByteLen)
    {
        TsLog.Assert(TotalByteLen > 0, "ByteArBuffer total length is invalid.");

		ByteArBuffer DestByteBuffer = ObjectPoolManager.Acquire<ByteArBuffer>(TotalByteLen);
		// A recycled instance that already records this length skips SetAlloc and keeps its array
		// as is.
		if (DestByteBuffer.mTotalByteLen != TotalByteLen)
			DestByteBuffer.SetAlloc(TotalByteLen);

        return DestByteBuffer;
    }

    public void Delete()
    {
		ObjectPoolManager.Release<ByteArBuffer>(this, this.mTotalByteLen);
    }

    public void ClearBuffer()
    {
        Array.Clear(mDestBuffer, 0, mTotalByteLen);
    }

    public byte[] GetByte()
    {
        return mDestBuffer;
    }

    private void SetAlloc(int TotalByteLen)
    {
        mTotalByteLen = TotalByteLen;
        // The length is always updated, but an array is created only when none exists yet.
        if (mDestBuffer == null)
            mDestBuffer = new byte[mTotalByteLen];
    }

    /// <summary>
    /// Lets a ByteArBuffer be used where a byte[] is expected, handing over the same array that
    /// GetByte returns.
    /// </summary>
    public static implicit operator byte[](ByteArBuffer value)
    {
        return value.GetByte();
    }
}

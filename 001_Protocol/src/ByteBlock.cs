using System.Collections.Generic;

public class ByteBlock
{
    private int TotalByteLen = 0;
    private List<byte[]> BufferList = new List<byte[]>();

    public void Add(byte[] _Buffer)
    {
        if (_Buffer != null)
        {
            BufferList.Add(_Buffer);
            TotalByteLen += _Buffer.Length;
        }
    }

    public byte[] GetAlloc()
    {
		byte[] DestBuffer = null;
		ByteArBuffer retByte = null;

#if PROXY || BYTE_OBJECTPOOL_DISABLE
        bool IsUsePool = false;
#else
        bool IsUsePool = true;
#endif
        if (IsUsePool == false || NrGlobalReference.Instance.usePool == false)
        {
            DestBuffer = new byte[TotalByteLen];
        }
        else
        {
			retByte = ByteArBuffer.NewArray(TotalByteLen);
            DestBuffer = retByte.GetByte();
        }

        int Pos = 0;

        foreach (byte[] buffer in BufferList)
        {
            System.Buffer.BlockCopy(buffer, 0, DestBuffer, Pos, buffer.Length);
            Pos += buffer.Length;
        }

		if(retByte != null)
		{
			DestBuffer = (byte[])DestBuffer.Clone();
			retByte.Delete();
		}

        Clear();

        return DestBuffer;
    }

    private void Clear()
    {
        BufferList.Clear();
        TotalByteLen = 0;
    }
}

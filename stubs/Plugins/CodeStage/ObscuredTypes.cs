// Stand-in for the Anti-Cheat Toolkit's CodeStage.AntiCheat.ObscuredTypes namespace: an int kept
// in memory under a key, read back as a plain int. The game imports the namespace only.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        const int Key = 444444;
        int mHidden;

        ObscuredInt(int value) { mHidden = value ^ Key; }

        public static implicit operator ObscuredInt(int value) => new ObscuredInt(value);
        public static implicit operator int(ObscuredInt value) => value.mHidden ^ Key;

        public override string ToString() => ((int)this).ToString();
    }
}

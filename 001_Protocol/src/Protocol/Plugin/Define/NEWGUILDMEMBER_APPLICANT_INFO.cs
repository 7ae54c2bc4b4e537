/*
 * Holds one guild applicant's record as public fields. i16JobID starts at -1, every other number
 * starts at 0, and the name is a 21-element char array.
 */
using Protocol.Plugin;
using PROTOCOL.BASE;

namespace Protocol.Plugin.Define
{
	public class NEWGUILDMEMBER_APPLICANT_INFO
	{
        public long i64PersonID = 0;   
        public char[] strCharName = new char[21];  
        public short i16JobID = -1;                                     
        public int i32Level = 0;       
        public long i64ApplicantDate = 0;   
        public int i32FaceCharKind = 0;
        public byte byCountry = 0;
        public long i64UserMilitaryPoint = 0;
    }
}

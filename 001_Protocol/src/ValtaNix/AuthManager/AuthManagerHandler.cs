using ValtaNix.AuthManager.PROTOCOL;


namespace ValtaNix.AuthManager
{
    /// <summary>
    /// AuthMnager의 핸들러 클래스
    /// AuthMnager으로 요청 패킷을 보낸 후에 ACK패킷을 수신하는 이벤트에 대한 핸들 함수들을 정의해야 함.
    /// 이 함수의 내부에서는 Receiver.Parse의 switch문에서 호출한 함수를 구현체로 실행 됨.
    /// </summary>
    public class AuthManagerHandler
    {
        public AuthManagerHandler()
        {
        }
        
        /// <summary>
        /// Override to handle the world ID answer; Receiver calls it for CUM_WorldID_Get_ACK even
        /// though the name ends in REQ.
        /// </summary>
        public virtual void OnCUM_WorldID_Get_REQ(CUM_WorldID_Get_ACK packet)
        {
           
        }

        public virtual void OnCUM_IOS_WorldID_Get_REQ(CUM_IOS_WorldID_Get_ACK packet)
        {

        }

        /// <summary>
        /// Called with RECVERR for a corrupt header and with RECONNECTERR when no other server is
        /// left.
        /// </summary>
        public virtual void Occur_PacketError(PACKETERRORTYPE type)
        {
        }

        public virtual void Occur_SettingError(string msg)
        {
        }
    }
}

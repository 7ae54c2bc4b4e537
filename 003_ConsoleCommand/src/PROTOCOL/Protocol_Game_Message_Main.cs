using Protocol.Plugin.Define;


namespace PROTOCOL
{
    /// <summary>
    /// 튜토리얼 연출용 요청
    /// </summary>
    public class GS_TUTORIAL_RESOURCE_MAIL_REQ
    {
        public short currentTutorialStep;
    }

    /// <summary>
    /// result carries an error code from the server.
    /// </summary>
    public class GS_TUTORIAL_RESOURCE_MAIL_ACK
    {
        public int result;      // ERROR_CODE
    }
}

using PROTOCOL;
using PROTOCOL.GAME;
using ValtaNix.Net.Serialization;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class ProtocolTests
    {
        [Fact]
        public void RequestPacketIsWrittenAndReadBackEqual()
        {
            GS_CASH_MALL_OTP_REQ req = new GS_CASH_MALL_OTP_REQ();
            req.ui8ExternCall = 1;
            req.i32Web_Width = 1280;
            req.i32Web_Height = -720;
            "https://shop/".CopyTo(0, req.szURL, 0, 13);
            "sig".CopyTo(0, req.signature, 0, 3);

            byte[] body = new RawSerializer(req.GetType(), false).Serialize(req);
            Assert.Equal(1 + 4 + 4 + (1025 + 512 + 512) * 2, body.Length);

            NkDeserializePacket packet = new NkDeserializePacket(0, body);
            GS_CASH_MALL_OTP_REQ back = packet.GetPacket<GS_CASH_MALL_OTP_REQ>();
            Assert.Equal(req.ui8ExternCall, back.ui8ExternCall);
            Assert.Equal(req.i32Web_Width, back.i32Web_Width);
            Assert.Equal(req.i32Web_Height, back.i32Web_Height);
            Assert.Equal(req.szURL, back.szURL);
            Assert.Equal(req.purchaseData, back.purchaseData);
            Assert.Equal(req.signature, back.signature);

            // The body is used up: a further record reads as none.
            Assert.Null(packet.GetPacket<GS_CASH_MALL_OTP_REQ>());
        }
    }
}

/*
 * Packs a transaction id, app id and signed data into a serializable receipt-verification record
 * filled by its constructor.
 */
using System;

namespace IapVerifyReceipt
{
	[Serializable]
	public class Verify
	{
		public String txid;
		public String appid;
		public String signdata;

		public Verify(String _txid, String _apid, String _sign)
		{
			txid = _txid;
			appid = _apid;
			signdata = _sign;
		}
	}
} // namespace IapVerifyReceipt

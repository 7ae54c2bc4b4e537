/*
 * Holds a serializable error record of request id, code and message, with a ToString that prints
 * each field on its own line under an [Error] header.
 */
using System;
using System.Text;

namespace IapError
{
	[Serializable]
	public class Error
	{
		public String requestId;
		public String errorCode;
		public String errorMessage;

		public String ToString()
		{
			StringBuilder builder = new StringBuilder("[Error]\n");
			builder.Append("requestId: " + requestId + "\n");
			builder.Append("errorCode: " + errorCode + "\n");
			builder.Append("errorMessage: " + errorMessage + "\n");

			return builder.ToString();
		}
	}
} // namespace IapError

using System;
using System.Text;

namespace IapResponse
{
	/// <summary>
	/// The result block of a store Response; public fields so JsonUtility can fill them.
	/// </summary>
	[Serializable]
	public class Result
	{
		public String code;
		public String message;

		public String ToString()
		{
			StringBuilder builder = new StringBuilder("[Result]\n");
			builder.Append("code: " + code + "\n");
			builder.Append("message: " + message + "\n");

			return builder.ToString();
		}
	}
} // namespace IapResponse

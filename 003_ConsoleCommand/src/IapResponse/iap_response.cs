/*
 * Defines serializable Status and Response records whose ToString methods print each field as
 * "name: value" lines under a bracketed header. Response adds its Result's own text after a blank
 * line, but only when result is not null.
 */
using System;
using System.Text;

namespace IapResponse
{
	[Serializable]
	public class Status
	{
		public String code;
		public String message;

		public String ToString()
		{
			StringBuilder builder = new StringBuilder("[Status]\n");
			builder.Append("code: " + code + "\n");
			builder.Append("message: " + message + "\n");

			return builder.ToString();
		}
	}
	
	[Serializable]
	public class Response
	{
		public String api_version;
		public String identifier;
		public String method;
		public Result result;
		
		public String ToString()
		{
			StringBuilder builder = new StringBuilder("[Response]\n");
			builder.Append("api_version: " + api_version + "\n");
			builder.Append("identifier: " + identifier + "\n");
			builder.Append("method: " + method + "\n");

			if (result != null)
			{
				builder.Append("\n" + result.ToString());
			}

			return builder.ToString();
		}
	}
} // namespace IapResponse

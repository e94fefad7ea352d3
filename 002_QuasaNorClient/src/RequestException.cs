/*
 * Exception for failed requests that can carry the HTTP status code and the response body
 * alongside the message.
 */
using System;
using System.Net;


namespace QuasaNor.Client
{
	public class RequestException : Exception
	{

		public RequestException(string message, HttpStatusCode code, string content) : base(message)
		{
			this.StatusCode = code;
			this.Content = content;
		}

		/// <summary>
		/// StatusCode keeps its default value here and in the two constructors below, so only the
		/// first constructor sets it.
		/// </summary>
		public RequestException(string message, string content) : base(message)
		{
			this.Content = content;
		}

		public RequestException(string message) : base(message)
		{

		}
		public RequestException(string message, Exception innerException) : base(message, innerException)
		{
		}

		public HttpStatusCode StatusCode { get; protected set; }

		public string Content { get; protected set; }
	}
}

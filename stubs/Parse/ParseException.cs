// Stands in for the Parse SDK's ParseException (an error answered by the Parse server).
using System;

namespace Parse
{
	/// <summary>A Parse error: its code (e.g. 101 bad login, 202 username taken) and message.</summary>
	public class ParseException : Exception
	{
		public int Code { get; private set; }

		public ParseException(int code, string message) : base(message)
		{
			Code = code;
		}
	}
}

/*
 * Parses a login response JSON into a success flag and reads the error only when success is false.
 */
using SimpleJSON;

namespace SimpleJSON
{
	public class LoginResult
	{
		bool _success;
		InAppError _error;
		public static LoginResult FromJson(string json)
		{
			LoginResult result = new LoginResult();
			
			var root = JSON.Parse(json);
			result._success = root["success"].AsBool;
			
			// On success no error is created and GetError returns null.
			if (!result._success)
			{
				result._error = InAppError.Create(root["error"]);
			}
			return result;
		}
		public bool IsSuccess()
		{
			return _success;
		}

		public InAppError GetError()
		{
			return _error;
		}
	}
}

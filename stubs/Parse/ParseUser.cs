// Stands in for the Parse SDK's ParseUser and the server's sign-up and log-in, over the in-memory store.
using System.Threading.Tasks;

namespace Parse
{
	/// <summary>
	/// A user row of the "_User" class. Signing up or logging in makes the user current;
	/// logging out clears it.
	/// </summary>
	public class ParseUser : ParseObject
	{
		const string userClassName = "_User";

		public ParseUser() : base(userClassName)
		{
		}

		public static ParseUser CurrentUser { get; internal set; }

		/// <summary>A query on the users ("_User" rows), e.g. to count those holding a name.</summary>
		public static ParseQuery<ParseUser> Query
		{
			get { return new ParseQuery<ParseUser>(userClassName); }
		}

		public string Username
		{
			get { object name; return fields.TryGetValue("username", out name) ? (string)name : null; }
			set { this["username"] = value; }
		}

		public string Password
		{
			set { this["password"] = value; }
		}

		public Task SignUpAsync()
		{
			if (Find(Username) != null)
				return Task.FromException(new ParseException(202, "Account already exists for this username."));
			Task saved = SaveAsync();
			CurrentUser = this;
			return saved;
		}

		public static Task<ParseUser> LogInAsync(string username, string password)
		{
			ParseObject row = Find(username);
			object stored = null;
			if (row == null || !row.fields.TryGetValue("password", out stored) || !Equals(stored, password))
				return Task.FromException<ParseUser>(new ParseException(101, "Invalid username/password."));
			ParseUser user = new ParseUser();
			user.CopyFrom(row);
			CurrentUser = user;
			return Task.FromResult(user);
		}

		public static void LogOut()
		{
			CurrentUser = null;
		}

		public static Task LogOutAsync()
		{
			CurrentUser = null;
			return Task.CompletedTask;
		}

		static ParseObject Find(string username)
		{
			return Rows(userClassName).Find(r => r.fields.ContainsKey("username") && (string)r.fields["username"] == username);
		}
	}
}

using UnityEngine;
using Parse;
using System.Threading.Tasks;
using System.Security.Cryptography;

public class UserService : MonoBehaviour
{
	// The password of the accounts made before each account had its own: they still log in with it.
	private string defaultPassword = "password";
	// Each account's own password is kept in PlayerPrefs under this key followed by the account's name.
	private string passwordKey = "parsepassword";
	private string newPassword;
	
	// Use this for initialization
	void Start () 
	{
		defaultPassword = "password";
	}
	
	#region PublicMethods
	
	public Task<ParseUser> Login(string userName)
	{
		Debug.Log ("Logging in..");
		
		return ParseUser.LogInAsync(userName, PlayerPrefs.GetString(passwordKey + userName, defaultPassword));
	}
	
	public Task Signup(string userName)
	{
		Debug.Log("Signing up..");
		// Sixteen bytes from the cryptographic generator give a 24-character Base64 password.
		byte[] bytes = new byte[16];
		using(RandomNumberGenerator generator = RandomNumberGenerator.Create())
			generator.GetBytes(bytes);
		// The password is kept only until SavePassword runs, so a second Signup before then
		// replaces it.
		newPassword = System.Convert.ToBase64String(bytes);
		ParseUser user = new ParseUser() { Username = userName, Password = newPassword};
		
		return user.SignUpAsync();
	}
	
	// Keeps the password of the account the last Signup made; called on the main thread once that sign-up succeeded.
	public void SavePassword(string userName)
	{
		// This must follow a successful Signup, because the stored password is whatever the most
		// recent Signup generated.
		PlayerPrefs.SetString(passwordKey + userName, newPassword);
	}
	
	public void Logout()
	{
		ParseUser.LogOut();
	}
	
	#endregion
	
}

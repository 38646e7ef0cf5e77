using UnityEngine;
using Parse;
using System.Threading.Tasks;

public class UserService : MonoBehaviour
{
	private string defaultPassword = "password";
	
	// Use this for initialization
	void Start () 
	{
		defaultPassword = "password";
	}
	
	#region PublicMethods
	
	public Task<ParseUser> Login(string userName)
	{
		Task<ParseUser> thisTask = null;
		
		Debug.Log ("Logging in..");
		
		thisTask = ParseUser.LogInAsync(userName, defaultPassword);
		return thisTask;
	}
	
	public Task Signup(string userName)
	{
		Debug.Log("Signing up..");
		ParseUser user = new ParseUser() { Username = userName, Password = defaultPassword};
		
		return user.SignUpAsync();
	}
	
	public void Logout()
	{
		ParseUser.LogOut();
	}
	
	#endregion
	
}

using UnityEngine.SocialPlatforms;

/// <summary>
/// The player signed in to the Play Game Services.
/// </summary>
public class GPGLocalUser : ILocalUser
{
	public string id;
	public string userName;

	public GPGLocalUser(string idIn, string userNameIn)
	{
		id = idIn;
		userName = userNameIn;
	}
}

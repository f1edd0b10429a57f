// Provider: the account kind the player logs in with (kept as an int in PlayerPrefs SocialNetworkProvider).
public enum Provider
{
	// Data: an unset PlayerPrefs int reads 0, the guest account.
	KII_GUEST = 0,
	/// <summary>
	/// Saved as the int 1; changing it breaks stored player choices.
	/// </summary>
	GOOGLE = 1,
}

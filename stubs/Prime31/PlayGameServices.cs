// Stand-in for Prime31 Play Game Services: sign-in that never completes here (no Google account), so the player stays signed out.
namespace Prime31
{
	public class GPGPlayerInfo
	{
		public string playerId = string.Empty;
		public string name = string.Empty;
	}

	public static class PlayGameServices
	{
		public static bool isSignedIn()
		{
			return false;
		}

		// No sign-in service answers here: the request is dropped and no event follows.
		public static void authenticate()
		{
		}

		public static void signOut()
		{
		}

		// Signed out, so the local player has no id or name.
		public static GPGPlayerInfo getLocalPlayerInfo()
		{
			return new GPGPlayerInfo();
		}
	}
}

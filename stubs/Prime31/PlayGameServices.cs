// Stand-in for Prime31 Play Game Services: sign-in that never completes here (no Google account), so the player stays signed out
// unless a test's own call (TestSignIn) signs one in; signOut ends it.
namespace Prime31
{
	public class GPGPlayerInfo
	{
		public string playerId = string.Empty;
		public string name = string.Empty;
	}

	public static class PlayGameServices
	{
		static GPGPlayerInfo s_Player;

		// host side: a signed-in Play player, as after a completed sign-in.
		public static void TestSignIn(string playerId, string name)
		{
			s_Player = new GPGPlayerInfo { playerId = playerId, name = name };
		}

		public static bool isSignedIn()
		{
			return s_Player != null;
		}

		// No sign-in service answers here: the request is dropped and no event follows.
		public static void authenticate()
		{
		}

		public static void signOut()
		{
			s_Player = null;
		}

		// Signed out, the local player has no id or name.
		public static GPGPlayerInfo getLocalPlayerInfo()
		{
			return s_Player ?? new GPGPlayerInfo();
		}
	}
}

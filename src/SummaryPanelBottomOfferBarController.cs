/*
 * Button handlers that open outside pages in the browser: a store listing picked by the
 * distribution platform, a Facebook group and a forum.
 */
using UnityEngine;

public class SummaryPanelBottomOfferBarController : MonoBehaviour {

	public void btnModel3_click()
	{
		// Only the AMA and GOO distributions open a page; any other value does nothing.
		switch (GlobalDist.platDist) {
		case GlobalDist.PlatformDistribution.AMA:
			Application.OpenURL ("https://www.amazon.com/Zalrevio-Inc-Model-Test-Drive/dp/B06XFSK3ZN/");
			break;
		case GlobalDist.PlatformDistribution.GOO:
			Application.OpenURL ("https://play.google.com/store/apps/details?id=com.zalrevio.model3testdrive");
			break;
		}


	}

	public void btnFacebookGroup_click()
	{
		Application.OpenURL ("https://www.facebook.com/groups/000000000000000/");
	}

	public void btnForum_click()
	{
		Application.OpenURL ("http://www.flightgame-forum.example/forum/");
	}

}

/*
 * Fills a loading bar by 0.03 every 0.3 seconds and shows the value as a whole percentage.
 */
using UnityEngine.UI;
using System.Collections;
using UnityEngine;

public class LoadingHandler: MonoBehaviour
{
	public Slider loadingBar;
	public Text loadingPercentage;

	public void LoadingProgress()
	{
		loadingBar.value = 0;
		loadingPercentage.text = "0%";
		StartCoroutine(LoadingIncrease());
	}

	private IEnumerator LoadingIncrease()
	{
		// About 34 steps of 0.3 s reach 1, so the fill takes roughly ten seconds; a 0–1 slider
		// clamps the last step at its maximum.
		while (loadingBar.value < 1)
		{
			yield return new WaitForSeconds(0.3f);
			loadingBar.value += 0.03f;
			// The int cast truncates, so 0.236 shows as "23%".
			loadingPercentage.text = (int)((loadingBar.value * 100)) + "%";
			Debug.Log("running " + loadingBar.value);
			if (loadingBar.value == 1)
			{
				Debug.Log("DONE LOADING");
			}
		}
	}
}

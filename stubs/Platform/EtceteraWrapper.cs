// Stand-in for the native "Etcetera" plugin wrapper (in-app web page, rate-this-app prompt), which cannot be had
// here: the web page's address and the review request are logged instead of shown.
using UnityEngine;

public static class EtceteraWrapper
{
	public static void ShowWebPage(string url)
	{
		Debug.Log("EtceteraWrapper: web page " + url);
	}

	public static void AskForReview(int launchesUntilPrompt, float hoursUntilFirstPrompt, float hoursBetweenPrompts, string title, string message, string url, bool bFlag)
	{
		Debug.Log("EtceteraWrapper: review request \"" + title + "\" / \"" + message + "\" after " + launchesUntilPrompt + " launches, "
			+ hoursUntilFirstPrompt + " h, then every " + hoursBetweenPrompts + " h: " + url);
	}
}

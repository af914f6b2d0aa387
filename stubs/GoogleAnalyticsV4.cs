// Stand-in for the Google Analytics plug-in (an analytics service, not rebuilt): a logged screen
// name is written to the log.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public void LogScreen(string title)
	{
		Debug.Log("Analytics screen: " + title);
	}
}

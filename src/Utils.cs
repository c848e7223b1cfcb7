using System;
using System.Collections;
using UnityEngine;

public static class Utils
{
	public static bool isTablet
	{
		get
		{
			float dpi = Screen.dpi > 0 ? Screen.dpi : 160f;
			float inches = Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height) / dpi;
			return inches >= 6.5f;
		}
	}

	// Waits until the condition holds; with a delay, it must still hold after that many seconds.
	public static IEnumerator WaitFor(Func<bool> condition, float delay = 0f)
	{
		while (true)
		{
			while (!condition())
			{
				yield return 0;
			}
			if (delay <= 0f)
			{
				yield break;
			}
			yield return new WaitForSeconds(delay);
			if (condition())
			{
				yield break;
			}
		}
	}
}

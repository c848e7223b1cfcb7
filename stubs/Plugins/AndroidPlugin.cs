// Stand-in for the Android device plugin: package name, store flavour and screen density.
using UnityEngine;

namespace AndroidPlugin
{
	public static class Core
	{
		public static string PackageName = "com.example.game";
		public static bool AmazonBuild = false;

		public static bool IsAmazon() { return AmazonBuild; }

		// Screen density, or the given one when the device reports none.
		public static float dpi(int fallback) { return Screen.dpi == 0 ? fallback : Screen.dpi; }
	}
}

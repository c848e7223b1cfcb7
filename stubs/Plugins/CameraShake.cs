// Stand-in for the camera-shake plugin: nothing is drawn, so a shake is only logged.
using UnityEngine;

namespace Thinksquirrel.Utilities
{
	public static class CameraShake
	{
		public static void ShakeAll() { Debug.Log("[CameraShake] ShakeAll"); }
	}
}

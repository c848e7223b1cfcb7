// Stand-in for the Unity engine (a host program, not rebuilt): scene loading by name.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// Loads at the end of the current frame, as Application.LoadLevel.
		public static void LoadScene(string sceneName)
		{
			Application.LoadLevel(sceneName);
		}
	}
}

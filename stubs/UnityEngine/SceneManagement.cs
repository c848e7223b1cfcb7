// Stand-in for the Unity engine (a host program, not rebuilt): the scene-loading namespace HomeManager imports.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
	}
}

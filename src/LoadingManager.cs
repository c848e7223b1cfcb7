/*
 * Changes scenes in two steps through an intermediate "Loading" scene. The static LoadLevel stores
 * the target in GlobalManager and opens Loading. The LoadingManager in that scene then reads the
 * target in Start and loads the real scene after a short wait. Awake puts the tutorial popup
 * manager into loading mode first.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LoadingManager : MonoBehaviour
{
	public enum enumSceneToLoad
	{
		None,
		Home,
		LevelSelector,
		Game,
		BlobPartyEaster2016LevelSelector,
		BlobPartyEaster2016Game
	}

	public Slider uiSlider;

	public TutoPopupManager tutoPopupManager;

	public static void LoadLevel(LoadingManager.enumSceneToLoad sceneToLoad)
	{
		if (LevelsManagerPrefab.Instance != null)
		{
			// Called with false before leaving; the Easter level selector case below calls it with
			// true.
			LevelsManagerPrefab.Instance.KillMeIfIamFamous(false);
		}
		GlobalManager.Instance.sceneToLoad = sceneToLoad;
		UnityEngine.Application.LoadLevel("Loading");
	}

	private void Awake()
	{
		this.tutoPopupManager.isLoadingMode = true;
	}

	private void Start()
	{
		PluginScript.Instance.hidePub(0);
		base.StartCoroutine(this.loadCoroutine());
	}

	private IEnumerator loadCoroutine()
	{
		// Yields at least one frame, so the Loading scene can draw before the blocking LoadLevel
		// call.
		yield return new WaitForSeconds(0.01f);
		switch (GlobalManager.Instance.sceneToLoad)
		{
		// None, Home and any unknown value all lead to "Menu".
		case LoadingManager.enumSceneToLoad.None:
			UnityEngine.Application.LoadLevel("Menu");
			break;
		case LoadingManager.enumSceneToLoad.Home:
			UnityEngine.Application.LoadLevel("Menu");
			break;
		case LoadingManager.enumSceneToLoad.LevelSelector:
			UnityEngine.Application.LoadLevel("LevelSelector");
			break;
		case LoadingManager.enumSceneToLoad.Game:
			UnityEngine.Application.LoadLevel("Main2");
			break;
		case LoadingManager.enumSceneToLoad.BlobPartyEaster2016LevelSelector:
			LevelsManagerPrefab.Instance.KillMeIfIamFamous(true);
			// The Easter skin is set before the level selector scene loads.
			GameTypeManager.Instance._skintype = GameTypeManager.GameSkinType.BlobPartyEaster2016;
			UnityEngine.Application.LoadLevel("LevelSelectorEaster2016");
			break;
		case LoadingManager.enumSceneToLoad.BlobPartyEaster2016Game:
			UnityEngine.Application.LoadLevel("Main2Easter2016");
			break;
		default:
			UnityEngine.Application.LoadLevel("Menu");
			break;
		}
		yield break;
	}
}

/*
 * Plays HomeManager's shared frame list on this item's Image, puts its resting sprite back, then
 * tells HomeManager it has finished. A request made while the animation is running is ignored.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// A character of the home screen: plays its animation (HomeManager's frames) and tells HomeManager when done.
public class HomeBlobAnimItem : MonoBehaviour
{
	public float frameTime = 0.1f;

	public bool playing;

	public void playAnimNow()
	{
		if (playing)
		{
			return;
		}
		StartCoroutine(playAnim());
	}

	IEnumerator playAnim()
	{
		playing = true;
		HomeManager home = HomeManager.Instance;
		Image image = GetComponent<Image>();
		// Saved so the item returns to its own sprite after the shared frames.
		Sprite rest = image != null ? image.sprite : null;
		if (home != null && home.blobAnimSprites != null)
		{
			foreach (Sprite frame in home.blobAnimSprites)
			{
				if (image != null)
				{
					image.sprite = frame;
				}
				yield return new WaitForSeconds(frameTime);
			}
		}
		if (image != null)
		{
			image.sprite = rest;
		}
		// One more frame's pause before the item counts as free and HomeManager is told.
		yield return new WaitForSeconds(frameTime);
		playing = false;
		if (home != null)
		{
			home.homeBlobAnimEnded();
		}
	}
}

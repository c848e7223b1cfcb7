using UnityEngine;
using UnityEngine.UI;

// The colour targets of the game page: item i stands for colour i and shows how many are still wanted.
public class ColorTargetBar : MonoBehaviour
{
	public GameObject[] items;

	public Text[] counts;

	void Update()
	{
		if (SessionAssistant.main == null || SessionAssistant.main.countOfEachTargetCount == null)
		{
			return;
		}
		int[] wanted = SessionAssistant.main.countOfEachTargetCount;
		for (int i = 0; i < items.Length; i++)
		{
			bool show = i < wanted.Length && wanted[i] > 0;
			if (items[i] != null && items[i].activeSelf != show)
			{
				items[i].SetActive(show);
			}
			if (show && counts != null && i < counts.Length && counts[i] != null)
			{
				counts[i].text = wanted[i].ToString();
			}
		}
	}
}

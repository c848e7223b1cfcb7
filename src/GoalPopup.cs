using UnityEngine;
using UnityEngine.UI;

// The level's goal, shown before playing: level number, target and moves or time.
public class GoalPopup : MonoBehaviour
{
	public Text levelText;

	public Text targetText;

	public Text limitText;

	protected virtual void OnEnable()
	{
		if (levelText != null && GlobalManager.Instance != null)
		{
			levelText.text = TextManager.translate["res_goalLevel"].Replace("%1s", (GlobalManager.Instance.currentLevelIdx + 1).ToString());
		}
		if (targetText != null)
		{
			targetText.text = TargetText();
		}
		if (limitText != null)
		{
			limitText.text = LimitText();
		}
	}

	public static string TargetText()
	{
		if (LevelProfile.main == null || SessionAssistant.main == null)
		{
			return string.Empty;
		}
		switch (LevelProfile.main.target)
		{
			case FieldTarget.Color:
				string colors = string.Empty;
				int[] counts = SessionAssistant.main.countOfEachTargetCount;
				for (int i = 0; counts != null && i < counts.Length; i++)
				{
					if (counts[i] > 0)
					{
						string name = FieldAssistant.main != null && i < FieldAssistant.main.chipTypes.Length ? FieldAssistant.main.chipTypes[i] : i.ToString();
						colors += (colors == string.Empty ? string.Empty : ", ") + counts[i] + " " + name;
					}
				}
				return TextManager.translate["res_goalColor"].Replace("%1s", colors);
			case FieldTarget.Block:
				return TextManager.translate["res_goalBlock"];
			case FieldTarget.Jelly:
				return TextManager.translate["res_goalJelly"];
			case FieldTarget.Stone:
				return TextManager.translate["res_goalStone"];
			case FieldTarget.Branch:
				return TextManager.translate["res_goalBranch"];
			case FieldTarget.SugarDrop:
				return TextManager.translate["res_goalSugarDrop"].Replace("%1s", SessionAssistant.main.targetSugarDropsCount.ToString());
			default:
				return string.Empty;
		}
	}

	public static string LimitText()
	{
		if (LevelProfile.main == null || SessionAssistant.main == null)
		{
			return string.Empty;
		}
		if (LevelProfile.main.limitation == Limitation.Time)
		{
			return TextManager.translate["res_goalTime"].Replace("%1s", Mathf.CeilToInt(SessionAssistant.main.timeLeft).ToString());
		}
		return TextManager.translate["res_goalMoves"].Replace("%1s", SessionAssistant.main.movesCount.ToString());
	}
}

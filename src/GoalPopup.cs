using UnityEngine;

// The level's goal, shown before playing.
public class GoalPopup : MonoBehaviour
{
	protected virtual void OnEnable()
	{
	}
}

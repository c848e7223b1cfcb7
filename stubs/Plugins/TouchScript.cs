// Stand-in for the touch-gestures plugin (GameManager imports its namespace).
using UnityEngine;

namespace TouchScript.Gestures
{
	public class TapGesture : MonoBehaviour
	{
	}
}

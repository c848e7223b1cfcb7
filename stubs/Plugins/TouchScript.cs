// Stand-in for the touch-gestures plugin (GameManager imports its namespace): a tap gesture a start can fire.
using System;
using UnityEngine;

namespace TouchScript.Gestures
{
	public class TapGesture : MonoBehaviour
	{
		public event EventHandler<EventArgs> Tapped;

		public void Tap()
		{
			if (Tapped != null)
				Tapped(this, EventArgs.Empty);
		}
	}
}

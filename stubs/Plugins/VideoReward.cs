// Stand-in for the rewarded-video ad mediation: a readiness flag decides the result; nothing is shown.
using System;
using UnityEngine;
using UnityEngine.Advertisements;

// Present only when a scene holds one (callers fall back to Advertisement when Instance is null).
public class VideoReward : MonoBehaviour
{
	static VideoReward instance;

	public static VideoReward Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType<VideoReward>();
			return instance;
		}
	}

	public bool ready = true;
	public bool lastUnity = false;  // the last video came from the Unity network (else another one)
	public int shownCount;
	public ShowResult lastResult;

	void Awake()
	{
		if (instance == null)
			instance = this;
	}

	public bool IsReady() { return ready; }

	public void Show(Action<ShowResult> callback)
	{
		lastResult = ready ? ShowResult.Finished : ShowResult.Failed;
		if (ready)
			shownCount++;
		Debug.Log("[VideoReward] Show: " + lastResult);
		if (callback != null)
			callback(lastResult);
	}
}

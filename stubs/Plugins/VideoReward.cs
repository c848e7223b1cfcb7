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

	void Awake()
	{
		if (instance == null)
			instance = this;
	}

	public bool IsReady() { return ready; }

	public void Show(Action<ShowResult> callback)
	{
		ShowResult result = ready ? ShowResult.Finished : ShowResult.Failed;
		Debug.Log("[VideoReward] Show: " + result);
		if (callback != null)
			callback(result);
	}
}

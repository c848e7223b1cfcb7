// Stand-in for the cloud-save plugin: preferences kept in PlayerPrefs; no network, nothing leaves the device.
using UnityEngine;

namespace Cloud
{
	public static class I
	{
		public static bool enabled = true;
	}

	// Version info of the other copy handed to DataBehaviour.sync; the local-only stand-in has none to give.
	public class DataVersion
	{
	}

	// A component whose data the cloud would save: its size, its bytes, merging another copy, change notice.
	public class DataBehaviour : MonoBehaviour
	{
		public virtual int length() { return 0; }
		public virtual void fill(byte[] data, int start) { }
		public virtual void sync(byte[] data, int start, int size, DataVersion exVersion) { }
		public virtual void register_onchange(System.Action onchange) { }
	}

	// An int kept in PlayerPrefs under key.
	[System.Serializable]
	public class PlayerPreference
	{
		public string key;
		public int defaultValue;

		public PlayerPreference() { }
		public PlayerPreference(string key, int defaultValue = 0) { this.key = key; this.defaultValue = defaultValue; }

		public int val
		{
			get { return PlayerPrefs.GetInt(key, defaultValue); }
			set { PlayerPrefs.SetInt(key, value); }
		}
	}

	// A string kept in PlayerPrefs under key.
	[System.Serializable]
	public class PlayerPreferenceString
	{
		public string key;
		public string defaultValue = "";

		public string val
		{
			get { return PlayerPrefs.GetString(key, defaultValue ?? ""); }
			set { PlayerPrefs.SetString(key, value ?? ""); }
		}

		// The cloud would be told of a change; nothing here listens.
		public void addOnChange(System.Action action) { }
	}
}

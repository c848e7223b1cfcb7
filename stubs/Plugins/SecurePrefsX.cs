// Stand-in for the secure-prefs plugin: string arrays kept in PlayerPrefs, one length-prefixed string each.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class SecurePrefsX
{
	const string Prefix = "SecurePrefsX.";

	// Each item as "<length>:<text>"; a missing key reads as an empty array.
	public static void SetStringArray(string key, string[] values)
	{
		StringBuilder sb = new StringBuilder();
		foreach (string v in values)
		{
			string s = v ?? "";
			sb.Append(s.Length).Append(':').Append(s);
		}
		PlayerPrefs.SetString(Prefix + key, sb.ToString());
	}

	public static string[] GetStringArray(string key)
	{
		string data = PlayerPrefs.GetString(Prefix + key, "");
		List<string> list = new List<string>();
		int i = 0;
		while (i < data.Length)
		{
			int colon = data.IndexOf(':', i);
			int len;
			if (colon < 0 || !int.TryParse(data.Substring(i, colon - i), out len) || colon + 1 + len > data.Length)
				break;
			list.Add(data.Substring(colon + 1, len));
			i = colon + 1 + len;
		}
		return list.ToArray();
	}
}

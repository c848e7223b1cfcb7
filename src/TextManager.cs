/*
 * Loads key=value lines once, on first use of translate, into a dictionary whose indexer gives
 * back the key itself when it is missing.
 */
using System.Collections.Generic;
using UnityEngine;

// The game's texts (English), read from Resources/TextManager.txt: one key=value a line.
public static class TextManager
{
	public class Texts : Dictionary<string, string>
	{
		public new string this[string key]
		{
			get
			{
				string value;
				// A missing key reads as the key, so an unknown text shows its key instead of
				// throwing.
				return TryGetValue(key, out value) ? value : key;
			}
			set
			{
				base[key] = value;
			}
		}
	}

	static Texts texts;

	public static Texts translate
	{
		get
		{
			if (texts == null)
			{
				texts = Load("TextManager");
			}
			return texts;
		}
	}

	static Texts Load(string path)
	{
		Texts result = new Texts();
		TextAsset asset = Resources.Load<TextAsset>(path);
		if (asset == null)
		{
			Debug.LogError("TextManager: no Resources/" + path);
			return result;
		}
		foreach (string raw in asset.text.Split('\n'))
		{
			string line = raw.TrimEnd('\r');
			int eq = line.IndexOf('=');
			// Skips lines with no '=', with '=' first (empty key), or starting with '#'.
			if (eq <= 0 || line.StartsWith("#"))
			{
				continue;
			}
			// The key is trimmed; in the value a literal backslash-n becomes a newline. A later
			// duplicate key overwrites the earlier one.
			result[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Replace("\\n", "\n");
		}
		return result;
	}
}

// Stand-in for the on-screen debug panel: keeps the last value logged per key.
using System.Collections.Generic;

public static class DebugPanel
{
	public static readonly Dictionary<string, object> values = new Dictionary<string, object>();

	public static void Log(string key, string group, object value)
	{
		values[key] = value;
	}
}

// Stand-in for the on-screen debug panel: nothing is drawn, so nothing is kept.
public static class DebugPanel
{
	public static void Log(string key, string group, object value)
	{
	}
}

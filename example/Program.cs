// The start: Unity's part and no more. Builds the scenes, runs frames and takes one player command a line.
using System;

public static class Program
{
	public static void Main(string[] args)
	{
		string game = args.Length > 0 ? args[0] : "BlobParty";
		string prefs = args.Length > 1 ? args[1] : "game.prefs";
		Player player = new Player(game, prefs);
		Console.WriteLine("started " + game + ", prefs " + prefs + " (commands: click, tap, swap, link, key, wait, show, set)");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.Write(player.Do(line));
		}
	}
}

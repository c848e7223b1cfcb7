using System.Collections.Generic;

// Reads comma separated text: the first row names the columns, each other row becomes a dictionary
// of the row's values as strings.
public static class CSVReader
{
	public static List<Dictionary<string, object>> Read(string text)
	{
		List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
		string[] lines = text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
		string[] header = null;
		foreach (string line in lines)
		{
			if (line.Trim().Length == 0)
			{
				continue;
			}
			string[] fields = line.Split(',');
			if (header == null)
			{
				header = fields;
				continue;
			}
			Dictionary<string, object> row = new Dictionary<string, object>();
			for (int i = 0; i < header.Length && i < fields.Length; i++)
			{
				row[header[i].Trim()] = fields[i].Trim();
			}
			rows.Add(row);
		}
		return rows;
	}
}

using System.Collections.Generic;
using System.Globalization;
using System.Text;

// Reads comma separated text: the first row names the columns, each other row becomes a dictionary
// (numbers as int or float, the rest as strings; double quotes may enclose a field).
public static class CSVReader
{
	public static List<Dictionary<string, object>> Read(string text)
	{
		List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
		if (string.IsNullOrEmpty(text))
		{
			return rows;
		}
		string[] lines = text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
		List<string> header = null;
		foreach (string line in lines)
		{
			if (line.Trim().Length == 0)
			{
				continue;
			}
			List<string> fields = SplitLine(line);
			if (header == null)
			{
				header = fields;
				continue;
			}
			Dictionary<string, object> row = new Dictionary<string, object>();
			for (int i = 0; i < header.Count && i < fields.Count; i++)
			{
				row[header[i]] = Parse(fields[i]);
			}
			rows.Add(row);
		}
		return rows;
	}

	static object Parse(string value)
	{
		int n;
		if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
		{
			return n;
		}
		float f;
		if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
		{
			return f;
		}
		return value;
	}

	static List<string> SplitLine(string line)
	{
		List<string> fields = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < line.Length; i++)
		{
			char c = line[i];
			if (quoted)
			{
				if (c == '"' && i + 1 < line.Length && line[i + 1] == '"')
				{
					field.Append('"');
					i++;
				}
				else if (c == '"')
				{
					quoted = false;
				}
				else
				{
					field.Append(c);
				}
			}
			else if (c == '"')
			{
				quoted = true;
			}
			else if (c == ',')
			{
				fields.Add(field.ToString().Trim());
				field.Length = 0;
			}
			else
			{
				field.Append(c);
			}
		}
		fields.Add(field.ToString().Trim());
		return fields;
	}
}

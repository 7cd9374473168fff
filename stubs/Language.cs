// Stand-in for the localization package: Language.Get(key) reads the program's strings from the data
// file shipped with the main code (data/Languages.txt beside the program: lines "KEY=text").
using System;
using System.Collections.Generic;
using System.IO;

public static class Language
{
	static Dictionary<string, string> strings;
	public static string Get(string key)
	{
		if (strings == null)
		{
			strings = new Dictionary<string, string>();
			string path = Path.Combine(AppContext.BaseDirectory, "data", "Languages.txt");
			if (File.Exists(path))
				foreach (var l in File.ReadAllLines(path))
				{
					int i = l.IndexOf('=');
					if (i > 0 && !l.StartsWith("#")) strings[l.Substring(0, i).Trim()] = l.Substring(i + 1).Replace("\\n", "\n");
				}
		}
		string s;
		return strings.TryGetValue(key, out s) ? s : key;
	}
}

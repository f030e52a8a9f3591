using System.Collections.Generic;
using System.IO;

/// <summary>
/// The game's texts by key, read from the embedded strings.txt (lines "key=value", '#' comments).
/// </summary>
public static class Local {
	public static Dictionary<string, string> STR = Read();

	private static Dictionary<string, string> Read() {
		Dictionary<string, string> table = new Dictionary<string, string>();
		using (StreamReader reader = new StreamReader(typeof(Local).Assembly.GetManifestResourceStream("strings.txt"))) {
			string line;
			while ((line = reader.ReadLine()) != null) {
				int split = line.IndexOf('=');
				if (split > 0 && !line.StartsWith("#")) {
					table[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim().Replace("\\n", "\n");
				}
			}
		}
		return table;
	}
}

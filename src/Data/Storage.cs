/*
 * Saves and loads IStorable objects as tab-separated text files. Load rebuilds each value from the
 * type name and text that Save wrote, then replaces storageData with the whole table. Callers set
 * directory before each call because it prefixes every file name.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;

/// <summary>
/// Saves IStorables as text files (one "key TAB type TAB value" line per entry) under the save folder, key = directory + storageID.
/// </summary>
public static class Storage {
	public static string directory = "";

	private static string GetPath(IStorable obj) {
		string folder = Environment.GetEnvironmentVariable("GLATORIAN_SAVE");
		// Example: with no GLATORIAN_SAVE set, directory "" and storageID "X", the file is X.txt
		// in the folder "save".
		return Path.Combine(string.IsNullOrEmpty(folder) ? "save" : folder, directory + obj.storageID + ".txt");
	}

	public static void Save(IStorable obj) {
		string path = GetPath(obj);
		StringBuilder text = new StringBuilder();
		foreach (DictionaryEntry entry in obj.storageData) {
			text.Append(entry.Key).Append('\t').Append(entry.Value.GetType().FullName).Append('\t');
			text.Append(Convert.ToString(entry.Value, CultureInfo.InvariantCulture)).Append('\n');
		}
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
		File.WriteAllText(path, text.ToString());
	}

	public static void Load(IStorable obj) {
		string path = GetPath(obj);
		if (!File.Exists(path)) {
			Hashtable defaults = obj.storageDataDefaults;	// the getter sets obj's own fields to their defaults
			return;
		}
		Hashtable data = new Hashtable();
		foreach (string line in File.ReadAllLines(path)) {
			// The line is split into at most three parts, so tabs inside the value stay in it, and
			// shorter lines are skipped.
			string[] parts = line.Split(new char[] {'\t'}, 3);
			if (parts.Length < 3) { continue; }
			Type type = Type.GetType(parts[1]) ?? typeof(Storage).Assembly.GetType(parts[1]);
			// Enums need Enum.Parse because Convert.ChangeType cannot make them, and Save wrote
			// enums by name.
			data[parts[0]] = type.IsEnum ? Enum.Parse(type, parts[2]) : Convert.ChangeType(parts[2], type, CultureInfo.InvariantCulture);
		}
		obj.storageData = data;
	}

	public static void Execute(StorageOperation op) {
		op.Run();
	}

	public static void Execute(StorageOperation op, Action callback) {
		op.Run();
		if (callback != null) {
			callback();
		}
	}
}

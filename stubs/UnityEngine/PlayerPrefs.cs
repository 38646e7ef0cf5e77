// Stands in for the Unity engine: UnityEngine.PlayerPrefs, kept in memory and written to a file on Save.
// File format: one value a line, "type<TAB>key<TAB>value" with type i, f or s; \\, \t, \n and \r escaped.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static partial class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string filePath;

		/// <summary>Keeps the values in the file at path (none: memory only) and loads what it holds.</summary>
		public static void UseFile(string path)
		{
			filePath = path;
			values.Clear();
			if (path == null || !File.Exists(path))
				return;
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3)
					continue;
				string key = Unescape(parts[1]);
				string text = Unescape(parts[2]);
				if (parts[0] == "i")
					values[key] = int.Parse(text, CultureInfo.InvariantCulture);
				else if (parts[0] == "f")
					values[key] = float.Parse(text, CultureInfo.InvariantCulture);
				else if (parts[0] == "s")
					values[key] = text;
			}
		}

		/// <summary>
		/// Only this call writes the file, while Unity also writes its preferences by itself when
		/// the application quits.
		/// </summary>
		public static void Save()
		{
			if (filePath == null)
				return;
			var lines = new List<string>();
			foreach (KeyValuePair<string, object> pair in values)
			{
				string type, text;
				if (pair.Value is int)
				{
					type = "i";
					text = ((int)pair.Value).ToString(CultureInfo.InvariantCulture);
				}
				else if (pair.Value is float)
				{
					type = "f";
					text = ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture);
				}
				else
				{
					type = "s";
					text = (string)pair.Value;
				}
				lines.Add(type + "\t" + Escape(pair.Key) + "\t" + Escape(text));
			}
			string dir = Path.GetDirectoryName(Path.GetFullPath(filePath));
			Directory.CreateDirectory(dir);
			File.WriteAllLines(filePath, lines, new UTF8Encoding(false));
		}

		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value ?? ""; }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static string GetString(string key) { return GetString(key, ""); }

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); }
		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			var sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else
					sb.Append(c);
			}
			return sb.ToString();
		}
	}
}

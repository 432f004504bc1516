// Stand-in for the cs_IniHandlerDevelop INI handler: holds categories ("[name]" sections) of
// "key=value" pairs, read from and written to INI text.
using System;
using System.Collections;
using System.IO;
using System.Text;

namespace cs_IniHandlerDevelop
{
	/// <summary>
	/// The categories and values of an INI text, in the order they were added.
	/// </summary>
	public class IniStructure
	{
		// Category names in order, and for each name (ignoring case) a Category.
		private ArrayList Names = new ArrayList();
		private Hashtable Categories = new Hashtable(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// The keys of one category in order, with their values.
		/// </summary>
		private class Category
		{
			public ArrayList Keys = new ArrayList();
			public Hashtable Values = new Hashtable(StringComparer.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Creates an empty structure.
		/// </summary>
		public IniStructure()
		{
		}

		/// <summary>
		/// Adds a category. Returns false when it already exists.
		/// </summary>
		public bool AddCategory(string Name)
		{
			if (Categories.ContainsKey(Name))
				return false;
			Names.Add(Name);
			Categories[Name] = new Category();
			return true;
		}

		/// <summary>
		/// Adds a key to a category, creating the category if needed. Returns false when the key
		/// already exists; use <see cref="ModifyValue"/> to change it.
		/// </summary>
		public bool AddValue(string CategoryName, string Key, string Value)
		{
			AddCategory(CategoryName);
			Category c = (Category)Categories[CategoryName];
			if (c.Values.ContainsKey(Key))
				return false;
			c.Keys.Add(Key);
			c.Values[Key] = Value;
			return true;
		}

		/// <summary>
		/// Changes the value of an existing key. Returns false when the category or key is
		/// missing.
		/// </summary>
		public bool ModifyValue(string CategoryName, string Key, string Value)
		{
			Category c = (Category)Categories[CategoryName];
			if (c == null || !c.Values.ContainsKey(Key))
				return false;
			c.Values[Key] = Value;
			return true;
		}

		/// <summary>
		/// The value of a key, or null when the category or key is missing.
		/// </summary>
		public string GetValue(string CategoryName, string Key)
		{
			Category c = (Category)Categories[CategoryName];
			if (c == null)
				return null;
			return (string)c.Values[Key];
		}

		/// <summary>
		/// The names of all categories, in order.
		/// </summary>
		public string[] GetCategories()
		{
			return (string[])Names.ToArray(typeof(string));
		}

		/// <summary>
		/// The keys of a category in order, or null when the category is missing.
		/// </summary>
		public string[] GetKeys(string CategoryName)
		{
			Category c = (Category)Categories[CategoryName];
			if (c == null)
				return null;
			return (string[])c.Keys.ToArray(typeof(string));
		}

		/// <summary>
		/// Reads INI text. Blank lines, lines starting with ';' or '#' and keys before the first
		/// category are skipped; a repeated key keeps its first value.
		/// </summary>
		public static IniStructure ReadInifromString(string Text)
		{
			IniStructure ini = new IniStructure();
			string category = null;
			StringReader sr = new StringReader(Text);
			string line;

			while ((line = sr.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith(";") || line.StartsWith("#"))
					continue;

				if (line.StartsWith("[") && line.EndsWith("]"))
				{
					category = line.Substring(1, line.Length - 2).Trim();
					ini.AddCategory(category);
					continue;
				}

				int eq = line.IndexOf('=');
				if (eq < 0 || category == null)
					continue;
				ini.AddValue(category, line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim());
			}
			return ini;
		}

		/// <summary>
		/// Writes the structure as INI text: each category as "[name]" followed by its
		/// "key=value" lines and a blank line.
		/// </summary>
		public static string WriteIni2String(IniStructure Ini)
		{
			StringBuilder sb = new StringBuilder();
			foreach (string name in Ini.Names)
			{
				Category c = (Category)Ini.Categories[name];
				sb.Append("[" + name + "]" + Environment.NewLine);
				foreach (string key in c.Keys)
					sb.Append(key + "=" + c.Values[key] + Environment.NewLine);
				sb.Append(Environment.NewLine);
			}
			return sb.ToString();
		}
	}
}

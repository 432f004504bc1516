// Stand-in for the CommandLine.Utility.Arguments parser: reads "-name value", "/name value",
// "--name=value" and lone flags from the start arguments; everything else is a loose parameter.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Text.RegularExpressions;

namespace CommandLine.Utility
{
	/// <summary>
	/// The parsed start arguments.
	/// </summary>
	public class Arguments
	{
		// Option names are stored lower case by the StringDictionary, so lookups ignore case.
		private StringDictionary Parameters = new StringDictionary();
		private ArrayList Loose = new ArrayList();

		// A prefix (--, - or /), a name of word characters and an optional "=value" or ":value".
		// A path such as "/home/me/list.todo" has no valid name and stays a loose parameter.
		private static Regex Option = new Regex(@"^(--|-|/)(\w[\w\-]*)(?:[=:](.*))?$");

		/// <summary>
		/// Parses the given start arguments.
		/// </summary>
		public Arguments(string[] Args)
		{
			string pending = null;

			foreach (string arg in Args)
			{
				Match m = Option.Match(arg);
				if (m.Success)
				{
					// An option followed directly by another option is a flag.
					if (pending != null)
						Parameters[pending] = "true";

					if (m.Groups[3].Success)
					{
						Parameters[m.Groups[2].Value] = m.Groups[3].Value;
						pending = null;
					}
					else
						pending = m.Groups[2].Value;
				}
				else if (pending != null)
				{
					// "-name value": the plain argument after an option is its value.
					Parameters[pending] = arg;
					pending = null;
				}
				else
					Loose.Add(arg);
			}

			// An option at the very end is a flag.
			if (pending != null)
				Parameters[pending] = "true";
		}

		/// <summary>
		/// The value of the named option, "true" for a lone flag, or null when it was not given.
		/// </summary>
		public string this[string Param]
		{
			get
			{
				return Parameters[Param];
			}
		}

		/// <summary>
		/// The arguments that are neither options nor option values (such as a file to open), in
		/// the order given.
		/// </summary>
		public string[] LooseParameters
		{
			get
			{
				return (string[])Loose.ToArray(typeof(string));
			}
		}
	}
}

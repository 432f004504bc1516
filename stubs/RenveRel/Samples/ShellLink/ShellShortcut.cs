// Stand-in for the RenveRel ShellShortcut wrapper around the Windows shell link (.lnk) COM object:
// the link's fields are written to and read from a small "name=value" text file at the link's path.
using System;
using System.Diagnostics;
using System.IO;

namespace RenveRel.Samples.ShellLink
{
	/// <summary>
	/// A shell link stored as a text file.
	/// </summary>
	public class ShellShortcut
	{
		private string m_LinkPath;
		private string m_Path = "";
		private string m_Arguments = "";
		private string m_WorkingDirectory = "";
		private string m_Description = "";
		private string m_IconPath = "";
		private int m_IconIndex = 0;
		private ProcessWindowStyle m_WindowStyle = ProcessWindowStyle.Normal;

		/// <summary>
		/// Opens the link at the given path, reading its fields when the file exists.
		/// </summary>
		public ShellShortcut(string linkPath)
		{
			m_LinkPath = linkPath;
			if (!File.Exists(linkPath))
				return;

			StreamReader sr = new StreamReader(linkPath);
			try
			{
				string line;
				while ((line = sr.ReadLine()) != null)
				{
					int eq = line.IndexOf('=');
					// Lines without "=" (such as a binary Windows link) are skipped.
					if (eq < 0)
						continue;
					string value = line.Substring(eq + 1);
					switch (line.Substring(0, eq))
					{
						case "Path": m_Path = value; break;
						case "Arguments": m_Arguments = value; break;
						case "WorkingDirectory": m_WorkingDirectory = value; break;
						case "Description": m_Description = value; break;
						case "IconPath": m_IconPath = value; break;
						case "IconIndex": m_IconIndex = Convert.ToInt32(value); break;
						case "WindowStyle": m_WindowStyle = (ProcessWindowStyle)Enum.Parse(typeof(ProcessWindowStyle), value); break;
					}
				}
			}
			finally
			{
				sr.Close();
			}
		}

		/// <summary>
		/// The target the link starts.
		/// </summary>
		public string Path
		{
			get { return m_Path; }
			set { m_Path = value; }
		}

		/// <summary>
		/// The arguments passed to the target.
		/// </summary>
		public string Arguments
		{
			get { return m_Arguments; }
			set { m_Arguments = value; }
		}

		/// <summary>
		/// The folder the target starts in.
		/// </summary>
		public string WorkingDirectory
		{
			get { return m_WorkingDirectory; }
			set { m_WorkingDirectory = value; }
		}

		/// <summary>
		/// The link's description.
		/// </summary>
		public string Description
		{
			get { return m_Description; }
			set { m_Description = value; }
		}

		/// <summary>
		/// The file that holds the link's icon.
		/// </summary>
		public string IconPath
		{
			get { return m_IconPath; }
			set { m_IconPath = value; }
		}

		/// <summary>
		/// The index of the icon in <see cref="IconPath"/>.
		/// </summary>
		public int IconIndex
		{
			get { return m_IconIndex; }
			set { m_IconIndex = value; }
		}

		/// <summary>
		/// The window style the target starts with.
		/// </summary>
		public ProcessWindowStyle WindowStyle
		{
			get { return m_WindowStyle; }
			set { m_WindowStyle = value; }
		}

		/// <summary>
		/// Writes the link file.
		/// </summary>
		public void Save()
		{
			StreamWriter sw = new StreamWriter(m_LinkPath, false);
			try
			{
				sw.WriteLine("Path=" + m_Path);
				sw.WriteLine("Arguments=" + m_Arguments);
				sw.WriteLine("WorkingDirectory=" + m_WorkingDirectory);
				sw.WriteLine("Description=" + m_Description);
				sw.WriteLine("IconPath=" + m_IconPath);
				sw.WriteLine("IconIndex=" + m_IconIndex);
				sw.WriteLine("WindowStyle=" + m_WindowStyle);
			}
			finally
			{
				sw.Close();
			}
		}
	}
}

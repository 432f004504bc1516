/*
 * Manages a startup shortcut to the running executable in the Startup folder, or in an "autostart"
 * folder under application data when Startup is empty. Get finds an existing one and loads its
 * settings into the shared static fields, Create writes a shortcut from those fields, and Delete
 * removes the one Get finds.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace MyTodo
{
	public class ShortCut
	{
		//The link's shortcut file 
		private static RenveRel.Samples.ShellLink.ShellShortcut myShortcut;
		//Start menu item path; where the system has none (Mono), the per-user autostart folder
		private static string StartupPath = Environment.GetFolderPath
			(Environment.SpecialFolder.Startup) != "" ? Environment.GetFolderPath(Environment.SpecialFolder.Startup)
			: Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "autostart")).FullName;
	 
		/// <summary>
		/// These defaults are used by Create until a successful Get replaces them with the found
		/// shortcut's settings.
		/// </summary>
		public static string name = "MyTodo.lnk";
		public static string description = "MyTodo";
		public static string iconpath =System.Windows.Forms.Application.ExecutablePath;
		public static System.Diagnostics.ProcessWindowStyle style = System.Diagnostics.ProcessWindowStyle.Normal;
		public static string arguments = "";

		/// <summary>
		/// gets the name of the shortcut.
		/// only gets it if a shortcut is found for MyTodo
		/// </summary>
		public static string Get()
		{			
			// The first .lnk whose target equals this executable's path wins: its settings are
			// copied into the static fields and its file name is returned, otherwise null.
			DirectoryInfo d = new DirectoryInfo(StartupPath);
			FileInfo[] files = d.GetFiles("*.lnk");
			foreach (FileInfo s in files)
			{
				myShortcut = 
					new RenveRel.Samples.ShellLink.ShellShortcut
					(StartupPath + "\\" + s.Name);
				if (myShortcut.Path == System.Windows.Forms.Application.ExecutablePath)
				{
					arguments = myShortcut.Arguments;
					name = s.Name;
					description = myShortcut.Description;
					iconpath = myShortcut.IconPath;
					style = myShortcut.WindowStyle;

					return s.Name;
				}
			}
			return null;
		}
		public static bool Create()
		{
			return Create(name);
		}
		public static bool Create(string name)
		{
			// This local hides the static field, and the method returns true once Save returns.
			RenveRel.Samples.ShellLink.ShellShortcut myShortcut =  new RenveRel.Samples.ShellLink.ShellShortcut( StartupPath + "\\" + name );
			myShortcut.Path = System.Windows.Forms.Application.ExecutablePath;
			myShortcut.WorkingDirectory = System.Windows.Forms.Application.StartupPath;
			myShortcut.Arguments = arguments;
			myShortcut.Description = description;
			myShortcut.IconPath = iconpath;
			myShortcut.IconIndex = 0;
			myShortcut.WindowStyle = style;
			myShortcut.Save();
			return true;
		}
		public static bool Delete()
		{
			// With no matching shortcut, Get returns null and the path names the folder itself,
			// which File.Exists rejects, so the result is false.
			return Delete(StartupPath + "\\" + Get());
		}
		public static bool Delete(string name)
		{
			if (File.Exists(name))
			{
				File.Delete(name);
				return true;
			}
			return false;
		}
	}
}

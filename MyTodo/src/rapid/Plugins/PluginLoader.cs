using System;
using System.Collections;
using System.IO;
using System.Reflection;

namespace rapid.Plugins
{
	/// <summary>
	/// Loads the plugin assemblies of a folder and keeps the names of the plugins that could be created.
	/// </summary>
	public class PluginLoader
	{
		/// <summary>
		/// Loads every assembly (*.dll) in the folder.
		/// </summary>
		/// <param name="Folder">The folder holding the plugin assemblies</param>
		public PluginLoader(string Folder)
		{
			if (!Directory.Exists(Folder))
				return;
			string[] Files = Directory.GetFiles(Folder, "*.dll");
			// Sorted, so the plugins always come in the same order.
			Array.Sort(Files);
			foreach (string File in Files)
				assemblies.Add(Assembly.LoadFrom(File));
		}

		/// <summary>
		/// The loaded plugin assemblies
		/// </summary>
		public ArrayList Assemblies
		{
			get {
				return assemblies;
			}
		}
		private ArrayList assemblies = new ArrayList();

		/// <summary>
		/// The full names of the plugin classes that were created
		/// </summary>
		public ArrayList ValidSubClasses
		{
			get {
				return validSubClasses;
			}
		}
		private ArrayList validSubClasses = new ArrayList();
	}
}

using System;
using System.Collections;
using System.IO;
using System.Reflection;
using MyTodo;

namespace rapid.Plugins
{
	/// <summary>
	/// Loads the plugins from the plugins folder beside MyTodo.exe and creates them.
	/// </summary>
	public class PluginManager
	{
		/// <summary>
		/// Loads the plugin assemblies and creates every plugin that is not disabled.
		/// </summary>
		/// <param name="Main">The MainController handed to each plugin's constructor</param>
		public PluginManager(MainController Main)
		{
			loader = new PluginLoader(Path.Combine(
				Path.GetDirectoryName(typeof(PluginManager).Assembly.Location), "plugins"));

			if (RunningConfig.LoadedPluginClasses == null)
				RunningConfig.LoadedPluginClasses = new ArrayList();

			foreach (Type Subclass in GetSubclasses(typeof(PluginBase).FullName))
			{
				if (IsDisabled(Subclass.FullName))
					continue;
				try
				{
					object Plugin = Activator.CreateInstance(Subclass, new object[] {Main});
					RunningConfig.LoadedPluginClasses.Add(Plugin);
					loader.ValidSubClasses.Add(Subclass.FullName);
				}
				catch (Exception e)
				{
					// A plugin whose constructor throws is left out and listed as not loadable.
					if (e is TargetInvocationException && e.InnerException != null)
						e = e.InnerException;
					Logger.Add("Plugin " + Subclass.FullName + " could not be loaded: " + e.Message);
				}
			}
		}

		/// <summary>
		/// The loader holding the plugin assemblies and the names of the created plugins
		/// </summary>
		public PluginLoader localLoader
		{
			get {
				return loader;
			}
		}
		private PluginLoader loader;

		/// <summary>
		/// Returns all non-abstract classes of the plugin assemblies derived from the given class.
		/// </summary>
		/// <param name="baseTypeFullName">Full name of the base class</param>
		public Type[] GetSubclasses(string baseTypeFullName)
		{
			ArrayList Subclasses = new ArrayList();
			foreach (Assembly _Assembly in loader.Assemblies)
			{
				foreach (Type _Type in _Assembly.GetTypes())
				{
					if (!_Type.IsClass || _Type.IsAbstract)
						continue;
					for (Type Base = _Type.BaseType; Base != null; Base = Base.BaseType)
					{
						if (Base.FullName == baseTypeFullName)
						{
							Subclasses.Add(_Type);
							break;
						}
					}
				}
			}
			return (Type[])Subclasses.ToArray(typeof(Type));
		}

		/// <summary>
		/// Whether the class has a public static property of that name.
		/// </summary>
		public bool HasStaticPropertyValue(string classFullName, string property)
		{
			return GetStaticProperty(classFullName, property) != null;
		}

		/// <summary>
		/// The value of a public static property of the class.
		/// </summary>
		public object GetStaticPropertyValue(string classFullName, string property)
		{
			return GetStaticProperty(classFullName, property).GetValue(null, null);
		}

		private PropertyInfo GetStaticProperty(string classFullName, string property)
		{
			foreach (Assembly _Assembly in loader.Assemblies)
			{
				Type _Type = _Assembly.GetType(classFullName);
				if (_Type != null)
					return _Type.GetProperty(property, BindingFlags.Public | BindingFlags.Static);
			}
			return null;
		}

		/// <summary>
		/// Whether the class is in the list of disabled plugins (case-insensitive).
		/// </summary>
		private bool IsDisabled(string classFullName)
		{
			foreach (string str in RunningConfig.DisabledPlugins)
			{
				if (string.Compare(str, classFullName, true) == 0)
					return true;
			}
			return false;
		}
	}
}

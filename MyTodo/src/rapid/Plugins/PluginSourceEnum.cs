namespace rapid.Plugins
{
	/// <summary>
	/// Descibes the source of the plugin
	/// </summary>
	public enum PluginSourceEnum
	{
		/// <summary>
		/// Plugin is from an existing assembly
		/// </summary>
		DynamicAssemblies, 
		/// <summary>
		/// The plugin is compiled on demand from a source code file
		/// </summary>
		DynamicCompilation,
		/// <summary>
		/// Both, source and a predefined assembly type
		/// </summary>
		Both
	}
}

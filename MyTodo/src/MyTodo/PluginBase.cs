using System;
using System.Windows.Forms;
using System.Drawing;

namespace MyTodo
{
	/// <summary>
	/// Summary description for PluginBase.
	/// </summary>
	public class PluginBase :MarshalByRefObject
	{
		#region Properties
		/// <summary>
		/// This string will be displayed in the plugin configuration list.
		/// </summary>
		public virtual string Title
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// This string will be displayed in the plugin configuration,
		/// If the user selects one plugin in the plugin list
		/// </summary>
		public virtual string Description
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// change this String, if you have changed the plugin
		/// </summary>
		public virtual string Version
		{
			get
			{
				return null;
			}
		}

		public virtual bool Configurable
		{
			get
			{
				return false;
			}
		}
	
		public virtual Bitmap Icon
		{
			get
			{
				return null;
			}
		}
		#endregion

		/// <summary>
		/// Shows the plugin's settings; a configurable plugin overrides it.
		/// </summary>
		public virtual void Configure()
		{
		}
	}
}

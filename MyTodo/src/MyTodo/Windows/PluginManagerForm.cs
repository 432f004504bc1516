/*
 * Lists every plugin subclass the PluginManager reports as a tile with a title, description,
 * version and icon, and lets the user enable or disable a plugin or open its configuration.
 * Loadable plugins supply these values through reflection on their running instance, falling back
 * to assembly attributes, a static Icon property and a resource bitmap. Unloadable plugins use
 * only the fallbacks. Each tile's Tag holds an AssemblyInfo that the selection and button handlers
 * read back. The form registers itself as an application-wide message filter in the constructor
 * and removes it in OnClosed, so an Escape key-down anywhere in the application closes it while it
 * is open.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Resources;
using rapid.Plugins;
using rapid;

namespace MyTodo.Windows
{
	/// <summary>
	/// This structure contains some extra info about plugins, disabled ones aren't exluded. (default title etc.)
	/// </summary>
	public struct AssemblyInfo
	{
		/// <remarks>
		/// The subclass object of the plugin
		/// </remarks>
		public Type SubClass;
		/// <remarks>
		/// Whether the plugin could not be loaded
		/// </remarks>
		public bool Errornous;
		/// <remarks>
		/// Whether the plugin can be configured
		/// </remarks>
		public bool Configurable;
		/// <param name="SubClass">The subclass object of the plugin</param>
		/// <param name="Configurable">Whether the plugin can be configured</param>
		/// <param name="Errornous">Whether the plugin could not be loaded</param>
		public AssemblyInfo(Type SubClass, bool Configurable, bool Errornous)
		{
			this.Configurable = Configurable;
			this.Errornous = Errornous;
			this.SubClass = SubClass;
		}
	}
	/// <summary>
	/// The plugin manager form.
	/// </summary>
	public class PluginManagerForm : Form, IMessageFilter
	{
		private const int WM_KEYDOWN = 0x100;
		private static ResourceManager rm = new ResourceManager(typeof(PluginManagerForm));
		/// <summary>
		/// Fallback picture for plugins that give no icon; the constructor reloads it from the same
		/// resource manager.
		/// </summary>
		private static Bitmap DefaultIcon = (Bitmap)rm.GetObject("Plugin");

		/// <summary>
		/// Supplies the subclass list, the loader's valid subclasses and assemblies, and lookups of
		/// static property values.
		/// </summary>
		PluginManager PluginManager;

		private MessageListBox listBox1;
		private Button btn_disable;
		private Button btn_config;
		private Label lab_changes;

		/// <remarks>
		/// Closes the form when Escape is pressed.
		/// </remarks>
		public bool PreFilterMessage(ref Message m)
		{
			// ESC closes this form (even though triggered while ListBox is focused)
			if (m.Msg == WM_KEYDOWN && ((int)m.WParam & 0xFFFF) == (int)Keys.Escape)
				Close();
			// Returning false lets the message carry on to normal dispatch, so the focused control
			// still receives Escape.
			return false;
		}
		/// <param name="PluginManager">The PluginManager that called this form.</param>
		public PluginManagerForm(PluginManager PluginManager)
		{
			DefaultIcon = (Bitmap)rm.GetObject("Plugin");
			InitializeComponent();
			// The filter stays registered until OnClosed removes it.
			Application.AddMessageFilter(this);

			this.PluginManager = PluginManager;

			foreach (Type Subclass in PluginManager.GetSubclasses(typeof(PluginBase).FullName))
			{
				TileBoxItem item;
				AssemblyInfo info;
				#region If plugin is loadable
				// Only subclasses in the loader's ValidSubClasses have a running instance to read;
				// all others take the else branch.
				if (PluginManager.localLoader.ValidSubClasses.Contains(Subclass.FullName))
				{
					#region Getting all variables
					object Class = ClassByType(Subclass);

					string Title, Description, Version;
					Bitmap Icon;

					// Properties are looked up by name, so each loadable plugin type must expose
					// public Title, Description, Version, Icon and Configurable properties of
					// these types, or these reads throw.
					Title 		 = (string)Class.GetType().GetProperty("Title").GetValue(Class, null);
					Description  = (string)Class.GetType().GetProperty("Description").GetValue(Class, null);
					Version 	 = (string)Class.GetType().GetProperty("Version").GetValue(Class, null);
					Icon		 = (Bitmap)Class.GetType().GetProperty("Icon").GetValue(Class, null);
					
					// If missing, get defaults
					if (Title 		== null)
						Title		= DefaultTitle(Subclass);
					if (Description == null)
						Description = DefaultDescription(Subclass);
					if (Version		== null)
						Version		= DefaultVersion(Subclass);
					
					// Checks for static Icon property
					if (Icon == null && PluginManager.HasStaticPropertyValue(Subclass.FullName, "Icon") &&
						PluginManager.GetStaticPropertyValue(Subclass.FullName, "Icon") != null)
					{
						Icon = (Bitmap)PluginManager.GetStaticPropertyValue(Subclass.FullName, "Icon");
					}
					
					// Reached when neither the instance nor a static Icon property gives a
					// picture.
					if (Icon == null)
						Icon = DefaultIcon;

					info = new AssemblyInfo(Subclass, (bool)Class.GetType().GetProperty("Configurable").GetValue(Class, null), false);
					item = new TileBoxItem(listBox1, Title, Description, Version, Icon);
					#endregion
				}
				#endregion
				#region If plugin is not loadable
				else
				{
					// Unloadable plugins are marked Errornous and never configurable, so Configure
					// stays disabled for them.
					info = new AssemblyInfo(Subclass, false, true);

					Bitmap Icon;

					if (PluginManager.HasStaticPropertyValue(Subclass.FullName, "Icon") &&
						PluginManager.GetStaticPropertyValue(Subclass.FullName, "Icon") != null)
					{
						Icon = (Bitmap)PluginManager.GetStaticPropertyValue(Subclass.FullName, "Icon");
					}
					else
					{
						Icon = DefaultIcon;
					}

					// Text comes only from the attributes and version of the assembly that holds
					// the type.
					item = new TileBoxItem(listBox1, 
						DefaultTitle(Subclass), 
						DefaultDescription(Subclass), 
						DefaultVersion(Subclass), Icon
						);
				}
				#endregion

				// Added regardless of whether the plugin is loadable
				item.Enabled = !IsDisabled(Subclass);
				// The selection and button handlers cast this Tag back to AssemblyInfo.
				item.Tag = info;
				
				listBox1.Items.Add(item);

				listBox1.Focus();
			}
		}

		/// <summary>
		/// Both buttons start disabled and the restart label starts hidden; selection and toggling
		/// change them later.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PluginManagerForm));
			this.listBox1 = new MessageListBox();
			this.btn_disable = new System.Windows.Forms.Button();
			this.btn_config = new System.Windows.Forms.Button();
			this.lab_changes = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// listBox1
			// 
			this.listBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.listBox1.AutoScroll = true;
			this.listBox1.AutoScrollMinSize = new System.Drawing.Size(270, 0);
			this.listBox1.BackColor = System.Drawing.Color.White;
			this.listBox1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.listBox1.Location = new System.Drawing.Point(0, 0);
			this.listBox1.Name = "listBox1";
			this.listBox1.SelectedIndex = -1;
			this.listBox1.SelectedItem = null;
			this.listBox1.Size = new System.Drawing.Size(320, 280);
			this.listBox1.TabIndex = 0;
			this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
			// 
			// btn_disable
			// 
			this.btn_disable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btn_disable.Enabled = false;
			this.btn_disable.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.btn_disable.Location = new System.Drawing.Point(8, 312);
			this.btn_disable.Name = "btn_disable";
			this.btn_disable.Size = new System.Drawing.Size(88, 24);
			this.btn_disable.TabIndex = 1;
			this.btn_disable.Text = "Disable";
			this.btn_disable.Click += new System.EventHandler(this.btn_disable_Click);
			// 
			// btn_config
			// 
			this.btn_config.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btn_config.Enabled = false;
			this.btn_config.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.btn_config.Location = new System.Drawing.Point(224, 312);
			this.btn_config.Name = "btn_config";
			this.btn_config.Size = new System.Drawing.Size(88, 24);
			this.btn_config.TabIndex = 2;
			this.btn_config.Text = "Configure";
			this.btn_config.Click += new System.EventHandler(this.btn_config_Click);
			// 
			// lab_changes
			// 
			this.lab_changes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lab_changes.Location = new System.Drawing.Point(4, 288);
			this.lab_changes.Name = "lab_changes";
			this.lab_changes.Size = new System.Drawing.Size(304, 16);
			this.lab_changes.TabIndex = 3;
			this.lab_changes.Text = "You\'ll need to restart MyTodo for changes to take effect";
			this.lab_changes.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lab_changes.Visible = false;
			// 
			// PluginManagerForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(320, 341);
			this.Controls.Add(this.btn_config);
			this.Controls.Add(this.btn_disable);
			this.Controls.Add(this.listBox1);
			this.Controls.Add(this.lab_changes);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "PluginManagerForm";
			this.Text = "Plugins";
			this.ResumeLayout(false);

		}

		private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
			// With no selection both buttons are off, so the click handlers can assume a selected
			// item.
			if (listBox1.SelectedItem == null)
			{
				btn_disable.Enabled = false;
				btn_config.Enabled = false;
				return;
			}
			

			// The disable button's caption follows the tile's current state: "Enable" for a
			// disabled plugin.
			btn_config.Enabled = ((AssemblyInfo)((TileBoxItem)listBox1.SelectedItem).Tag).Configurable;
			if (((TileBoxItem)listBox1.SelectedItem).Enabled)
			{
				btn_disable.Text = "Disable";
			}
			else
			{
				btn_disable.Text = "Enable";
			}
			btn_disable.Enabled = true;
		}

		/// <summary>
		/// Return if plugin SubClass is disabled.
		/// </summary>
		public bool IsDisabled(Type Subclass)
		{
			foreach (string str in MyTodo.RunningConfig.DisabledPlugins)
			{
				// The match ignores case, so names that differ only in case count as the same
				// disabled plugin.
				if (string.Compare(str, Subclass.FullName, true) == 0)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Get subclass instance by passing it's type.
		/// </summary>
		/// <param name="Subclass">Type of which to retrieve it's instance.</param>
		/// <returns>Instance object</returns>
		public object ClassByType(Type Subclass)
		{
			foreach (object obj in RunningConfig.LoadedPluginClasses)
			{
				// Only an exact runtime type match counts. An instance of a derived type does not
				// match, and null is returned if nothing matches.
				if (obj.GetType() == Subclass)
					return obj;
			}
			return null;
		}

		/// <summary>
		/// Get the parent assembly
		/// </summary>
		/// <param name="Subclass">Subclass type.</param>
		public Assembly GetParentAssembly(Type Subclass)
		{
			foreach (Assembly _Assembly in PluginManager.localLoader.Assemblies)
			{
				// The first loader assembly that declares the type wins. The Default methods use
				// the result without a null check, so Subclass must belong to one of these
				// assemblies.
				if (Array.IndexOf(_Assembly.GetTypes(), Subclass) != -1)
				{
					return _Assembly;
				}
			}
			return null;

		}

		///	<summary>
		///	Attempts to get the AssemblyTitleAttribute
		///	</summary>
		public string DefaultTitle(Type Subclass)
		{
			object[] customAttributes = GetParentAssembly(Subclass).GetCustomAttributes(true);
			foreach (object attribute in customAttributes)
			{
				// Gives the first AssemblyTitleAttribute, or null when the assembly has none.
				if (attribute.GetType() == typeof(AssemblyTitleAttribute))
				{
					return ((AssemblyTitleAttribute)attribute).Title.ToString();
				}
			}
			return null;
		}

		///	<summary>
		///	Attempts to get the AssemblyDescriptionAttribute
		///	</summary>
		public string DefaultDescription(Type Subclass)
		{
			object[] customAttributes = GetParentAssembly(Subclass).GetCustomAttributes(true);
			foreach (object attribute in customAttributes)
			{
				if (attribute.GetType() == typeof(AssemblyDescriptionAttribute))
				{
					return ((AssemblyDescriptionAttribute)attribute).Description.ToString();
				}
			}
			return null;
		}

		/// <summary>
		/// Parses the Assembly AssemblyVersion
		/// </summary>
		public string DefaultVersion(Type Subclass)
		{
			// Setting Version (uses Assembly Version, which is arguably the best Idea, Assembly Version is required).
			Match Match = Regex.Match(GetParentAssembly(Subclass).GetName().Version.ToString(), @"((\d+\.){3})(\d+)");
			string Version = Match.Groups[1].ToString().TrimEnd('.');
			int Build = Convert.ToInt32(Match.Groups[3].ToString());
			return Version +" Build "+ Build;
		}


		private void btn_disable_Click(object sender, EventArgs e)
		{
			string[] NewArray;
			TileBoxItem Item = (TileBoxItem)listBox1.SelectedItem;
			// A disabled tile means its name is in DisabledPlugins, so enabling it removes that
			// name.
			if (Item.Enabled == false)
			{
				string FullName = ((AssemblyInfo)Item.Tag).SubClass.FullName;
				
				int Offset = 0;
				// The new array is one shorter, which expects the name to appear exactly once,
				// ignoring case. The other entries are copied over in order.
				NewArray = new string[RunningConfig.DisabledPlugins.Length - 1];
				foreach(string val in RunningConfig.DisabledPlugins)
				{	// Goes through all values, adds all except current
					if (string.Compare(val, FullName, true) != 0)
					{
						NewArray[Offset] = val;
						++Offset;
					}
				}
				btn_disable.Text = "Disable";
			}
			else
			{
				// Added to disable array
				NewArray = new string[RunningConfig.DisabledPlugins.Length + 1];
				// Existing entries keep their order, and the newly disabled name takes the last
				// slot.
				RunningConfig.DisabledPlugins.CopyTo(NewArray, 0);
				NewArray[NewArray.Length - 1] = ((AssemblyInfo)Item.Tag).SubClass.FullName;
				btn_disable.Text = "Enable";
			}
			// The change is saved at once but takes effect only after a restart, so the label is
			// shown.
			lab_changes.Visible = true;
			Item.Enabled = !Item.Enabled;
			// The array is swapped in before SaveValue persists the DisabledPlugins setting.
			RunningConfig.DisabledPlugins = NewArray;
			RunningConfig.SaveValue(ConfigType.DisabledPlugins);
			listBox1.Focus();
		}

		private void btn_config_Click(object sender, EventArgs e)
		{
			// Configure is found by name and called with no arguments on the running instance. The
			// button is enabled only for items marked Configurable.
			object Class = ClassByType(((AssemblyInfo)((TileBoxItem)listBox1.SelectedItem).Tag).SubClass);
			Class.GetType().GetMethod("Configure").Invoke(
				Class, null
				);
			listBox1.Focus();
		}

		private void btn_close_Click(object sender, EventArgs e)
		{
			Close();
		}

		protected override void OnClosed(EventArgs e)
		{
			// Removing the filter stops the closed form from reacting to the application's key
			// messages.
			Application.RemoveMessageFilter(this);
			base.OnClosed(e);
		}
	}
}

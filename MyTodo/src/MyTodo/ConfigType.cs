using System;

namespace MyTodo
{
	/// <summary>
	/// Defines the settings stored in XML and the storage file
	/// </summary>
	[Flags]
	public enum ConfigType : short
	{
		/// <summary>
		/// Unknown ssetting
		/// </summary>
		Unkown = -1,
		/// <summary>
		/// Defines if the last used todo lits should be opne on start up. Use with <see cref="ConfigType.LastUsedTodoList"/>
		/// </summary>
		OpenLastUsedTodoList,
		/// <summary>
		/// Defines if the application should silentlx exit without any message to save or display data
		/// </summary>
		ExitUnasked,
		/// <summary>
		/// Defines if data should be saved on silent exit
		/// </summary>
		SaveOnUnaskedExit,
		/// <summary>
		/// Defines if the application should create an other apllication instance on calling again.
		/// </summary>
		AllowMulitpleInstances,
		/// <summary>
		/// Defines the default font
		/// </summary>
		DefaultFont,
		/// <summary>
		/// Defines the font settings for text displayed in the <see cref="TreeView"/>
		/// </summary>
		FontSettings,
		/// <summary>
		/// Defines the size of the main window
		/// </summary>
		MainWindowSize,
		/// <summary>
		/// Defines the Splitter postion (used to device screen space for <see cref="TreeView"/> and <see cref="Panel"/> for details
		/// </summary>
		SplitterPosition,
		/// <summary>
		/// Defines the main window state
		/// </summary>
		MainWindowState,
		/// <summary>
		/// Defines if a single (<value>True</value>) or doubleclick (<value>False</value>) should be regardet on the trayicon
		/// </summary>
		TrayIconSingleClick,
		/// <summary>
		/// Defines if the todo should always be displayed in the systray (<value>True</value>) or only when an item has a reminder within the next 24 hours
		/// </summary>
		TrayIconAlwaysVisible,
		/// <summary>
		/// Defines if the min todo button should display in the todo window (<value>True</value>) or hide (false)
		/// </summary>
		ShowMinTrayBtn,
		/// <summary>
		/// Defines if Umlauts (typed with <value>&quot;</value>) should be processed to valid chars
		/// </summary>
		ProcessUmlauts,
		/// <summary>
		/// Defines if Tabs should be allowed in todo entry texts or if only a single line should be supported
		/// </summary>
		AllowTabs,
		/// <summary>
		/// The full Path to the automatically opened last used todo list file.
		/// </summary>
		LastUsedTodoList,
		/// <summary>
		/// Contains the current build number
		/// </summary>
		BuildNumber,
		/// <summary>
		/// Defines whether the todo app should hide all todos marked as finished or not
		/// </summary>
		HideClosedTodoItems,
		/// <summary>
		/// Defines if todo entries should be automatically filled with ':','*' or a line break
		/// </summary>
		AutoTabbing,
		/// <summary>
		/// Defines wehich item comes out if the todo list is loaded
		/// </summary>
		MinimumExpanded = 18,
		/// <summary>
		/// Defines the encoding used by the storage format
		/// </summary>
		FileEncoding,
		/// <summary>
		/// Defines whether to display the items in the main tree view according to reminder, name, prio
		/// </summary>
		ListDisplayType,
		/// <summary>
		/// Defines which plugins are disabled.
		/// </summary>
		DisabledPlugins,
		/// <summary>
		/// Hide the check boxes
		/// </summary>
		HideCheckboxes,
		/// <summary>
		/// Colors for the status
		/// </summary>
		StatusColors,
		/// <summary>
		/// Fonts for the status
		/// </summary>
		StatusFonts,
		/// <summary>
		/// Colors for the priorities
		/// </summary>
		PriorityColors,
		/// <summary>
		/// Fonts for the priorities
		/// </summary>
		PriorityFonts,
	}
}

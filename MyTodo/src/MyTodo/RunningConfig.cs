using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace MyTodo
{
	/// <summary>
	/// The settings in use, read from and written to mytodo.ini in the user's application-data folder.
	/// </summary>
	public class RunningConfig
	{
		/// <summary>
		/// Each setting: its ConfigType, its key in the [MyTodo] section and its default value.
		/// </summary>
		private static object[] Settings = {
			ConfigType.OpenLastUsedTodoList, "open.lastused", true,
			ConfigType.ExitUnasked, "exit.unasked", false,
			ConfigType.SaveOnUnaskedExit, "exit.save", false,
			ConfigType.AllowMulitpleInstances, "allow.multipleinstances", false,
			ConfigType.DefaultFont, "font.default", DefaultConfig.DefaultFont,
			ConfigType.FontSettings, "font.settings", 0,
			ConfigType.MainWindowSize, "window.size", new Size(600, 400),
			ConfigType.SplitterPosition, "window.splitter", 260,
			ConfigType.MainWindowState, "window.state", FormWindowState.Normal,
			ConfigType.TrayIconSingleClick, "trayicon.singleclick", false,
			ConfigType.TrayIconAlwaysVisible, "trayicon.alwaysvisible", false,
			ConfigType.ShowMinTrayBtn, "show.mintraybutton", -1,
			ConfigType.AllowTabs, "description.allowtabs", false,
			ConfigType.LastUsedTodoList, "lastused.file", "",
			ConfigType.HideClosedTodoItems, "hide.closeditems", false,
			ConfigType.AutoTabbing, "auto.tabbing", true,
			ConfigType.MinimumExpanded, "minimum.expanded", false,
			ConfigType.FileEncoding, "file.encoding", "utf-8",
			ConfigType.ListDisplayType, "list.displaytype", 0,
			ConfigType.DisabledPlugins, "plugins.disabled", new string[0],
			ConfigType.StatusColors, "status.colors", DefaultConfig.StatusColors.Clone(),
			ConfigType.StatusFonts, "status.fonts", DefaultConfig.StatusFonts.Clone(),
			ConfigType.PriorityColors, "priority.colors", DefaultConfig.PriorityColors.Clone(),
			ConfigType.PriorityFonts, "priority.fonts", DefaultConfig.PriorityFonts.Clone()};

		private const string MainSection = "MyTodo";
		private static Hashtable Values = new Hashtable();
		private static Hashtable Sections = new Hashtable();
		private static cs_IniHandlerDevelop.IniStructure Ini;
		private static TodoList _CurrentList;

		/// <summary>
		/// The folder of mytodo.ini and mytodo.log.
		/// </summary>
		public static string ConfigPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MyTodo");
		public static string ConfigFile = Path.Combine(ConfigPath, "mytodo.ini");

		/// <summary>
		/// Set from the -debug start argument; messages above it are not logged.
		/// </summary>
		public static int DebugLevel = 0;
		public static ArrayList LoadedPluginClasses = new ArrayList();
		public static IFormatProvider NumberFormat = NumberFormatInfo.CurrentInfo;
		/// <summary>
		/// Raised once at start, after every plug-in is constructed and the stored values are in.
		/// </summary>
		public static event EventHandler ConfigLoaded;

		/// <summary>
		/// The list shown in the main window; a list set here becomes the current one.
		/// </summary>
		public static TodoList CurrentList
		{
			get { return _CurrentList; }
			set
			{
				_CurrentList = value;
				if (value != null)
					TodoList.OnTodoListCreated(value);
			}
		}

		#region Settings
		public static bool OpenLastUsedTodoList { get { return (bool)Get(ConfigType.OpenLastUsedTodoList); } set { Values[ConfigType.OpenLastUsedTodoList] = value; } }
		public static bool ExitUnasked { get { return (bool)Get(ConfigType.ExitUnasked); } set { Values[ConfigType.ExitUnasked] = value; } }
		public static bool SaveOnUnaskedExit { get { return (bool)Get(ConfigType.SaveOnUnaskedExit); } set { Values[ConfigType.SaveOnUnaskedExit] = value; } }
		public static bool AllowMultipleInstances { get { return (bool)Get(ConfigType.AllowMulitpleInstances); } set { Values[ConfigType.AllowMulitpleInstances] = value; } }
		public static Font DefaultFont { get { return (Font)Get(ConfigType.DefaultFont); } set { Values[ConfigType.DefaultFont] = value; } }
		/// <summary>
		/// Bit 0: the tree uses DefaultFont, bit 1: the description does.
		/// </summary>
		public static int FontSettings { get { return (int)Get(ConfigType.FontSettings); } set { Values[ConfigType.FontSettings] = value; } }
		public static Size MainWindowSize { get { return (Size)Get(ConfigType.MainWindowSize); } set { Values[ConfigType.MainWindowSize] = value; } }
		public static int SplitterPosition { get { return (int)Get(ConfigType.SplitterPosition); } set { Values[ConfigType.SplitterPosition] = value; } }
		public static FormWindowState MainWindowState { get { return (FormWindowState)Get(ConfigType.MainWindowState); } set { Values[ConfigType.MainWindowState] = value; } }
		public static bool TrayIconSingleClick { get { return (bool)Get(ConfigType.TrayIconSingleClick); } set { Values[ConfigType.TrayIconSingleClick] = value; } }
		public static bool TrayIconAlwaysVisible { get { return (bool)Get(ConfigType.TrayIconAlwaysVisible); } set { Values[ConfigType.TrayIconAlwaysVisible] = value; } }
		/// <summary>
		/// -1: show the tray button, 0: the close button hides to the tray.
		/// </summary>
		public static int ShowMinTrayButton { get { return (int)Get(ConfigType.ShowMinTrayBtn); } set { Values[ConfigType.ShowMinTrayBtn] = value; } }
		public static bool AllowTabs { get { return (bool)Get(ConfigType.AllowTabs); } set { Values[ConfigType.AllowTabs] = value; } }
		public static string LastUsedTodoList { get { return (string)Get(ConfigType.LastUsedTodoList); } set { Values[ConfigType.LastUsedTodoList] = value; } }
		public static bool HideClosedTodoItems { get { return (bool)Get(ConfigType.HideClosedTodoItems); } set { Values[ConfigType.HideClosedTodoItems] = value; } }
		public static bool AutoTabbing { get { return (bool)Get(ConfigType.AutoTabbing); } set { Values[ConfigType.AutoTabbing] = value; } }
		public static bool MinimumExpanded { get { return (bool)Get(ConfigType.MinimumExpanded); } set { Values[ConfigType.MinimumExpanded] = value; } }
		public static Encoding FileEncoding { get { return Encoding.GetEncoding((string)Get(ConfigType.FileEncoding)); } }
		public static int ListDisplayType { get { return (int)Get(ConfigType.ListDisplayType); } set { Values[ConfigType.ListDisplayType] = value; } }
		public static string[] DisabledPlugins { get { return (string[])Get(ConfigType.DisabledPlugins); } set { Values[ConfigType.DisabledPlugins] = value; } }
		public static Color[] StatusColors { get { return (Color[])Get(ConfigType.StatusColors); } set { Values[ConfigType.StatusColors] = value; } }
		public static Font[] StatusFonts { get { return (Font[])Get(ConfigType.StatusFonts); } set { Values[ConfigType.StatusFonts] = value; } }
		public static Color[] PriorityColors { get { return (Color[])Get(ConfigType.PriorityColors); } set { Values[ConfigType.PriorityColors] = value; } }
		public static Font[] PriorityFonts { get { return (Font[])Get(ConfigType.PriorityFonts); } set { Values[ConfigType.PriorityFonts] = value; } }

		/// <summary>
		/// Whether the program's link is in the user's autostart folder.
		/// </summary>
		public static bool StartupWithWin
		{
			get { return ShortCut.Get() != null; }
			set { UpdateShortCut(value, StartsUpHidden); }
		}

		/// <summary>
		/// Whether the autostart link starts the program hidden (-hide).
		/// </summary>
		public static bool StartsUpHidden
		{
			get { return StartupWithWin && ShortCut.arguments.IndexOf("-hide") != -1; }
			set { UpdateShortCut(StartupWithWin, value); }
		}

		private static void UpdateShortCut(bool Startup, bool Hidden)
		{
			if (ShortCut.Get() != null)
				ShortCut.Delete();
			if (Startup)
			{
				ShortCut.arguments = Hidden ? "-hide" : "";
				ShortCut.Create();
			}
		}
		#endregion

		private static object Get(ConfigType Type)
		{
			if (!Values.ContainsKey(Type))
				LoadValue(Type);
			return Values[Type];
		}

		private static int Find(ConfigType Type)
		{
			for (int i = 0; i < Settings.Length; i += 3)
				if ((ConfigType)Settings[i] == Type)
					return i;
			throw new ArgumentException("Unknown setting " + Type);
		}

		private static cs_IniHandlerDevelop.IniStructure ReadFile()
		{
			if (Ini == null)
			{
				try
				{
					Ini = cs_IniHandlerDevelop.IniStructure.ReadInifromString(File.ReadAllText(ConfigFile, Encoding.UTF8));
				}
				catch
				{
					Ini = new cs_IniHandlerDevelop.IniStructure();
				}
			}
			return Ini;
		}

		/// <summary>
		/// Reads one setting from mytodo.ini; a missing or unreadable value gives its default.
		/// </summary>
		public static void LoadValue(ConfigType Type)
		{
			int i = Find(Type);
			// the default first: OptionsForm.String2Font falls back on DefaultFont while that is being read
			Values[Type] = Settings[i + 2];
			Values[Type] = FromIni(ReadFile().GetValue(MainSection, (string)Settings[i + 1]), Settings[i + 2]);
		}

		/// <summary>
		/// Reads every setting of the [MyTodo] section from the file anew.
		/// </summary>
		public static void LoadConfig()
		{
			Ini = null;
			for (int i = 0; i < Settings.Length; i += 3)
				LoadValue((ConfigType)Settings[i]);
		}

		public static void SaveValue(ConfigType Type)
		{
			Store(MainSection, (string)Settings[Find(Type) + 1], Get(Type));
			WriteFile();
		}

		public static void SaveConfig()
		{
			for (int i = 0; i < Settings.Length; i += 3)
				Store(MainSection, (string)Settings[i + 1], Get((ConfigType)Settings[i]));
			WriteFile();
		}

		#region Plug-in sections
		public static void AddSection(string Section)
		{
			if (!Sections.ContainsKey(Section))
				Sections[Section] = new Hashtable();
		}

		/// <summary>
		/// Adds a setting with its default; the value stored in mytodo.ini replaces it when the config is loaded.
		/// </summary>
		public static void AddConfig(string Section, string Key, object Default)
		{
			AddSection(Section);
			((Hashtable)Sections[Section])[Key] = Default;
		}

		/// <summary>
		/// Returns the setting typed as its default.
		/// </summary>
		public static object GetConfig(string Section, string Key)
		{
			return ((Hashtable)Sections[Section])[Key];
		}

		public static void SetConfig(string Section, string Key, object Value)
		{
			((Hashtable)Sections[Section])[Key] = Value;
		}

		public static void SaveValue(string Section, string Key)
		{
			Store(Section, Key, GetConfig(Section, Key));
			WriteFile();
		}

		public static void SaveSection(string Section)
		{
			foreach (DictionaryEntry entry in (Hashtable)Sections[Section])
				Store(Section, (string)entry.Key, entry.Value);
			WriteFile();
		}

		/// <summary>
		/// Puts the stored values of the plug-in sections in and raises ConfigLoaded.
		/// </summary>
		public static void LoadSections()
		{
			foreach (string Section in Sections.Keys)
			{
				Hashtable Keys = (Hashtable)Sections[Section];
				foreach (string Key in new ArrayList(Keys.Keys))
					Keys[Key] = FromIni(ReadFile().GetValue(Section, Key), Keys[Key]);
			}
			if (ConfigLoaded != null)
				ConfigLoaded(null, EventArgs.Empty);
		}
		#endregion

		#region Conversion
		private static void Store(string Section, string Key, object Value)
		{
			cs_IniHandlerDevelop.IniStructure ini = ReadFile();
			if (ini.GetValue(Section, Key) != null)
				ini.ModifyValue(Section, Key, ToIni(Value));
			else
			{
				ini.AddCategory(Section);
				ini.AddValue(Section, Key, ToIni(Value));
			}
		}

		private static void WriteFile()
		{
			Directory.CreateDirectory(ConfigPath);
			File.WriteAllText(ConfigFile, cs_IniHandlerDevelop.IniStructure.WriteIni2String(ReadFile()), Encoding.UTF8);
		}

		/// <summary>
		/// Writes a value as ini text: fonts in the "charset; family; size; style" layout of OptionsForm.
		/// </summary>
		private static string ToIni(object Value)
		{
			if (Value is bool)
				return ((bool)Value) ? "1" : "0";
			if (Value is Size)
				return ((Size)Value).Width + "," + ((Size)Value).Height;
			if (Value is Point)
				return ((Point)Value).X + "," + ((Point)Value).Y;
			if (Value is Font)
				return OptionsForm.Font2String((Font)Value, true);
			if (Value is Color)
				return ColorTranslator.ToHtml((Color)Value);
			if (Value is Array)
			{
				string ret = "";
				foreach (object obj in (Array)Value)
					ret += (ret.Length > 0 ? "|" : "") + ToIni(obj);
				return ret;
			}
			return Value.ToString();
		}

		/// <summary>
		/// Reads ini text typed as Default; null or a bad value gives Default.
		/// </summary>
		private static object FromIni(string Text, object Default)
		{
			if (Text == null)
				return Default;
			try
			{
				if (Default is Array)
				{
					string[] parts = Text.Length == 0 ? new string[0] : Text.Split('|');
					Type type = Default.GetType().GetElementType();
					Array ret = Array.CreateInstance(type, parts.Length);
					for (int i = 0; i < parts.Length; i++)
						ret.SetValue(type == typeof(string) ? parts[i] : FromIni(parts[i], ((Array)Default).GetValue(i)), i);
					if (type != typeof(string) && ret.Length != ((Array)Default).Length)
						return Default;
					return ret;
				}
				if (Default is bool)
					return Convert.ToInt32(Text) != 0;
				if (Default is Size)
					return new Size(Convert.ToInt32(Text.Split(',')[0]), Convert.ToInt32(Text.Split(',')[1]));
				if (Default is Point)
					return new Point(Convert.ToInt32(Text.Split(',')[0]), Convert.ToInt32(Text.Split(',')[1]));
				if (Default is Font)
					return OptionsForm.String2Font(Text);
				if (Default is Color)
					return ColorTranslator.FromHtml(Text);
				if (Default is Enum)
					return Enum.Parse(Default.GetType(), Text);
				return Convert.ChangeType(Text, Default.GetType(), CultureInfo.InvariantCulture);
			}
			catch
			{
				return Default;
			}
		}
		#endregion
	}
}

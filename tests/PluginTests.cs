/*
 * Checks the plug-in system through the running program: the plug-ins created at start, the
 * Plugins window that lists, disables and configures them, and the clock plug-in's label. It also
 * covers two odd cases: a plug-in whose constructor throws, and one disabled in the settings. Each
 * test starts the program with TestHelper.Start and stops it in a finally block, so the shared
 * RunningConfig state is handed back before the next test. The helpers find a created plug-in by
 * its full type name, open the Plugins window through its menu handler, and find a tile by its
 * title.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using MyTodo.Windows;
using Xunit;

namespace MyTodo.Tests
{
	/// <summary>
	/// A plug-in whose constructor throws; it only reaches the plugins folder in ThrowingPluginIsListedAsNotLoadable.
	/// </summary>
	public class ThrowingPlugin : PluginBase
	{
		/// <summary>
		/// The static Icon property returns this instance, and a test compares the tile's icon to
		/// it with Assert.Same, so it must be made once and never replaced.
		/// </summary>
		public static Bitmap StaticIcon = new Bitmap(32, 32);

		public ThrowingPlugin(MainController Main)
		{
			// Throwing here means the loader never gets an instance, so the type must not show up
			// among the loaded or the valid classes.
			throw new InvalidOperationException("broken plug-in");
		}

		public static Bitmap Icon
		{
			get { return StaticIcon; }
		}
	}

	public class PluginTests
	{
		/// <summary>
		/// Resolved beside the program's assembly; a test puts an extra plug-in assembly here
		/// before a start.
		/// </summary>
		private static string PluginFolder = Path.Combine(Path.GetDirectoryName(typeof(MainForm).Assembly.Location), "plugins");

		private static bool Loaded(string Name)
		{
			// Matches the exact full type name of each created instance, so a plug-in that was
			// found but not created counts as not loaded.
			foreach (object plugin in RunningConfig.LoadedPluginClasses)
				if (plugin.GetType().FullName == Name)
					return true;
			return false;
		}

		/// <summary>
		/// Opens Tools > Plugins... and returns the window.
		/// </summary>
		private static PluginManagerForm OpenPlugins(MainForm Form)
		{
			TestHelper.Call(Form, "m_tools_plugins_Click");
			// Lets the window opened by the click be registered in Application.OpenForms before
			// the search; null is returned if no such window opened.
			Application.DoEvents();
			foreach (Form f in Application.OpenForms)
				if (f is PluginManagerForm)
					return (PluginManagerForm)f;
			return null;
		}

		private static TileBoxItem Tile(PluginManagerForm Window, string Title)
		{
			// Tiles are matched on their displayed Title, and the first match wins.
			foreach (TileBoxItem item in ((MessageListBox)TestHelper.Field(Window, "listBox1")).Items)
				if (item.Title == Title)
					return item;
			return null;
		}

		[Fact]
		public void StartLoadsAndCreatesEveryPlugin()
		{
			MainForm form = TestHelper.Start();
			try
			{
				rapid.Plugins.PluginManager manager = form.Base.PluginManager;
				// Exactly five subclasses of PluginBase are expected; any other plug-in assembly
				// in the folder would change this count.
				Assert.Equal(5, manager.GetSubclasses(typeof(PluginBase).FullName).Length);
				foreach (string name in new string[] {"MyTodo.Clock", "MyTodo.Converter", "MyTodo.NetSyncManager", "MyTodo.PostItManager", "Scraps.ScrapManager"})
				{
					Assert.True(Loaded(name), name);
					// Each name must be both created and recorded as valid by the loader.
					Assert.True(manager.localLoader.ValidSubClasses.Contains(name), name);
				}
			}
			finally
			{
				TestHelper.Stop(form);
			}
		}

		[Fact]
		public void PluginsWindowListsDisablesConfiguresAndCloses()
		{
			MainForm form = TestHelper.Start();
			PluginManagerForm window = OpenPlugins(form);
			try
			{
				MessageListBox list = (MessageListBox)TestHelper.Field(window, "listBox1");
				Assert.Equal(5, list.Items.Count);
				// NetSync gives no version: it comes from its assembly, as its title and description do
				TileBoxItem netsync = Tile(window, "NetSync");
				Assert.Equal("1.0.0 Build 0", netsync.Version);
				Assert.Equal("Network synchronisation settings", netsync.Description);
				Assert.Equal("0.2", Tile(window, "Scraps").Version);

				Button disable = (Button)TestHelper.Field(window, "btn_disable");
				Button config = (Button)TestHelper.Field(window, "btn_config");
				TileBoxItem clock = Tile(window, "Clock");
				// Clock is picked first because it cannot be configured, so the Configure button
				// must be disabled for it.
				list.SelectedItem = clock;
				Assert.False(config.Enabled);
				// The button toggles: the first click disables Clock, shows the lab_changes label,
				// writes the disabled name to the settings file and relabels itself Enable; the
				// second click undoes this and leaves the disabled list empty.
				disable.PerformClick();
				Assert.False(clock.Enabled);
				Assert.Equal("Enable", disable.Text);
				Assert.True(((Label)TestHelper.Field(window, "lab_changes")).Visible);
				Assert.Contains("plugins.disabled=MyTodo.Clock", File.ReadAllText(RunningConfig.ConfigFile));
				disable.PerformClick();
				Assert.True(clock.Enabled);
				Assert.Empty(RunningConfig.DisabledPlugins);

				// Configure runs Scraps' own Configure, which stores its hot key
				list.SelectedItem = Tile(window, "Scraps");
				Assert.True(config.Enabled);
				// The answer is set up before the click because the Configure dialog opens inside
				// it; even when cancelled, the Scraps section is written to the settings file.
				TestHelper.Answer(DialogResult.Cancel);
				config.PerformClick();
				Assert.Contains("[Scraps]", File.ReadAllText(RunningConfig.ConfigFile));

				// A key message carrying Keys.Escape is handed to the window's message filter
				// directly, and it must close and dispose the window.
				Message escape = Message.Create(list.Handle, 0x100, (IntPtr)Keys.Escape, IntPtr.Zero);
				window.PreFilterMessage(ref escape);
				Assert.True(window.IsDisposed);
			}
			finally
			{
				// This runs even when an assertion failed first, so the window never outlives the
				// test.
				window.Dispose();
				TestHelper.Stop(form);
			}
		}

		[Fact]
		public void ClockTicksAndShortensAsTheWindowNarrows()
		{
			MainForm form = TestHelper.Start();
			try
			{
				Label clock = null;
				foreach (Control c in form.Controls)
					if (c is Label && c.TabIndex == 22)
						clock = (Label)c;
				string first = clock.Text;
				// The message loop is pumped for up to 2.5 seconds until the label's text changes,
				// so at least one tick must come in that time.
				DateTime until = DateTime.Now.AddSeconds(2.5);
				while (DateTime.Now < until && clock.Text == first)
					Application.DoEvents();
				Assert.NotEqual(first, clock.Text);

				Rectangle last = form.toolbar.Buttons[form.toolbar.Buttons.Count - 1].Rectangle;
				// room is the label's width added to the last toolbar button's right edge.
				int room = clock.Width + last.Right;
				// Both the time before and after the resize are accepted, since the second can
				// roll over between reading the clock and the label's redraw.
				string before = DateTime.Now.ToLongTimeString();
				form.Width = room + 12;
				Assert.Contains(clock.Text, new string[] {before, DateTime.Now.ToLongTimeString()});
				before = DateTime.Now.ToShortTimeString();
				// At 31 pixels less than room the label switches to the short time, and at 41 less
				// it goes blank.
				form.Width = room - 31;
				Assert.Contains(clock.Text, new string[] {before, DateTime.Now.ToShortTimeString()});
				form.Width = room - 41;
				Assert.Equal("", clock.Text);
			}
			finally
			{
				TestHelper.Stop(form);
			}
		}

		[Fact]
		public void ThrowingPluginIsListedAsNotLoadable()
		{
			string copy = Path.Combine(PluginFolder, "ThrowingPlugin.dll");
			// The test assembly itself is copied in, so the loader meets ThrowingPlugin at the
			// next start; the overwrite flag replaces a copy left by an earlier run.
			File.Copy(typeof(ThrowingPlugin).Assembly.Location, copy, true);
			MainForm form = null;
			PluginManagerForm window = null;
			try
			{
				form = TestHelper.Start();
				Assert.False(Loaded(typeof(ThrowingPlugin).FullName));
				Assert.False(form.Base.PluginManager.localLoader.ValidSubClasses.Contains(typeof(ThrowingPlugin).FullName));
				// The failed plug-in leaves the other five in place.
				Assert.Equal(5, RunningConfig.LoadedPluginClasses.Count);

				// listed all the same, with its static Icon and its assembly's title, and not configurable
				window = OpenPlugins(form);
				TileBoxItem tile = Tile(window, "MyTodo.Tests");
				Assert.Same(ThrowingPlugin.StaticIcon, tile.Icon);
				Assert.True(((AssemblyInfo)tile.Tag).Errornous);
				Assert.False(((AssemblyInfo)tile.Tag).Configurable);
			}
			finally
			{
				// The copy is deleted first, so later starts see only the five regular plug-ins,
				// even when Start or an assertion threw.
				File.Delete(copy);
				if (window != null)
					window.Dispose();
				if (form != null)
					TestHelper.Stop(form);
			}
		}

		[Fact]
		public void DisabledPluginIsNotCreatedAndIsListedGreyedWithItsDefaults()
		{
			// Deleting the settings file and reloading starts from defaults, so only this test's
			// disabled entry is in effect.
			File.Delete(RunningConfig.ConfigFile);
			RunningConfig.LoadConfig();
			// the name is matched without regard to case
			RunningConfig.DisabledPlugins = new string[] {"mytodo.clock"};
			RunningConfig.SaveValue(ConfigType.DisabledPlugins);
			// A restart is needed because plug-ins are created at start.
			MainForm form = TestHelper.Restart();
			PluginManagerForm window = OpenPlugins(form);
			try
			{
				Assert.False(Loaded("MyTodo.Clock"));
				Assert.Equal(4, RunningConfig.LoadedPluginClasses.Count);
				// No Label with the clock's tab index may be on the main form, since the plug-in
				// that adds it was never created.
				foreach (Control c in form.Controls)
					Assert.False(c is Label && c.TabIndex == 22);

				TileBoxItem clock = Tile(window, "Clock");
				Assert.False(clock.Enabled);
				// Description and version still come from the assembly, though no instance exists.
				Assert.Equal("Shows the date and time in the main window", clock.Description);
				Assert.Equal("1.0.0 Build 0", clock.Version);
			}
			finally
			{
				window.Dispose();
				TestHelper.Stop(form);
				// The settings file holding the disabled entry is removed, so later tests start
				// with every plug-in enabled.
				File.Delete(RunningConfig.ConfigFile);
			}
		}
	}
}

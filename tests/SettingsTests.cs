/*
 * Drives the Settings dialog and the main window through their private event handlers, which
 * TestHelper reaches by reflection, then checks the running configuration, mytodo.ini, the
 * registry and the autostart link. Each test opens a window with TestHelper.Start, or with Restart
 * to read back what the window before it saved, and stops it in finally. RunningConfig is static
 * and shared by every test, so a test that changes the config file deletes the file and reloads
 * the defaults afterwards. Check, Click, Options and Dialog are small helpers that stand in for a
 * user working the dialogs.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace MyTodo.Tests
{
	/// <summary>
	/// Settings (mytodo.ini, the Settings dialog, colours, autostart, file type) and the program's own
	/// behaviour (window, tray icon, start arguments, Help).
	/// </summary>
	public class SettingsTests
	{
		/// <summary>
		/// Setting Checked directly raises CheckedChanged just as a user tick would, so handlers
		/// the dialog wired to the box still run.
		/// </summary>
		static void Check(object Target, string Box, bool Value)
		{
			((CheckBox)TestHelper.Field(Target, Box)).Checked = Value;
		}

		/// <summary>Runs a button's click handler, as a click does (also on a tab not shown).</summary>
		static void Click(object Target, string Button)
		{
			TestHelper.Call(Target, Button + "_Click");
			// Pumps the messages the handler posted, such as a dialog closing or a relayout, so
			// the next assertion sees their effect.
			Application.DoEvents();
		}

		/// <summary>Tools > Settings...: the dialog the main window opens.</summary>
		static OptionsForm Options(MainForm Form)
		{
			// The dialog is looked up in Application.OpenForms after the handler returns, and null
			// is returned if no OptionsForm is open.
			TestHelper.Call(Form, "m_todo_options_Click");
			foreach (Form f in Application.OpenForms)
				if (f is OptionsForm)
					return (OptionsForm)f;
			return null;
		}

		/// <summary>Runs a handler that opens a modal dialog; returns its caption and texts, and closes it.</summary>
		static string Dialog(MainForm Form, string Handler)
		{
			// Stays null if the handler never shows a dialog.
			string seen = null;
			// The callback is registered before the handler runs so that it is in place when the
			// dialog appears. For a caption "About" holding a label "MyTodo" and an OK button,
			// seen becomes "About|MyTodo|OK".
			TestHelper.OnDialog(delegate(Form f)
			{
				seen = f.Text;
				foreach (Control c in f.Controls)
					seen += "|" + c.Text;
				// Setting DialogResult ends the modal loop, so the Call below returns.
				f.DialogResult = DialogResult.OK;
			});
			TestHelper.Call(Form, Handler);
			return seen;
		}

		[Fact]
		public void SettingsDialogAppliesOnOkKeepsAfterRestartAndCancelChangesNothing()
		{
			// The first session ticks four boxes and the second font option, then presses OK.
			MainForm form = TestHelper.Start();
			OptionsForm opt = Options(form);
			Check(opt, "chbx_hide_done_todos", true);
			Check(opt, "chbx_desc_allowtabs", true);
			Check(opt, "chbx_tray_alwaysvisible", true);
			Check(opt, "chbx_open_onstartup", false);
			Check(opt, "font_chbx2", true);
			Click(opt, "button_submit");
			// The icon shows as soon as OK is pressed because "tray icon always visible" is now
			// on.
			Assert.True(form.m_notifyicon.Visible);
			TestHelper.Stop(form);

			// Restart reads back the ini the stopped window wrote, which proves the values were
			// saved.
			form = TestHelper.Restart();
			try
			{
				Assert.True(RunningConfig.HideClosedTodoItems && RunningConfig.AllowTabs && RunningConfig.TrayIconAlwaysVisible);
				Assert.False(RunningConfig.OpenLastUsedTodoList);
				// The ticked font_chbx2 box is stored as the number 2.
				Assert.Equal(2, RunningConfig.FontSettings);
				opt = Options(form);
				Assert.True(((CheckBox)TestHelper.Field(opt, "chbx_desc_allowtabs")).Checked);
				Check(opt, "chbx_desc_allowtabs", false);
				// Because DefaultFont is set straight on the config, the 11 pt check below shows
				// that "set to default font" has no effect until OK.
				RunningConfig.DefaultFont = new Font(FontFamily.GenericSerif, 11);
				Click(opt, "btn_font_setdef");
				// The file is read before Cancel so that the comparison below proves Cancel wrote
				// nothing.
				string ini = File.ReadAllText(RunningConfig.ConfigFile);
				Click(opt, "button_cancel");
				Assert.True(RunningConfig.AllowTabs);
				Assert.Equal(11, RunningConfig.DefaultFont.Size);
				Assert.Equal(ini, File.ReadAllText(RunningConfig.ConfigFile));

				// "Set to default font" with the Description box: the description shows it after OK
				TestHelper.Call(form, "m_todo_new_Click");
				opt = Options(form);
				Click(opt, "btn_font_setdef");
				Click(opt, "button_submit");
				Assert.Equal(DefaultConfig.DefaultFont, RunningConfig.DefaultFont);
				Assert.Equal(DefaultConfig.DefaultFont.Size, form.todo_descbox.Font.Size);
				Application.DoEvents();
				// After the font change the description box must still fill its parent.
				Assert.Equal(form.todo_descbox.Parent.DisplayRectangle, form.todo_descbox.Bounds);
			}
			finally
			{
				TestHelper.Stop(form);
			}
		}

		[Fact]
		public void PickedColoursShowInTheTreeAndPersistAndDefaultsComeBack()
		{
			MainForm form = TestHelper.Start();
			try
			{
				TestHelper.Call(form, "m_todo_new_Click");
				// An item with High priority, whose tree node takes the High priority colour.
				TodoItem item = RunningConfig.CurrentList.NewItem("High", null, false);
				item.Priority = PriorityType.High;
				OptionsForm opt = Options(form);
				Click(opt, "btn_edit_fonts");
				// The picker only exists once btn_edit_fonts has run.
				ColorFontPickerForm picker = (ColorFontPickerForm)TestHelper.Field(opt, "picker");
				((ListBox)TestHelper.Field(picker, "listBox1")).SelectedIndex = (int)PriorityType.High;
				((Azuria.Controls.ColorPicker.ColorPicker)TestHelper.Field(picker, "colorpicker")).SelectedColor = Color.DarkOrchid;
				((ListBox)TestHelper.Field(picker, "listBox1")).SelectedIndex = 6; // Done
				// With the custom colour box ticked, the colour comes from the three RGB text
				// boxes.
				Check(picker, "chbx_cstm_color", true);
				((TextBox)TestHelper.Field(picker, "txtbx_red")).Text = "10";
				((TextBox)TestHelper.Field(picker, "txtbx_green")).Text = "1x";
				// A value that is not a number turns its box LightCoral and counts as 0, so red 10
				// and green "1x" give (10, 0, 0) in StatusColors[0], which entry 6 edits.
				Assert.Equal(Color.LightCoral, ((TextBox)TestHelper.Field(picker, "txtbx_green")).BackColor);
				Assert.Equal(Color.FromArgb(10, 0, 0).ToArgb(), picker.StatusColors[0].ToArgb());
				((TextBox)TestHelper.Field(picker, "txtbx_green")).Text = "160";
				((TextBox)TestHelper.Field(picker, "txtbx_blue")).Text = "50";
				Click(opt, "button_submit");

				Assert.Equal(Color.DarkOrchid, item.MyNode.ForeColor);
				// LoadConfig reads the file again, so the checks below test what was saved and not
				// what is in memory.
				RunningConfig.LoadConfig();
				Assert.Equal(Color.DarkOrchid, RunningConfig.PriorityColors[(int)PriorityType.High]);
				Assert.Equal(Color.FromArgb(10, 160, 50).ToArgb(), RunningConfig.StatusColors[0].ToArgb());

				// a style changed after the defaults came back keeps the default colour
				opt = Options(form);
				Click(opt, "btn_edit_fonts");
				picker = (ColorFontPickerForm)TestHelper.Field(opt, "picker");
				((ListBox)TestHelper.Field(picker, "listBox1")).SelectedIndex = 6; // Done
				// Restoring the defaults and then ticking bold must keep both colour arrays at
				// their defaults while the bold style is still saved.
				Click(picker, "btn_setdefault");
				Check(picker, "chbx_bold", true);
				Click(opt, "button_submit");
				Assert.Equal(DefaultConfig.PriorityColors, RunningConfig.PriorityColors);
				Assert.Equal(DefaultConfig.StatusColors, RunningConfig.StatusColors);
				Assert.True(RunningConfig.StatusFonts[0].Bold);
			}
			finally
			{
				TestHelper.Stop(form);
			}
		}

		[Fact]
		public void AutostartLinkWithAndWithoutHide()
		{
			MainForm form = TestHelper.Start();
			// The link is a text file with Arguments= and Path= lines, read back below.
			string link = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "autostart"), "MyTodo.lnk");
			try
			{
				OptionsForm opt = Options(form);
				Check(opt, "chbx_autostart", true);
				Check(opt, "chbx_autostartupminimized", true);
				Click(opt, "button_submit");
				// With "start minimised" ticked, the link starts the program with -hide.
				Assert.Contains("Arguments=-hide", File.ReadAllText(link));
				Assert.Contains("Path=" + Application.ExecutablePath, File.ReadAllText(link));

				opt = Options(form);
				Assert.True(((CheckBox)TestHelper.Field(opt, "chbx_autostart")).Checked);
				Assert.True(((CheckBox)TestHelper.Field(opt, "chbx_autostartupminimized")).Checked);
				Check(opt, "chbx_autostartupminimized", false);
				Click(opt, "button_submit");
				// Without it, the Arguments line is left empty.
				Assert.Contains("Arguments=" + Environment.NewLine, File.ReadAllText(link));

				opt = Options(form);
				Check(opt, "chbx_autostart", false);
				Click(opt, "button_submit");
				Assert.False(File.Exists(link));
				opt = Options(form);
				Assert.False(((CheckBox)TestHelper.Field(opt, "chbx_autostart")).Checked);
				Click(opt, "button_cancel");
			}
			finally
			{
				// Deleted in any case so that autostart is not left behind after a failed run.
				File.Delete(link);
				TestHelper.Stop(form);
			}
		}

		[Fact]
		public void FileTypeIsAssignedAndRemovedInTheRegistry()
		{
			MainForm form = TestHelper.Start();
			OptionsForm opt = Options(form);
			try
			{
				// A type already assigned on this machine is removed first, so the assign below
				// starts with nothing in the registry.
				if (opt.TodoAssigned())
					Click(opt, "btn_shct_remove");
				// Ticking a box before assigning shows that assigning keeps unsaved changes in the
				// dialog.
				Check(opt, "chbx_desc_allowtabs", true);
				Click(opt, "btn_shct_assign");
				Assert.Equal("todo.file", Registry.ClassesRoot.OpenSubKey(".2do").GetValue(""));
				Assert.Contains(Application.ExecutablePath, (string)Registry.ClassesRoot.OpenSubKey("todo.file\\shell\\open\\command").GetValue(""));
				Assert.False(((Button)TestHelper.Field(opt, "btn_shct_assign")).Enabled);
				Assert.True(((CheckBox)TestHelper.Field(opt, "chbx_desc_allowtabs")).Checked);

				// Removing deletes both keys and switches which of the two buttons is enabled.
				Click(opt, "btn_shct_remove");
				Assert.Null(Registry.ClassesRoot.OpenSubKey(".2do"));
				Assert.Null(Registry.ClassesRoot.OpenSubKey("todo.file"));
				Assert.True(((Button)TestHelper.Field(opt, "btn_shct_assign")).Enabled);
				Assert.False(((Button)TestHelper.Field(opt, "btn_shct_remove")).Enabled);
			}
			finally
			{
				// Cancel, so the ticked tab box is not saved.
				Click(opt, "button_cancel");
				TestHelper.Stop(form);
			}
		}

		[Fact]
		public void WindowSizeAndSplitterAreRestored()
		{
			MainForm form = TestHelper.Start();
			// The size and the splitter position are saved when the window stops, and after
			// Restart they come back with the window in Normal state.
			form.Size = new Size(750, 520);
			form.splitter1.SplitPosition = 300;
			Application.DoEvents();
			TestHelper.Stop(form);

			form = TestHelper.Restart();
			try
			{
				Assert.Equal(new Size(750, 520), form.Size);
				Assert.Equal(300, form.splitter1.SplitPosition);
				// The description box must fill its parent after the restored layout.
				Assert.Equal(form.todo_descbox.Parent.DisplayRectangle, form.todo_descbox.Bounds);
				Assert.Equal(FormWindowState.Normal, form.WindowState);
			}
			finally
			{
				TestHelper.Stop(form);
			}
		}

		[Fact]
		public void TrayIconShowsAndHidesTheWindow()
		{
			MainForm form = TestHelper.Start();
			try
			{
				// By default the icon is hidden while the window is shown.
				Assert.False(form.m_notifyicon.Visible);
				TestHelper.Call(form, "m_notifyicon_DoubleClick");
				Assert.False(form.Visible);
				Assert.True(form.m_notifyicon.Visible);
				TestHelper.Call(form, "ctx_tray_show_Click");
				Assert.True(form.Visible);
				Assert.False(form.m_notifyicon.Visible);

				// A single click does nothing until TrayIconSingleClick is set, after which it
				// hides the window like a double click.
				TestHelper.Call(form, "m_notifyicon_Click");
				Assert.True(form.Visible);
				RunningConfig.TrayIconSingleClick = true;
				TestHelper.Call(form, "m_notifyicon_Click");
				Assert.False(form.Visible);
				TestHelper.Call(form, "m_notifyicon_DoubleClick");
				Assert.True(form.Visible);

				// show.mintraybutton -1: the MinTrayBtn stand-in reports a minimise (Xvfb has no window manager to minimise)
				Assert.NotNull(form.traybtn);
				TestHelper.Call(form, "traybtn_clicked");
				Assert.False(form.Visible);
				TestHelper.Call(form, "ctx_tray_show_Click");
				Assert.True(form.Visible);

				// show.mintraybutton 0: the close button (SC_CLOSE, then the close Mono sends) hides to the tray
				RunningConfig.ShowMinTrayButton = 0;
				// The message is built and passed to the protected WndProc through reflection,
				// then Close follows; the window must survive, hidden with its tray icon shown.
				Message close = Message.Create(form.Handle, 0x0112, (IntPtr)0xF060, IntPtr.Zero);
				typeof(MainForm).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] {close});
				form.Close();
				Application.DoEvents();
				Assert.False(form.IsDisposed);
				Assert.False(form.Visible);
				Assert.True(form.m_notifyicon.Visible);

				// Exit from the tray menu is the one path that really disposes the window.
				TestHelper.Call(form, "ctx_tray_exit_Click");
				Assert.True(form.IsDisposed);
			}
			finally
			{
				TestHelper.Stop(form);
			}
		}

		[Fact]
		public void StartArgumentsHideOpenAndDebug()
		{
			// -hide starts the program in the tray with the window hidden.
			MainForm form = TestHelper.Start("-hide");
			Application.DoEvents();
			Assert.False(form.Visible);
			Assert.True(form.m_notifyicon.Visible);
			TestHelper.Call(form, "m_todo_new_Click");
			RunningConfig.CurrentList.NewItem("Kept", null, false);
			// The list is saved to a temp file so the second start can open it from the command
			// line.
			RunningConfig.CurrentList.FileName = TestHelper.TempFile("settings-start.todo");
			RunningConfig.CurrentList.Save();
			TestHelper.Stop(form);

			// "-debug 2" sets log level 2, and the file path given after it is opened as the
			// current list.
			form = TestHelper.Start("-debug", "2", TestHelper.TempFile("settings-start.todo"));
			try
			{
				Assert.True(form.Visible);
				Assert.Equal(TestHelper.TempFile("settings-start.todo"), RunningConfig.CurrentList.FileName);
				Assert.Equal("Kept", RunningConfig.CurrentList.Items[0].Name);
				// At level 2 a MEDIUM entry reaches mytodo.log in the config folder, while a HIGH
				// entry is left out.
				Logger.Add("at level two", Logger.Verbosity.MEDIUM);
				Logger.Add("at level four", Logger.Verbosity.HIGH);
				string log = File.ReadAllText(Path.Combine(Path.GetDirectoryName(RunningConfig.ConfigFile), "mytodo.log"));
				Assert.Contains("at level two", log);
				Assert.DoesNotContain("at level four", log);
			}
			finally
			{
				// DebugLevel is static, so it is reset to keep later tests from writing to the
				// log.
				RunningConfig.DebugLevel = 0;
				TestHelper.Stop(form);
			}
		}

		[Fact]
		public void HelpShowsAboutAndTellsWhatIsMissing()
		{
			MainForm form = TestHelper.Start();
			try
			{
				// The About dialog must hold a control whose whole text is "MyTodo", the assembly
				// version and the release type.
				string about = Dialog(form, "m_help_info_Click");
				Assert.Contains("MyTodo", about.Split('|'));
				Assert.Contains("Version " + typeof(MainForm).Assembly.GetName().Version, about);
				Assert.Contains("Release type: release", about);
				// Help contents shows a dialog whose caption starts with "Error" here, while the
				// homepage item shows one whose caption starts with "MyTodo".
				Assert.StartsWith("Error", Dialog(form, "m_help_contents_Click"));
				Assert.StartsWith("MyTodo", Dialog(form, "m_help_hp_Click"));
			}
			finally
			{
				TestHelper.Stop(form);
			}
		}

		[Fact]
		public void EachTypeSurvivesWriteAndRead()
		{
			// With no file, LoadConfig starts from the defaults, so only the values set below
			// differ from them.
			File.Delete(RunningConfig.ConfigFile);
			RunningConfig.LoadConfig();
			RunningConfig.ExitUnasked = true;
			RunningConfig.SplitterPosition = 123;
			RunningConfig.MainWindowSize = new Size(640, 480);
			RunningConfig.MainWindowState = FormWindowState.Maximized;
			RunningConfig.LastUsedTodoList = "/tmp/a list.todo";
			RunningConfig.DefaultFont = new Font(FontFamily.GenericSerif, 10.5f, FontStyle.Bold | FontStyle.Italic);
			RunningConfig.StatusColors = new Color[] {Color.FromArgb(1, 2, 3), Color.Red, Color.Blue, Color.Gray};
			RunningConfig.DisabledPlugins = new string[] {"Clock", "Scraps"};
			RunningConfig.SaveConfig();
			// A section of the kind a plug-in keeps, holding one value each of several types,
			// saved with SaveSection.
			RunningConfig.AddSection("SettingsTest");
			object[] values = {Keys.F5 | Keys.Control, new Size(3, 4), new Point(-1, 7), true, new Font(FontFamily.GenericMonospace, 9), "a=b; c"};
			for (int i = 0; i < values.Length; i++)
				RunningConfig.AddConfig("SettingsTest", "key" + i, values[i]);
			RunningConfig.SaveSection("SettingsTest");
			// the defaults given again; the stored values replace them when the file is read
			object[] defaults = {Keys.None, Size.Empty, Point.Empty, false, DefaultConfig.DefaultFont, ""};
			for (int i = 0; i < defaults.Length; i++)
				RunningConfig.AddConfig("SettingsTest", "key" + i, defaults[i]);

			string ini = File.ReadAllText(RunningConfig.ConfigFile);
			// A value left at its default is written too.
			Assert.Contains("show.mintraybutton=-1", ini);
			// A font is written as "charset; family; size; style", for example "<charset>;
			// <family>; 10.5; Bold, Italic".
			Assert.Contains("font.default=" + RunningConfig.DefaultFont.GdiCharSet + "; " + RunningConfig.DefaultFont.FontFamily.Name + "; 10.5; Bold, Italic", ini);
			RunningConfig.LoadConfig();
			RunningConfig.LoadSections();
			try
			{
				Assert.True(RunningConfig.ExitUnasked);
				Assert.Equal(123, RunningConfig.SplitterPosition);
				Assert.Equal(new Size(640, 480), RunningConfig.MainWindowSize);
				Assert.Equal(FormWindowState.Maximized, RunningConfig.MainWindowState);
				Assert.Equal("/tmp/a list.todo", RunningConfig.LastUsedTodoList);
				Assert.Equal(new Font(FontFamily.GenericSerif, 10.5f, FontStyle.Bold | FontStyle.Italic), RunningConfig.DefaultFont);
				// A colour made with FromArgb is compared by its ARGB value, while Red, read back
				// as a named colour, is compared directly.
				Assert.Equal(Color.FromArgb(1, 2, 3).ToArgb(), RunningConfig.StatusColors[0].ToArgb());
				Assert.Equal(Color.Red, RunningConfig.StatusColors[1]);
				Assert.Equal(new string[] {"Clock", "Scraps"}, RunningConfig.DisabledPlugins);
				for (int i = 0; i < values.Length; i++)
					Assert.Equal(values[i], RunningConfig.GetConfig("SettingsTest", "key" + i));
			}
			finally
			{
				File.Delete(RunningConfig.ConfigFile);
				RunningConfig.LoadConfig();
			}
		}

		[Fact]
		public void StoredPluginValuesAreInWhenConfigLoadedIsRaisedOnce()
		{
			// The file holds only a Scraps section, written before the start; "oops" cannot be
			// read as a point.
			File.Delete(RunningConfig.ConfigFile);
			Directory.CreateDirectory(RunningConfig.ConfigPath);
			File.WriteAllText(RunningConfig.ConfigFile, "[Scraps]\nsize=500,400\nposition=oops\n");
			int raised = 0;
			object size = null;
			object position = null;
			int plugins = 0;
			EventHandler loaded = delegate
			{
				raised++;
				plugins = RunningConfig.LoadedPluginClasses.Count;
				size = RunningConfig.GetConfig("Scraps", "size");
				position = RunningConfig.GetConfig("Scraps", "position");
			};
			// The handler is removed right after Restart so later tests do not count its calls.
			RunningConfig.ConfigLoaded += loaded;
			MainForm form = TestHelper.Restart();
			RunningConfig.ConfigLoaded -= loaded;
			TestHelper.Stop(form);
			// ConfigLoaded is raised once, after all five plug-ins are loaded and with the stored
			// values already in. The bad position gives (-1, -1).
			Assert.Equal(1, raised);
			Assert.Equal(5, plugins);
			Assert.Equal(new Size(500, 400), size);
			Assert.Equal(new Point(-1, -1), position);
		}

		[Fact]
		public void MissingOrDamagedFileGivesTheDefaults()
		{
			File.Delete(RunningConfig.ConfigFile);
			RunningConfig.LoadConfig();
			// With no file, ShowMinTrayButton is -1 and the window size is 600×400.
			Assert.Equal(-1, RunningConfig.ShowMinTrayButton);
			Assert.Equal(new Size(600, 400), RunningConfig.MainWindowSize);

			// Bytes that are not a valid ini still leave the defaults in place.
			File.WriteAllBytes(RunningConfig.ConfigFile, new byte[] {0, 255, 254, 10, 91, 0});
			RunningConfig.LoadConfig();
			Assert.True(RunningConfig.OpenLastUsedTodoList);
			// Each value that cannot be read falls back to its own default, while the other keys
			// still load; the state "Huge" becomes Normal.
			File.WriteAllText(RunningConfig.ConfigFile, "[MyTodo]\nwindow.size=wide\nexit.unasked=maybe\nfont.default=;;\npriority.colors=Red|Blue\nwindow.state=Huge\n");
			RunningConfig.LoadConfig();
			try
			{
				Assert.Equal(new Size(600, 400), RunningConfig.MainWindowSize);
				Assert.False(RunningConfig.ExitUnasked);
				Assert.Equal(FormWindowState.Normal, RunningConfig.MainWindowState);
				Assert.Equal(DefaultConfig.PriorityColors, RunningConfig.PriorityColors);
				Assert.Equal(DefaultConfig.DefaultFont, RunningConfig.DefaultFont);
			}
			finally
			{
				File.Delete(RunningConfig.ConfigFile);
				RunningConfig.LoadConfig();
			}
		}
	}
}

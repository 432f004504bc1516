using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Resources;
using System.Text.RegularExpressions;

namespace MyTodo
{
	/// <summary>
	/// MainWindow(Form) Class, often reffered as the "*MainWindow*"
	/// </summary>
	/// <remarks>
	/// Handles basically everything in MyTodo.<br>
	/// <b>Note</b>: Please do not instance this Class, 
	/// there is no need how to do so and it should
	/// be needles any way as it will be done by the Runtime!
	/// </remarks>
	public class MainForm : System.Windows.Forms.Form,
		System.Windows.Forms.IMessageFilter
	{
		[DllImport("UxTheme")]
		private static extern bool IsThemeActive();
		[DllImport("User32.Dll")]
		private static extern int PostMessage(int hwnd, int msg, int lparam, int wparam);
		[DllImport("User32.dll")]
		public static extern int FindWindow(string strClassName, string strWindowName);
		[DllImport("user32.dll")]
		public static extern int SendMessage(int hWnd, uint Msg, long wParam,
			long lParam);

		private const int CCM_FIRST = 0x2000;
		/// <summary>
		/// 0x2000 + 0x7 = 0x2007.
		/// </summary>
		private const int CCM_SETVERSION = (CCM_FIRST + 0x7);
		
		//messages we need later
		private const int WM_APP = 0x8000;
		private const int HWND_BROADCAST = 0xffff;    
		/// <summary>
		/// WM_APP + 1, the first message after the start of the application-private range.
		/// </summary>
		private const int WM_SHOWMYSELF = 0x8001;    
		
		//the other message we need to respont
		private const int WM_QUERYENDSESSION = 0x0011;
		private const int WM_SYSCOMMAND = 0x0112;
		private const int SC_CLOSE = 0xF060;
		private const int WM_KEYDOWN  = 0x0100;
		private const int WM_KEYUP = 0x0101;

		private System.ComponentModel.IContainer components;
		/// <summary>
		/// HotKey.
		/// </summary>
		public bool Control = false;
		/// <summary>
		/// HotKey.
		/// </summary>
		public bool Shift = false;
		/// <summary>
		/// Custom MenuItem "Export"
		/// </summary>
		public System.Windows.Forms.MenuItem m_todo_export;
		/// <summary>
		/// MainForm's Edit Groupbox
		/// </summary>
		public System.Windows.Forms.GroupBox group_check;
		private System.Windows.Forms.MenuItem m_tools_plugins;
		/// <summary>
		/// Custom MenuItem "Save As..."
		/// </summary>
		public System.Windows.Forms.MenuItem m_todo_saveas;
		/// <summary>
		/// Custom MenuItem "Name"
		/// </summary>
		public System.Windows.Forms.MenuItem m_tools_sort_name;
		/// <summary>
		/// MainForm's reminder interval Combobox
		/// </summary>
		public System.Windows.Forms.ComboBox todo_rem;
		/// <summary>
		/// MainForm's Todo ContextMenu
		/// </summary>
		public System.Windows.Forms.ContextMenu ctx_todo;
		/// <summary>
		/// Custom MenuItem "New..."
		/// </summary>
		public System.Windows.Forms.MenuItem m_todo_new;
		/// <summary>
		/// Custom MenuItem "Help"
		/// </summary>
		public System.Windows.Forms.MenuItem menuItem17;
		/// <summary>
		/// MainForms's Description Groupbox
		/// </summary>
		public System.Windows.Forms.GroupBox group_desc;
		/// <summary>
		/// Todo ContextMenu's Add-Item
		/// </summary>
		public System.Windows.Forms.MenuItem ctx_todo_add;
		/// <summary>
		/// Custom Toolbar button "Open"
		/// </summary>
		public System.Windows.Forms.ToolBarButton bar_file_open;
		/// <summary>
		/// Todo ContextMenu's Move Up Item
		/// </summary>
		public System.Windows.Forms.MenuItem ctx_todo_mvup;
		/// <summary>
		/// Custom MenuItem "-"
		/// </summary>
		public System.Windows.Forms.MenuItem menuItem1;
		/// <summary>
		/// MainForm's Statusbar
		/// </summary>
		public System.Windows.Forms.StatusBar statbar;
		/// <summary>
		/// Custom MenuItem "Tools"
		/// </summary>
		public System.Windows.Forms.MenuItem menuItem5;
		/// <summary>
		/// Custom MenuItem "Settings..."
		/// </summary>
		public System.Windows.Forms.MenuItem m_tools_options;
		/// <summary>
		/// Tray ContextMenu's Show-Item
		/// </summary>
		public System.Windows.Forms.MenuItem ctx_tray_show;
		/// <summary>
		/// Custom Toolbar button "Save"
		/// </summary>
		public System.Windows.Forms.ToolBarButton bar_file_save;
		/// <summary>
		/// Custom Toolbar button "Add Project"
		/// </summary>
		public System.Windows.Forms.ToolBarButton bar_tree_newproject;
		/// <summary>
		/// Custom MenuItem "As Rich Text..."
		/// </summary>
		public System.Windows.Forms.MenuItem m_file_exp_rtf;
		/// <summary>
		/// MainForm's MainForm/Todoform Splitter
		/// </summary>
		public System.Windows.Forms.Splitter splitter1;
		/// <summary>
		/// MainForm's Edit Groupbox Todo Priority Label
		/// </summary>
		public System.Windows.Forms.Label label3;
		/// <summary>
		/// MainForm's Reminder Groupbox Date Label
		/// </summary>
		public System.Windows.Forms.Label label2;
		/// <summary>
		/// MainForm's Reminder Groupbox Type of reminder Label
		/// </summary>
		public System.Windows.Forms.Label label1;
		/// <summary>
		/// Custom MenuItem "Open..."
		/// </summary>
		public System.Windows.Forms.MenuItem m_todo_open;
		/// <summary>
		/// MainForm's Reminder Groupbox Time Label
		/// </summary>
		public System.Windows.Forms.Label label5;
		/// <summary>
		/// MainForm's Edit Groupbox Todo Status Label
		/// </summary>
		public System.Windows.Forms.Label label4;
		/// <summary>
		/// Custom MenuItem "About.."
		/// </summary>
		public System.Windows.Forms.MenuItem m_help_info;
		/// <summary>
		/// MainForm's Main Menu
		/// </summary>
		public System.Windows.Forms.MainMenu mainMenu1;
		/// <summary>
		/// Todo ContextMenu's Refresh Item
		/// </summary>
		public System.Windows.Forms.MenuItem ctx_todo_refresh;
		/// <summary>
		/// Todo ContextMenu's Edit Menu
		/// </summary>
		public System.Windows.Forms.MenuItem ctx_todo_edit;
		/// <summary>
		/// Custom MenuItem Save
		/// </summary>
		public System.Windows.Forms.MenuItem m_todo_save;
		/// <summary>
		/// MainForm's Toolbar
		/// </summary>
		public System.Windows.Forms.ToolBar toolbar;
		/// <summary>
		/// MainForm's upper Statusbar Panel
		/// </summary>
		public System.Windows.Forms.StatusBarPanel statbar_log;
		/// <summary>
		/// MainForm's Edit Group Splitter
		/// </summary>
		public System.Windows.Forms.Splitter splitter3;
		/// <summary>
		/// Custom MenuItem "Tree..."
		/// </summary>
		public System.Windows.Forms.MenuItem m_import_todo;
		/// <summary>
		/// MainForm's Reminder Groupbox
		/// </summary>
		public System.Windows.Forms.GroupBox group_reminder;
		/// <summary>
		/// Custom Toolbar button for reminder window
		/// </summary>
		public System.Windows.Forms.ToolBarButton bar_reminder;
		/// <summary>
		/// MainForm's TreeView
		/// </summary>
		public TreeViewEx tview;
		/// <summary>
		/// Open File Dialog
		/// </summary>
		public System.Windows.Forms.OpenFileDialog todo_openfiledlg;
		/// <summary>
		/// MainForm's date picker for reminder
		/// </summary>
		public System.Windows.Forms.DateTimePicker todo_date;
		/// <summary>
		/// Custom MenuItem "By Reminder"
		/// </summary>
		public System.Windows.Forms.MenuItem m_tools_sort_rmd;
		/// <summary>
		/// MainForm's Edit Group's panel
		/// </summary>
		public System.Windows.Forms.Panel panel3;
		/// <summary>
		/// Save File Dialog
		/// </summary>
		public System.Windows.Forms.SaveFileDialog todo_savefiledlg;
		/// <summary>
		/// MainForm's Todolist status (DropDownBox)
		/// </summary>
		public System.Windows.Forms.ComboBox todo_status;
		/// <summary>
		/// Custom MenuItem "Contents..."
		/// </summary>
		public System.Windows.Forms.MenuItem m_help_contents;
		/// <summary>
		/// MainForm's time picker for reminder
		/// </summary>
		public System.Windows.Forms.DateTimePicker todo_time;
		/// <summary>
		/// Custom Toolbar button, "New"
		/// </summary>
		public System.Windows.Forms.ToolBarButton bar_file_new;
		/// <summary>
		/// Custom Toolbar button "Insert Todo"
		/// </summary>
		public System.Windows.Forms.ToolBarButton bar_tree_newtodo;
		/// <summary>
		/// Created only when theming is inactive and ShowMinTrayButton is nonzero; otherwise it
		/// stays null.
		/// </summary>
		public BranoTec.MinTrayBtn traybtn;
		/// <summary>
		/// Todo ContextMenu's Del-Menu
		/// </summary>
		public System.Windows.Forms.MenuItem ctx_todo_del;
		/// <summary>
		/// MainForm's Description box
		/// </summary>
		public System.Windows.Forms.TextBox todo_descbox;
		/// <summary>
		/// Custom MenuItem, export tree
		/// </summary>
		public System.Windows.Forms.MenuItem m_export_tree;
		/// <summary>
		/// Custom Toolbar button "Delete Todo"
		/// </summary>
		public System.Windows.Forms.ToolBarButton bar_tree_deltodo;
		/// <summary>
		/// Custom Toolbar button "Rename Todo"
		/// </summary>
		public System.Windows.Forms.ToolBarButton bar_tree_rentodo;
		/// <summary>
		/// Tray ContextMenu
		/// </summary>
		public System.Windows.Forms.ContextMenu ctx_tray;
		/// <summary>
		/// Custom MenuItem
		/// </summary>
		public System.Windows.Forms.MenuItem menuItem3;
		/// <summary>
		/// Custom MenuItem, "-"
		/// </summary>
		public System.Windows.Forms.MenuItem menuItem2;
		/// <summary>
		/// Custom MenuItem "By Priority"
		/// </summary>
		public System.Windows.Forms.MenuItem m_tools_sort_prior;
		/// <summary>
		/// Todo ContextMenu's Add Project
		/// </summary>
		public System.Windows.Forms.MenuItem ctx_prt_add;
		/// <summary>
		/// Custom MenuItem
		/// </summary>
		public System.Windows.Forms.MenuItem menuItem7;
		/// <summary>
		/// MainForm's Todo Priority (DropDownBox)
		/// </summary>
		public System.Windows.Forms.ComboBox todo_prior;
		/// <summary>
		/// Custom MenuItem, "-"
		/// </summary>
		public System.Windows.Forms.MenuItem menuItem4;
		/// <summary>
		/// Custom MenuItem, "Import"
		/// </summary>
		public System.Windows.Forms.MenuItem m_todo_import;
		/// <summary>
		/// Custom MenuItem, "-"
		/// </summary>
		public System.Windows.Forms.MenuItem menuItem8;
		/// <summary>
		/// Custom MenuItem, "Print..."
		/// </summary>
		public System.Windows.Forms.MenuItem m_file_print;
		/// <summary>
		/// Custom MenuItem, "Quit"
		/// </summary>
		public System.Windows.Forms.MenuItem m_todo_exit;
		/// <summary>
		/// Custom MenuItem "Homepage.."
		/// </summary>
		public System.Windows.Forms.MenuItem m_help_hp;
		/// <summary>
		/// Custom Statusbarpanel
		/// </summary>
		public System.Windows.Forms.StatusBarPanel statbar_stats;
		/// <summary>
		/// Custom MenuItem "Exit"
		/// </summary>
		public System.Windows.Forms.MenuItem ctx_tray_exit;
		/// <summary>
		/// MainForm's Tray Icon
		/// </summary>
		public System.Windows.Forms.NotifyIcon m_notifyicon;
		/// <summary>
		/// Todo ContextMenu's Move down Item
		/// </summary>
		public System.Windows.Forms.MenuItem ctx_todo_mvdw;
		/// <summary>
		/// MainForm's Toolbar ImageList
		/// </summary>
		public System.Windows.Forms.ImageList toolbar_pics;
		/// <summary>
		/// Custom MenuItem
		/// </summary>
		public System.Windows.Forms.MenuItem m_tools_sort;
		/// <summary>
		/// MainForm's Upper Panel
		/// </summary>
		public System.Windows.Forms.Panel panel2;
		/// <summary>
		/// MainForm's Left Panel
		/// </summary>
		public System.Windows.Forms.Panel panel1;
		/// <summary>
		/// Custom MenuItem, "Close"
		/// </summary>
		public System.Windows.Forms.MenuItem m_todo_close;
		/// <summary>
		/// MainForm's Todos Groupbox
		/// </summary>
		public System.Windows.Forms.GroupBox group_todos;
		/// <summary>
		/// Custom Toolbarbutton, "_"
		/// </summary>
		public System.Windows.Forms.ToolBarButton bar_seperator1;
		/// <summary>
		/// Custom MenuItem, "File"
		/// </summary>
		public System.Windows.Forms.MenuItem menu_file;
		/// <summary>
		/// MainForm's Main Control
		/// </summary>
		public MainController Base;

		public event ControlsCheckEventHandler ControlsCheck;
		/// <summary>
		/// The last width seen by wind_main_Resize. It starts at 0, so the first resize always runs
		/// the width branch.
		/// </summary>
		private System.Drawing.Size wndsize = new System.Drawing.Size();
		/// <summary>
		/// Set by the title-bar close while ShowMinTrayButton is 0; tmain_Closing then hides to the tray.
		/// </summary>
		private bool CloseToTray;
		/// <summary>
		/// The node last highlighted during a drag, restored on leave, on drop and when the hover
		/// moves on.
		/// </summary>
		private System.Windows.Forms.TreeNode OldNode;
		private System.Windows.Forms.ToolBarButton bar_tree_newtodo_sdepth;
	
		/// <summary>
		/// Hashtable of HotkeyPressed delegates
		/// </summary>
		private System.Collections.Hashtable HotKeyDelegates = new System.Collections.Hashtable();

		/// <summary>
		/// Initializes the main form, loads the language strings,
		/// checks for things etc.
		/// </summary>
		/// <param name="CommandLine">
		/// Command Line Arguments
		/// </param>
		public MainForm(CommandLine.Utility.Arguments CommandLine)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			// The tab right-aligns the shortcut text in the menu. These keys are handled in
			// p_tview_KeyDown; this only adds the label.
			ctx_todo_mvdw.Text = ctx_todo_mvdw.Text + "\tCtrl+Down";
			ctx_todo_mvup.Text = ctx_todo_mvup.Text + "\tCtrl+Up";

			if (RunningConfig.CurrentList == null)
			{
				// Index 0 is the first entry of each designer list: "No reminder", "not done" and
				// "none".
				todo_rem.SelectedIndex = 0;
				todo_status.SelectedIndex = 0;
				todo_prior.SelectedIndex = 0;
			}
			// Replaces the fixed time stored by the designer.
			todo_time.Value = DateTime.Now;

			CheckForms();

			this.Base = new MainController(this,CommandLine);

			bool IsWinXPStyle = false;

			//Does not support Windows 9X
			try
			{
				// Where the call throws, theming counts as inactive and the tray button may be
				// created.
				IsWinXPStyle = IsThemeActive();
			} 
			catch {}

			// enable MinTrayBtn?
			if(!IsWinXPStyle && RunningConfig.ShowMinTrayButton != 0)
			{
				this.traybtn = new BranoTec.MinTrayBtn(this);
				this.traybtn.MinTrayBtnClicked += new BranoTec.MinTrayBtnClickedEventHandler(traybtn_clicked);
			}
			else if(RunningConfig.ShowMinTrayButton == -1)
			{
                // Writing 0 here also makes WndProc turn the title-bar close into hide-to-tray.
                // Only the value -1 triggers this notice; any other nonzero value with theming
                // active just leaves the button off.
                RunningConfig.ShowMinTrayButton = 0;
                MessageBox.Show("MyTodo has detected that you're using WinXP Styles\nand will deactivate the 'Minimize to tray'-button\nsince that button doesn't support WinXP Styles yet.\nTo reactivate it, close MyTodo and set for the\n'show.mintraybutton' key in the mytodo.ini file\nthe value '-1' (without the qoutation marks).","MyTodo",MessageBoxButtons.OK,MessageBoxIcon.Information);
                RunningConfig.SaveValue(ConfigType.ShowMinTrayBtn);
			}
		}

		/// <summary>
		/// Main Entry Point for the Windows Application.
		/// </summary>
		[STAThread]
		private static void Main(string[] Args) 
		{
			// Parse the incoming Command-Line Arguments using our CommandLine Class
			CommandLine.Utility.Arguments CommandLine = new CommandLine.Utility.Arguments(Args);
			// Check if the User chose the 'Allow only one instance'

			System.Threading.Mutex mutex = new System.Threading.Mutex(false, "MyTodo");
			// The setting must be loaded before the check below reads it.
			RunningConfig.LoadValue(ConfigType.AllowMulitpleInstances);
			// Wait one millisecond for the mutex
			if (!RunningConfig.AllowMultipleInstances && !mutex.WaitOne(1,false)) 
			{
				// The second instance exits silently; nothing is sent to the running one from
				// here.
				return;
			}

			// Without this Try-Catch block MyTodo won't catch its crashes; rendering the Logging-feature useless
			try
			{
				// Only exceptions that propagate out of Application.Run reach this handler.
				Application.Run(new MainForm(CommandLine));
			}
			catch (Exception e)
			{
				// Concatenating the exception uses its ToString, which includes the type, message
				// and stack trace.
				string errormsg = "MyTodo has encountered an unexpected Error and needs to be closed.\r\nThe Error was: " + e;
				if(e.InnerException != null)
				{
					errormsg += "\r\nInner Exception: " + e.InnerException;
				}

				Logger.Add(errormsg);
				// The user gets a generic notice; the details go only to the log.
				MessageBox.Show("MyTodo has encountered an unexpected Error and needs to be closed.\r\nThe error has been logged - please send the mytodo.log to the MyTodo\r\nDeveloper Alex Sample (support@mytodo.example)");
			}			
			// the mutex is held until the program ends
			GC.KeepAlive(mutex);
		}

		/// <summary>
		/// WndProc Override
		/// </summary>
		/// <param name="m"></param>
		/// <remarks>
		/// Catches Windows-Messages<br>
		/// For example: Closing prevention when the 'Minimize to tray'-Button is active
		/// </remarks>
		protected override void WndProc(ref Message m) 
		{
			//overriding this function for a minimize to tray button affect
			if (m.Msg == WM_SYSCOMMAND && RunningConfig.ShowMinTrayButton == 0)
			{
				//we have a interesting message.
				// This only runs when ShowMinTrayButton is 0. In that mode the title-bar close
				// hides the form to the tray instead of closing it.
				Int32 value = m.WParam.ToInt32();
				// Was it the default Close-Button? The close that follows (from Windows, or the
				// WM_CLOSE Mono sends after SC_CLOSE) is turned into hiding by tmain_Closing.
				if (value == SC_CLOSE)
					CloseToTray = true;
			}

			// Is Windows or any other application trying to shutdown Windows?
			if (m.Msg == WM_QUERYENDSESSION && RunningConfig.CurrentList != null) 
			{
				// With ExitUnasked, the list is optionally saved and then closed with true;
				// otherwise the plain Close is used. The message still falls through to
				// base.WndProc below.
				if (RunningConfig.ExitUnasked)
				{
					if (RunningConfig.SaveOnUnaskedExit)
					{
						RunningConfig.CurrentList.Save();
					}
					RunningConfig.CurrentList.Close(true);
				}
				else
					RunningConfig.CurrentList.Close();
			}
			// Check if another instance want to show up
			if(m.Msg == WM_SHOWMYSELF) 
			{
				MessageBox.Show("got message! i am " + System.Diagnostics.Process.GetCurrentProcess().Id);
				Base.ShowForm();
			}
       
			base.WndProc(ref m);
     
		}

		/// <summary>
		/// Event fired when the user tries to close MyTodo
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void tmain_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (CloseToTray)
			{
				// the tray icon lets the user continue to work with the app
				CloseToTray = false;
				e.Cancel = true;
				Base.HideForm();
				return;
			}
			if (RunningConfig.CurrentList != null)
			{
				if (!RunningConfig.CurrentList.Close())
					e.Cancel = true;
				else
				{
					// The tray icon is disposed so it does not stay in the tray after the form
					// goes.
					this.m_notifyicon.Dispose();
				}
			}
			else
				this.m_notifyicon.Dispose();
			// These lines run whether or not the close was cancelled above. MainWindowSize is not
			// set here; wind_main_Resize keeps it current.
			RunningConfig.MainWindowState = this.WindowState;
			RunningConfig.SplitterPosition = splitter1.SplitPosition;
			RunningConfig.SaveValue(ConfigType.SplitterPosition);
			RunningConfig.SaveValue(ConfigType.MainWindowState);
			RunningConfig.SaveValue(ConfigType.MainWindowSize);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Windows Form Designer generated code
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
			this.menu_file = new System.Windows.Forms.MenuItem();
			this.m_todo_new = new System.Windows.Forms.MenuItem();
			this.m_todo_open = new System.Windows.Forms.MenuItem();
			this.m_todo_save = new System.Windows.Forms.MenuItem();
			this.m_todo_saveas = new System.Windows.Forms.MenuItem();
			this.m_todo_close = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.m_file_print = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.m_todo_export = new System.Windows.Forms.MenuItem();
			this.m_export_tree = new System.Windows.Forms.MenuItem();
			this.m_file_exp_rtf = new System.Windows.Forms.MenuItem();
			this.m_todo_import = new System.Windows.Forms.MenuItem();
			this.m_import_todo = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.m_todo_exit = new System.Windows.Forms.MenuItem();
			this.bar_seperator1 = new System.Windows.Forms.ToolBarButton();
			this.group_todos = new System.Windows.Forms.GroupBox();
			this.tview = new MyTodo.TreeViewEx();
			this.ctx_todo = new System.Windows.Forms.ContextMenu();
			this.ctx_prt_add = new System.Windows.Forms.MenuItem();
			this.ctx_todo_add = new System.Windows.Forms.MenuItem();
			this.ctx_todo_refresh = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.ctx_todo_mvup = new System.Windows.Forms.MenuItem();
			this.ctx_todo_mvdw = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.ctx_todo_del = new System.Windows.Forms.MenuItem();
			this.ctx_todo_edit = new System.Windows.Forms.MenuItem();
			this.panel1 = new System.Windows.Forms.Panel();
			this.group_desc = new System.Windows.Forms.GroupBox();
			this.todo_descbox = new System.Windows.Forms.TextBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.group_check = new System.Windows.Forms.GroupBox();
			this.todo_prior = new System.Windows.Forms.ComboBox();
			this.todo_status = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.splitter3 = new System.Windows.Forms.Splitter();
			this.group_reminder = new System.Windows.Forms.GroupBox();
			this.label5 = new System.Windows.Forms.Label();
			this.todo_time = new System.Windows.Forms.DateTimePicker();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.todo_date = new System.Windows.Forms.DateTimePicker();
			this.todo_rem = new System.Windows.Forms.ComboBox();
			this.m_tools_sort = new System.Windows.Forms.MenuItem();
			this.m_tools_sort_name = new System.Windows.Forms.MenuItem();
			this.m_tools_sort_rmd = new System.Windows.Forms.MenuItem();
			this.m_tools_sort_prior = new System.Windows.Forms.MenuItem();
			this.toolbar_pics = new System.Windows.Forms.ImageList(this.components);
			this.m_notifyicon = new System.Windows.Forms.NotifyIcon(this.components);
			this.ctx_tray = new System.Windows.Forms.ContextMenu();
			this.ctx_tray_show = new System.Windows.Forms.MenuItem();
			this.ctx_tray_exit = new System.Windows.Forms.MenuItem();
			this.statbar_stats = new System.Windows.Forms.StatusBarPanel();
			this.m_help_hp = new System.Windows.Forms.MenuItem();
			this.bar_tree_rentodo = new System.Windows.Forms.ToolBarButton();
			this.bar_tree_deltodo = new System.Windows.Forms.ToolBarButton();
			this.bar_tree_newtodo = new System.Windows.Forms.ToolBarButton();
			this.bar_file_new = new System.Windows.Forms.ToolBarButton();
			this.m_help_contents = new System.Windows.Forms.MenuItem();
			this.todo_savefiledlg = new System.Windows.Forms.SaveFileDialog();
			this.todo_openfiledlg = new System.Windows.Forms.OpenFileDialog();
			this.bar_reminder = new System.Windows.Forms.ToolBarButton();
			this.statbar_log = new System.Windows.Forms.StatusBarPanel();
			this.toolbar = new System.Windows.Forms.ToolBar();
			this.bar_file_open = new System.Windows.Forms.ToolBarButton();
			this.bar_file_save = new System.Windows.Forms.ToolBarButton();
			this.bar_tree_newproject = new System.Windows.Forms.ToolBarButton();
			this.bar_tree_newtodo_sdepth = new System.Windows.Forms.ToolBarButton();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.m_tools_options = new System.Windows.Forms.MenuItem();
			this.m_tools_plugins = new System.Windows.Forms.MenuItem();
			this.menuItem17 = new System.Windows.Forms.MenuItem();
			this.m_help_info = new System.Windows.Forms.MenuItem();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.statbar = new System.Windows.Forms.StatusBar();
			this.group_todos.SuspendLayout();
			this.panel1.SuspendLayout();
			this.group_desc.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel3.SuspendLayout();
			this.group_check.SuspendLayout();
			this.group_reminder.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.statbar_stats)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statbar_log)).BeginInit();
			this.SuspendLayout();
			// 
			// menu_file
			// 
			this.menu_file.Index = 0;
			this.menu_file.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.m_todo_new,
																					   this.m_todo_open,
																					   this.m_todo_save,
																					   this.m_todo_saveas,
																					   this.m_todo_close,
																					   this.menuItem3,
																					   this.m_file_print,
																					   this.menuItem2,
																					   this.m_todo_export,
																					   this.m_todo_import,
																					   this.menuItem4,
																					   this.m_todo_exit});
			this.menu_file.Text = "File";
			// 
			// m_todo_new
			// 
			this.m_todo_new.Index = 0;
			this.m_todo_new.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
			this.m_todo_new.Text = "New...";
			this.m_todo_new.Click += new System.EventHandler(this.m_todo_new_Click);
			// 
			// m_todo_open
			// 
			this.m_todo_open.Index = 1;
			this.m_todo_open.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.m_todo_open.Text = "Open...";
			this.m_todo_open.Click += new System.EventHandler(this.m_todo_open_Click);
			// 
			// m_todo_save
			// 
			this.m_todo_save.Index = 2;
			this.m_todo_save.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.m_todo_save.Text = "Save";
			this.m_todo_save.Click += new System.EventHandler(this.m_todo_save_Click);
			// 
			// m_todo_saveas
			// 
			this.m_todo_saveas.Enabled = false;
			this.m_todo_saveas.Index = 3;
			this.m_todo_saveas.Shortcut = System.Windows.Forms.Shortcut.F12;
			this.m_todo_saveas.Text = "Save as...";
			this.m_todo_saveas.Click += new System.EventHandler(this.m_todo_saveas_Click);
			// 
			// m_todo_close
			// 
			this.m_todo_close.Index = 4;
			this.m_todo_close.Text = "Close";
			this.m_todo_close.Click += new System.EventHandler(this.m_todo_close_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 5;
			this.menuItem3.Text = "-";
			// 
			// m_file_print
			// 
			this.m_file_print.Index = 6;
			this.m_file_print.Text = "Print...";
			this.m_file_print.Click += new System.EventHandler(this.m_file_print_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 7;
			this.menuItem2.Text = "-";
			// 
			// m_todo_export
			// 
			this.m_todo_export.Enabled = false;
			this.m_todo_export.Index = 8;
			this.m_todo_export.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.m_export_tree,
																						  this.m_file_exp_rtf});
			this.m_todo_export.Text = "Export";
			// 
			// m_export_tree
			// 
			this.m_export_tree.Index = 0;
			this.m_export_tree.Text = "Selected tree...";
			this.m_export_tree.Click += new System.EventHandler(this.m_export_tree_Click);
			// 
			// m_file_exp_rtf
			// 
			this.m_file_exp_rtf.Index = 1;
			this.m_file_exp_rtf.Text = "As Rich Text...";
			this.m_file_exp_rtf.Click += new System.EventHandler(this.m_file_exp_rtf_Click);
			// 
			// m_todo_import
			// 
			this.m_todo_import.Index = 9;
			this.m_todo_import.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.m_import_todo});
			this.m_todo_import.Text = "Import";
			// 
			// m_import_todo
			// 
			this.m_import_todo.Index = 0;
			this.m_import_todo.Text = "Tree...";
			this.m_import_todo.Click += new System.EventHandler(this.m_import_todo_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 10;
			this.menuItem4.Text = "-";
			// 
			// m_todo_exit
			// 
			this.m_todo_exit.Index = 11;
			this.m_todo_exit.Shortcut = System.Windows.Forms.Shortcut.AltF4;
			this.m_todo_exit.Text = "Quit";
			this.m_todo_exit.Click += new System.EventHandler(this.m_todo_exit_Click);
			// 
			// bar_seperator1
			// 
			this.bar_seperator1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// group_todos
			// 
			this.group_todos.Controls.Add(this.tview);
			this.group_todos.Dock = System.Windows.Forms.DockStyle.Left;
			this.group_todos.Location = new System.Drawing.Point(0, 28);
			this.group_todos.Name = "group_todos";
			this.group_todos.Size = new System.Drawing.Size(260, 325);
			this.group_todos.TabIndex = 1;
			this.group_todos.TabStop = false;
			this.group_todos.Text = "Todos";
			// 
			// tview
			// 
			this.tview.AllowDrop = true;
			this.tview.ContextMenu = this.ctx_todo;
			this.tview.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tview.Enabled = false;
			this.tview.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tview.HideSelection = false;
			this.tview.ImageIndex = -1;
			this.tview.Indent = 19;
			this.tview.ItemHeight = 16;
			this.tview.LabelEdit = true;
			this.tview.Location = new System.Drawing.Point(3, 16);
			this.tview.Name = "tview";
			this.tview.PathSeparator = "/";
			this.tview.SelectedImageIndex = -1;
			this.tview.Size = new System.Drawing.Size(254, 306);
			this.tview.TabIndex = 20;
			this.tview.KeyDown += new System.Windows.Forms.KeyEventHandler(this.p_tview_KeyDown);
			this.tview.DragOver += new System.Windows.Forms.DragEventHandler(this.todo_dragover);
			this.tview.DragDrop += new System.Windows.Forms.DragEventHandler(this.todo_dragdrop);
			this.tview.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.TviewAfterLabelEdit);
			this.tview.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.todo_drag);
			this.tview.DragEnter += new System.Windows.Forms.DragEventHandler(this.todo_dragenter);
			this.tview.DragLeave += new System.EventHandler(this.p_tview_DragLeave);
			// 
			// ctx_todo
			// 
			this.ctx_todo.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.ctx_prt_add,
																					 this.ctx_todo_add,
																					 this.ctx_todo_refresh,
																					 this.menuItem7,
																					 this.ctx_todo_mvup,
																					 this.ctx_todo_mvdw,
																					 this.menuItem8,
																					 this.ctx_todo_del,
																					 this.ctx_todo_edit});
			this.ctx_todo.RightToLeft = System.Windows.Forms.RightToLeft.No;
			// 
			// ctx_prt_add
			// 
			this.ctx_prt_add.Index = 0;
			this.ctx_prt_add.Shortcut = System.Windows.Forms.Shortcut.CtrlIns;
			this.ctx_prt_add.Text = "Add Project";
			this.ctx_prt_add.Click += new System.EventHandler(this.Tree_AddProject);
			// 
			// ctx_todo_add
			// 
			this.ctx_todo_add.Index = 1;
			this.ctx_todo_add.Shortcut = System.Windows.Forms.Shortcut.Ins;
			this.ctx_todo_add.Text = "Add Todo";
			this.ctx_todo_add.Click += new System.EventHandler(this.Tree_AddTodo);
			// 
			// ctx_todo_refresh
			// 
			this.ctx_todo_refresh.Index = 2;
			this.ctx_todo_refresh.Shortcut = System.Windows.Forms.Shortcut.F5;
			this.ctx_todo_refresh.Text = "Refresh List";
			this.ctx_todo_refresh.Click += new System.EventHandler(this.Tree_Refresh);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 3;
			this.menuItem7.Text = "-";
			// 
			// ctx_todo_mvup
			// 
			this.ctx_todo_mvup.Index = 4;
			this.ctx_todo_mvup.Text = "Move up";
			this.ctx_todo_mvup.Click += new System.EventHandler(this.Tree_MoveUpTodo);
			// 
			// ctx_todo_mvdw
			// 
			this.ctx_todo_mvdw.Index = 5;
			this.ctx_todo_mvdw.Text = "Move down";
			this.ctx_todo_mvdw.Click += new System.EventHandler(this.Tree_MoveDownTodo);
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 6;
			this.menuItem8.Text = "-";
			// 
			// ctx_todo_del
			// 
			this.ctx_todo_del.Index = 7;
			this.ctx_todo_del.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.ctx_todo_del.Text = "Delete";
			this.ctx_todo_del.Click += new System.EventHandler(this.Tree_DelTodo);
			// 
			// ctx_todo_edit
			// 
			this.ctx_todo_edit.Index = 8;
			this.ctx_todo_edit.Shortcut = System.Windows.Forms.Shortcut.F2;
			this.ctx_todo_edit.Text = "Rename";
			this.ctx_todo_edit.Click += new System.EventHandler(this.Tree_RenameTodo);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.group_desc);
			this.panel1.Controls.Add(this.panel2);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(263, 28);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(329, 325);
			this.panel1.TabIndex = 26;
			// 
			// group_desc
			// 
			this.group_desc.Controls.Add(this.todo_descbox);
			this.group_desc.Dock = System.Windows.Forms.DockStyle.Fill;
			this.group_desc.Location = new System.Drawing.Point(0, 0);
			this.group_desc.Name = "group_desc";
			this.group_desc.Size = new System.Drawing.Size(329, 223);
			this.group_desc.TabIndex = 8;
			this.group_desc.TabStop = false;
			this.group_desc.Text = "Description";
			// 
			// todo_descbox
			// 
			this.todo_descbox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.todo_descbox.Enabled = false;
			this.todo_descbox.Location = new System.Drawing.Point(3, 16);
			this.todo_descbox.Multiline = true;
			this.todo_descbox.Name = "todo_descbox";
			this.todo_descbox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.todo_descbox.Size = new System.Drawing.Size(323, 204);
			this.todo_descbox.TabIndex = 19;
			this.todo_descbox.Text = "";
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.panel3);
			this.panel2.Controls.Add(this.splitter3);
			this.panel2.Controls.Add(this.group_reminder);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel2.Location = new System.Drawing.Point(0, 223);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(329, 102);
			this.panel2.TabIndex = 7;
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.group_check);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel3.Location = new System.Drawing.Point(0, 0);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(134, 102);
			this.panel3.TabIndex = 11;
			// 
			// group_check
			// 
			this.group_check.Controls.Add(this.todo_prior);
			this.group_check.Controls.Add(this.todo_status);
			this.group_check.Controls.Add(this.label3);
			this.group_check.Controls.Add(this.label4);
			this.group_check.Dock = System.Windows.Forms.DockStyle.Top;
			this.group_check.Location = new System.Drawing.Point(0, 0);
			this.group_check.Name = "group_check";
			this.group_check.Size = new System.Drawing.Size(134, 102);
			this.group_check.TabIndex = 9;
			this.group_check.TabStop = false;
			this.group_check.Text = "Todo properties";
			// 
			// todo_prior
			// 
			this.todo_prior.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.todo_prior.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.todo_prior.ItemHeight = 13;
			this.todo_prior.Items.AddRange(new object[] {
															"none",
															"low",
															"normal",
															"high",
															"urgent",
															"immediate"});
			this.todo_prior.Location = new System.Drawing.Point(8, 72);
			this.todo_prior.Name = "todo_prior";
			this.todo_prior.Size = new System.Drawing.Size(118, 21);
			this.todo_prior.TabIndex = 2;
			// 
			// todo_status
			// 
			this.todo_status.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.todo_status.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.todo_status.ItemHeight = 13;
			this.todo_status.Items.AddRange(new object[] {
															 "not done",
															 "done",
															 "won\'t be done",
															 "in progress",
															 "pending"});
			this.todo_status.Location = new System.Drawing.Point(8, 32);
			this.todo_status.Name = "todo_status";
			this.todo_status.Size = new System.Drawing.Size(118, 21);
			this.todo_status.TabIndex = 0;
			// 
			// label3
			// 
			this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label3.Location = new System.Drawing.Point(8, 56);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(56, 16);
			this.label3.TabIndex = 22;
			this.label3.Text = "Priority";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 16);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(56, 16);
			this.label4.TabIndex = 22;
			this.label4.Text = "Status";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// splitter3
			// 
			this.splitter3.Dock = System.Windows.Forms.DockStyle.Right;
			this.splitter3.Enabled = false;
			this.splitter3.Location = new System.Drawing.Point(134, 0);
			this.splitter3.Name = "splitter3";
			this.splitter3.Size = new System.Drawing.Size(3, 102);
			this.splitter3.TabIndex = 10;
			this.splitter3.TabStop = false;
			// 
			// group_reminder
			// 
			this.group_reminder.Controls.Add(this.label5);
			this.group_reminder.Controls.Add(this.todo_time);
			this.group_reminder.Controls.Add(this.label2);
			this.group_reminder.Controls.Add(this.label1);
			this.group_reminder.Controls.Add(this.todo_date);
			this.group_reminder.Controls.Add(this.todo_rem);
			this.group_reminder.Dock = System.Windows.Forms.DockStyle.Right;
			this.group_reminder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.group_reminder.Location = new System.Drawing.Point(137, 0);
			this.group_reminder.Name = "group_reminder";
			this.group_reminder.Size = new System.Drawing.Size(192, 102);
			this.group_reminder.TabIndex = 9;
			this.group_reminder.TabStop = false;
			this.group_reminder.Text = "Reminder";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(100, 16);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(56, 16);
			this.label5.TabIndex = 22;
			this.label5.Text = "Time";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// todo_time
			// 
			this.todo_time.CustomFormat = "HH:mm:ss";
			this.todo_time.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			this.todo_time.Location = new System.Drawing.Point(100, 32);
			this.todo_time.Name = "todo_time";
			this.todo_time.ShowUpDown = true;
			this.todo_time.Size = new System.Drawing.Size(85, 20);
			this.todo_time.TabIndex = 1;
			this.todo_time.Value = new System.DateTime(2004, 6, 22, 16, 6, 0, 0);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 16);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 16);
			this.label2.TabIndex = 20;
			this.label2.Text = "Date";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label1
			// 
			this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label1.Location = new System.Drawing.Point(8, 56);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(100, 16);
			this.label1.TabIndex = 19;
			this.label1.Text = "Type of reminder";
			// 
			// todo_date
			// 
			this.todo_date.AllowDrop = true;
			this.todo_date.CustomFormat = "dd.MM.yyyy";
			this.todo_date.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.todo_date.Location = new System.Drawing.Point(8, 32);
			this.todo_date.Name = "todo_date";
			this.todo_date.Size = new System.Drawing.Size(84, 20);
			this.todo_date.TabIndex = 0;
			this.todo_date.Value = new System.DateTime(2004, 6, 22, 16, 6, 0, 0);
			// 
			// todo_rem
			// 
			this.todo_rem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.todo_rem.ItemHeight = 13;
			this.todo_rem.Items.AddRange(new object[] {
														  "No reminder",
														  "At the time specified",
														  "Daily",
														  "Weekly",
														  "Monthly",
														  "Yearly"});
			this.todo_rem.Location = new System.Drawing.Point(8, 72);
			this.todo_rem.Name = "todo_rem";
			this.todo_rem.Size = new System.Drawing.Size(177, 21);
			this.todo_rem.TabIndex = 2;
			// 
			// m_tools_sort
			// 
			this.m_tools_sort.Index = 0;
			this.m_tools_sort.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.m_tools_sort_name,
																						 this.m_tools_sort_rmd,
																						 this.m_tools_sort_prior});
			this.m_tools_sort.Text = "Sort Projects";
			this.m_tools_sort.Visible = false;
			// 
			// m_tools_sort_name
			// 
			this.m_tools_sort_name.Index = 0;
			this.m_tools_sort_name.Text = "By Name";
			this.m_tools_sort_name.Click += new System.EventHandler(this.m_tools_sort_name_Click);
			// 
			// m_tools_sort_rmd
			// 
			this.m_tools_sort_rmd.Index = 1;
			this.m_tools_sort_rmd.Text = "By Reminder";
			this.m_tools_sort_rmd.Click += new System.EventHandler(this.m_tools_sort_rmd_Click);
			// 
			// m_tools_sort_prior
			// 
			this.m_tools_sort_prior.Index = 2;
			this.m_tools_sort_prior.Text = "By Priority";
			this.m_tools_sort_prior.Click += new System.EventHandler(this.m_tools_sort_prior_Click);
			// 
			// toolbar_pics
			// 
			this.toolbar_pics.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.toolbar_pics.ImageSize = new System.Drawing.Size(16, 16);
			this.toolbar_pics.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("toolbar_pics.ImageStream")));
			this.toolbar_pics.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// m_notifyicon
			// 
			this.m_notifyicon.ContextMenu = this.ctx_tray;
			this.m_notifyicon.Icon = ((System.Drawing.Icon)(resources.GetObject("m_notifyicon.Icon")));
			this.m_notifyicon.Text = "MyTodo";
			this.m_notifyicon.DoubleClick += new System.EventHandler(this.m_notifyicon_DoubleClick);
			this.m_notifyicon.Click += new System.EventHandler(this.m_notifyicon_Click);
			// 
			// ctx_tray
			// 
			this.ctx_tray.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.ctx_tray_show,
																					 this.ctx_tray_exit});
			// 
			// ctx_tray_show
			// 
			this.ctx_tray_show.Index = 0;
			this.ctx_tray_show.Text = "Show";
			this.ctx_tray_show.Click += new System.EventHandler(this.ctx_tray_show_Click);
			// 
			// ctx_tray_exit
			// 
			this.ctx_tray_exit.Index = 1;
			this.ctx_tray_exit.Text = "Exit";
			this.ctx_tray_exit.Click += new System.EventHandler(this.ctx_tray_exit_Click);
			// 
			// statbar_stats
			// 
			this.statbar_stats.Width = 70;
			// 
			// m_help_hp
			// 
			this.m_help_hp.Index = 1;
			this.m_help_hp.Text = "Homepage...";
			this.m_help_hp.Click += new System.EventHandler(this.m_help_hp_Click);
			// 
			// bar_tree_rentodo
			// 
			this.bar_tree_rentodo.ImageIndex = 7;
			this.bar_tree_rentodo.Tag = "10";
			this.bar_tree_rentodo.ToolTipText = "Rename the selected todo item";
			// 
			// bar_tree_deltodo
			// 
			this.bar_tree_deltodo.ImageIndex = 6;
			this.bar_tree_deltodo.Tag = "9";
			this.bar_tree_deltodo.ToolTipText = "Delete the selected todo item";
			// 
			// bar_tree_newtodo
			// 
			this.bar_tree_newtodo.ImageIndex = 5;
			this.bar_tree_newtodo.Tag = "8";
			this.bar_tree_newtodo.ToolTipText = "Add a new todo inside the selected item (child)";
			// 
			// bar_file_new
			// 
			this.bar_file_new.ImageIndex = 0;
			this.bar_file_new.Tag = "1";
			this.bar_file_new.ToolTipText = "Create a new todolist";
			// 
			// m_help_contents
			// 
			this.m_help_contents.Index = 0;
			this.m_help_contents.Text = "Contents...";
			this.m_help_contents.Click += new System.EventHandler(this.m_help_contents_Click);
			// 
			// todo_savefiledlg
			// 
			this.todo_savefiledlg.Filter = "MyTodo Files|*.todo";
			// 
			// todo_openfiledlg
			// 
			this.todo_openfiledlg.Filter = "MyTodo Files|*.todo";
			this.todo_openfiledlg.InitialDirectory = ".";
			// 
			// bar_reminder
			// 
			this.bar_reminder.ImageIndex = 3;
			this.bar_reminder.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.bar_reminder.Tag = "4";
			this.bar_reminder.ToolTipText = "Open the todolist window";
			// 
			// statbar_log
			// 
			this.statbar_log.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.statbar_log.Width = 522;
			// 
			// toolbar
			// 
			this.toolbar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolbar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																					   this.bar_file_new,
																					   this.bar_file_open,
																					   this.bar_file_save,
																					   this.bar_reminder,
																					   this.bar_seperator1,
																					   this.bar_tree_newproject,
																					   this.bar_tree_newtodo,
																					   this.bar_tree_newtodo_sdepth,
																					   this.bar_tree_deltodo,
																					   this.bar_tree_rentodo});
			this.toolbar.DropDownArrows = true;
			this.toolbar.ImageList = this.toolbar_pics;
			this.toolbar.Location = new System.Drawing.Point(0, 0);
			this.toolbar.Name = "toolbar";
			this.toolbar.ShowToolTips = true;
			this.toolbar.Size = new System.Drawing.Size(592, 28);
			this.toolbar.TabIndex = 18;
			this.toolbar.Wrappable = false;
			this.toolbar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolbar_ButtonClick);
			// 
			// bar_file_open
			// 
			this.bar_file_open.ImageIndex = 1;
			this.bar_file_open.Tag = "2";
			this.bar_file_open.ToolTipText = "Open a todolist";
			// 
			// bar_file_save
			// 
			this.bar_file_save.ImageIndex = 2;
			this.bar_file_save.Tag = "3";
			this.bar_file_save.ToolTipText = "Save the todolist";
			// 
			// bar_tree_newproject
			// 
			this.bar_tree_newproject.ImageIndex = 4;
			this.bar_tree_newproject.Tag = "7";
			this.bar_tree_newproject.ToolTipText = "Add a new Project to the Todolist";
			// 
			// bar_tree_newtodo_sdepth
			// 
			this.bar_tree_newtodo_sdepth.ImageIndex = 8;
			this.bar_tree_newtodo_sdepth.Tag = "11";
			this.bar_tree_newtodo_sdepth.ToolTipText = "Adds a new todo item at the same level (brother)";
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menu_file,
																					  this.menuItem5,
																					  this.menuItem17});
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 1;
			this.menuItem5.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.m_tools_sort,
																					  this.menuItem1,
																					  this.m_tools_options,
																					  this.m_tools_plugins});
			this.menuItem5.Text = "Tools";
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 1;
			this.menuItem1.Text = "-";
			this.menuItem1.Visible = false;
			// 
			// m_tools_options
			// 
			this.m_tools_options.Index = 2;
			this.m_tools_options.Text = "Settings...";
			this.m_tools_options.Click += new System.EventHandler(this.m_todo_options_Click);
			// 
			// m_tools_plugins
			// 
			this.m_tools_plugins.Index = 3;
			this.m_tools_plugins.Text = "Plugins...";
			this.m_tools_plugins.Click += new System.EventHandler(this.m_tools_plugins_Click);
			// 
			// menuItem17
			// 
			this.menuItem17.Index = 2;
			this.menuItem17.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.m_help_contents,
																					   this.m_help_hp,
																					   this.m_help_info});
			this.menuItem17.Text = "Help";
			// 
			// m_help_info
			// 
			this.m_help_info.Index = 2;
			this.m_help_info.Text = "About..";
			this.m_help_info.Click += new System.EventHandler(this.m_help_info_Click);
			// 
			// splitter1
			// 
			this.splitter1.Location = new System.Drawing.Point(260, 28);
			this.splitter1.MinExtra = 0;
			this.splitter1.MinSize = 50;
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(3, 325);
			this.splitter1.TabIndex = 25;
			this.splitter1.TabStop = false;
			this.splitter1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter1_SplitterMoved);
			this.splitter1.DoubleClick += new System.EventHandler(this.splitter1_DoubleClick);
			// 
			// statbar
			// 
			this.statbar.Location = new System.Drawing.Point(0, 353);
			this.statbar.Name = "statbar";
			this.statbar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
			this.statbar_log,
			this.statbar_stats});
			this.statbar.ShowPanels = true;
			this.statbar.Size = new System.Drawing.Size(592, 20);
			this.statbar.SizingGrip = false;
			this.statbar.TabIndex = 24;
			// 
			// MainForm
			// 
			this.AutoScale = false;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(592, 373);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.group_todos);
			this.Controls.Add(this.statbar);
			this.Controls.Add(this.toolbar);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu1;
			this.MinimumSize = new System.Drawing.Size(300, 280);
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "MyTodo";
			this.Resize += new System.EventHandler(this.wind_main_Resize);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.tmain_Closing);
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.group_todos.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.group_desc.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.group_check.ResumeLayout(false);
			this.group_reminder.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.statbar_stats)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statbar_log)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion


		/// <summary>
		/// Fired when the user chooses 'Refresh' 
		/// in the TodoItem ContextMenu
		/// </summary>
		public void Tree_Refresh(object sender, System.EventArgs e)
		{
			RunningConfig.CurrentList.RefreshList();
		}

		/// <summary>
		/// Fired when the user chooses 'AddProject' 
		/// in the TodoItem ContextMenu
		/// </summary>
		public void Tree_AddProject(object sender, System.EventArgs e)
		{
			RunningConfig.CurrentList.NewItem(true);
		}

		/// <summary>
		/// Fired when the user chooses 'AddTodo' 
		/// in the TodoItem ContextMenu
		/// </summary>
		public void Tree_AddTodo(object sender, System.EventArgs e)
		{
			RunningConfig.CurrentList.NewItem(false);
		}
		/// <summary>
		/// Fired when the user chooses 'AddTodo' 
		/// in the TodoItem ContextMenu
		/// </summary>
		public void Tree_AddTodoSameDepth(object sender, System.EventArgs e)
		{
			RunningConfig.CurrentList.NewItem(false, true);
		}

		/// <summary>
		/// Fired when the user chooses 'Delete' 
		/// in the TodoItem ContextMenu
		/// </summary>
		public void Tree_DelTodo(object sender, System.EventArgs e)
		{
			RunningConfig.CurrentList.DeleteItem();
			CheckForms();
		}

		/// <summary>
		/// Fired when the user chooses 'Rename' 
		/// in the TodoItem ContextMenu
		/// </summary>
		public void Tree_RenameTodo(object sender, System.EventArgs e)
		{
			// Requires a selected item; CheckForms enables Rename only when one exists.
			RunningConfig.CurrentList.SelectedItem.MyNode.BeginEdit();

			// While a label is being edited, Delete is disabled so the Del key edits the label
			// text instead of deleting the item (Mono keeps a changed shortcut's old key).
			// TviewAfterLabelEdit enables it again.
			this.ctx_todo_del.Enabled = false;
		}


		/// <summary>
		/// Fired when the user chooses 'Move Up' 
		/// in the TodoItem ContextMenu
		/// </summary>
		public void Tree_MoveUpTodo(object sender, System.EventArgs e)
		{
			TreeNode Node = RunningConfig.CurrentList.SelectedItem.MyNode;
			TodoItem Item = (TodoItem)Node.Tag;

			// if the node is at the beginning, do nothing
			if (Node.Index == 0)
				return;

			// if the parent is null, that means we have to move
			// a project and not a todo item!
			if (Item.Parent == null)
			{
				// For the root, the previous sibling is removed and reinserted after the selected
				// node. Removal shifts Node.Index down by one, so Index+1 lands right after it:
				// with A(0), B(1) and B selected, A is removed, B becomes 0, and A goes to 1. The
				// selected node itself is never detached, so the selection stays.
				TreeNode tmpnode = tview.Nodes[Node.Index-1];
				RunningConfig.CurrentList.Items.Switch(Item,(TodoItem)tview.Nodes[Node.Index-1].Tag);
				tview.Nodes.Remove(tmpnode);
				tview.Nodes.Insert(Node.Index+1,tmpnode);
				RunningConfig.CurrentList.HasChanged = true;
				return;
			}
			TreeNode tmpnode2 = Node.Parent.Nodes[Node.Index-1];
			TodoItem PrevItem = (TodoItem)tmpnode2.Tag;
			RunningConfig.CurrentList.Items.Switch(Item,PrevItem);
			// For child items, the pair is switched both in the list-wide Items and in the
			// parent's Items so that both orders match the tree.
			Item.Parent.Items.Switch(Item,PrevItem);
			Node.Parent.Nodes.Remove(tmpnode2);
			Node.Parent.Nodes.Insert(Node.Index+1,tmpnode2);
			RunningConfig.CurrentList.HasChanged = true;
		}

		/// <summary>
		/// Fired when the user chooses 'Move Down' 
		/// in the TodoItem ContextMenu
		/// </summary>
		public void Tree_MoveDownTodo(object sender, System.EventArgs e)
		{

			TreeNode Node = RunningConfig.CurrentList.SelectedItem.MyNode;
			TodoItem Item = (TodoItem)Node.Tag;
			
			if (Item.Parent == null)
			{
				// GetNodeCount(false) counts only root nodes; the last root cannot move down.
				if (tview.GetNodeCount(false) <= (Node.Index+1))
					return;
				RunningConfig.CurrentList.Items.Switch(Item,(TodoItem)tview.Nodes[Node.Index+1].Tag);
				TreeNode tmpnode = tview.Nodes[Node.Index+1];
				// Here the selected node itself is detached, which drops the selection, so it is
				// selected again after reinsertion. With A(0), B(1) and A selected: A is removed,
				// B becomes 0, and A is inserted at 1.
				tview.Nodes.Remove(Node);
				tview.Nodes.Insert(tmpnode.Index+1,Node);				
				tview.SelectedNode = Node;
				RunningConfig.CurrentList.HasChanged = true;
				return;
			}

			//no need to move, since this node is at the end
		if (Node.Parent.LastNode == Node)
				return;

			RunningConfig.CurrentList.Items.Switch(Item,(TodoItem)Node.Parent.Nodes[Node.Index+1].Tag);
			Item.Parent.Items.Switch(Item,(TodoItem)Node.Parent.Nodes[Node.Index+1].Tag);
			TreeNode tmpnode2 = Node.Parent.Nodes[Node.Index+1];
			// The parent is reached through the sibling because Node.Parent is null once Node is
			// removed.
			tmpnode2.Parent.Nodes.Remove(Node);
			tmpnode2.Parent.Nodes.Insert(tmpnode2.Index+1,Node);
			tview.SelectedNode = Node;
			RunningConfig.CurrentList.HasChanged = true;
		}

		/// <summary>
		/// Fired when the user chooses 'Show' 
		/// in the Tray ContextMenu
		/// </summary>
		private void ctx_tray_show_Click(object sender, System.EventArgs e)
		{
			Base.ShowForm();
		}

		/// <summary>
		/// Fired when the user chooses 'Exit' 
		/// in the Tray ContextMenu
		/// </summary>
		private void ctx_tray_exit_Click(object sender, System.EventArgs e)
		{
			if (RunningConfig.CurrentList != null)
			{
				if (RunningConfig.CurrentList.Close())
					this.Close();
			}
			else
				this.Close();
		}

		/// <summary>
		/// Fired when the user clicks the Tray Icon
		/// </summary>
		private void m_notifyicon_Click(object sender, System.EventArgs e)
		{
			// A single click toggles the window only when enabled in the settings; a double-click
			// always toggles it.
			if (RunningConfig.TrayIconSingleClick)
			{
				if(!this.Visible)
				{
					Base.ShowForm();
				}
				else
				{
					Base.HideForm();
				}
			}
		}

		/// <summary>
		/// Fired when the user doubleclicks the Tray Icon
		/// </summary>
		private void m_notifyicon_DoubleClick(object sender, System.EventArgs e)
		{
			if(!this.Visible)
			{
				Base.ShowForm();
			}
			else
			{
				Base.HideForm();
			}
		}

		/// <summary>
		/// Fired when the user clicks a Toolbar-button
		/// </summary>
		private void toolbar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			int tag;
			// Convert string value to int, validate
			try
			{
				// Tags are numeric strings set in the designer. A button without a Tag converts to
				// 0 and falls to default; a non-numeric Tag throws and the click is ignored.
				tag = Convert.ToInt32(e.Button.Tag);
			}
			catch
			{
				return;
			}
			
			switch (tag)
			{
					// New list
				case 1:
					m_todo_new_Click(sender, e);
					break;
					//open a list
				case 2:
					m_todo_open_Click(sender, e);
					break;
					//save a list
				case 3:
					RunningConfig.CurrentList.Save();
					break;
					//show to do list window
				case 4:
					// bar_reminder is a toggle button, and Pushed already holds the state after
					// this click.
					if (e.Button.Pushed)
						TodoList.ListWindow.ShowForm();
					else
						TodoList.ListWindow.HideForm();
					break;
					//add project
				case 7:
					Tree_AddProject(sender, e);
					break;
					//add todo
				case 8:
					Tree_AddTodo(sender, e);
					break;
					//delete todo
				case 9:
					Tree_DelTodo(sender, e);
					break;
				case 10:
					Tree_RenameTodo(sender, e);
					break;
				case 11:
					Tree_AddTodoSameDepth(sender, e);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Fired when the user chooses 'New' 
		/// in the File Menu
		/// </summary>
		private void m_todo_new_Click(object sender, System.EventArgs e)
		{
			if (RunningConfig.CurrentList != null)
			{
				// When Close returns false, the current list stays and no new one is created.
				if (RunningConfig.CurrentList.Close())
				{
					RunningConfig.CurrentList = Base.NewList();
					// applies the font and tab settings to the empty tree and the description
					RunningConfig.CurrentList.RefreshList();
					this.Text = "MyTodo - New Todo file";
				}
			}
			else
			{
				RunningConfig.CurrentList = Base.NewList();
				RunningConfig.CurrentList.RefreshList();
				this.Text = "MyTodo - New Todo file";
			}
			
			CheckForms();
		}
		
		/// <summary>
		/// Fired when the user chooses 'Open' 
		/// in the File Menu
		/// </summary>
		private void m_todo_open_Click(object sender, System.EventArgs e)
		{
			// The opened list is not assigned to CurrentList here.
			TodoList list = Base.NewList();
			list.Open();
		}

		/// <summary>
		/// Fired when the user chooses 'Save' 
		/// in the File Menu
		/// </summary>
		private void m_todo_save_Click(object sender, System.EventArgs e)
		{
			RunningConfig.CurrentList.Save();
		}

		/// <summary>
		/// Fired when the user chooses 'Save as' 
		/// in the File Menu
		/// </summary>
		private void m_todo_saveas_Click(object sender, System.EventArgs e)
		{
			if(RunningConfig.CurrentList.SaveAs())
			{
				// The title and log change only when SaveAs reports success.
				this.Text = "MyTodo - " + Path.GetFileName(RunningConfig.CurrentList.FileName);
				Logger.Add("Todolist saved under filename " + Path.GetFileName(RunningConfig.CurrentList.FileName));
			}
		}

		/// <summary>
		/// Fired when the user chooses 'Print' 
		/// in the File Menu
		/// </summary>
		private void m_file_print_Click(object sender, System.EventArgs e)
		{
			RTFExportForm tmpexprtf = new RTFExportForm(RunningConfig.CurrentList,ExportTarget.Printer);
			tmpexprtf.ShowDialog();
			tmpexprtf.Dispose();
		}

		/// <summary>
		/// Fired when the user chooses 'As Rich Text' 
		/// in the File Menu
		/// </summary>
		private void m_file_exp_rtf_Click(object sender, System.EventArgs e)
		{
			RTFExportForm tmpexprtf = new RTFExportForm(RunningConfig.CurrentList,ExportTarget.File);
			tmpexprtf.ShowDialog();
			tmpexprtf.Dispose();
		}

		/// <summary>
		/// Fired when the user chooses 'Close' 
		/// in the File Menu
		/// </summary>
		private void m_todo_close_Click(object sender, System.EventArgs e)
		{
			// CurrentList is cleared only when the close succeeds.
			if (RunningConfig.CurrentList.Close())
				RunningConfig.CurrentList = null;
		}

		/// <summary>
		/// Fired when the user chooses 'Exit' 
		/// in the File Menu
		/// </summary>
		private void m_todo_exit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}


		/// <summary>
		/// Fired when the user chooses 'Tree' 
		/// in the Import Submenu
		/// </summary>
		private void m_import_todo_Click(object sender, System.EventArgs e)
		{
			TodoList list = new TodoList();
			if (list.Open())
			{
				// Requires an open CurrentList; the Import menu is enabled only then. A separately
				// opened list is merged into it.
				RunningConfig.CurrentList.Items.MergeWith(list.Items);
				RunningConfig.CurrentList.RefreshList();
			}
		}


		/// <summary>
		/// Fired when the user chooses 'Selected Tree' 
		/// in the Export Submenu
		/// </summary>
		private void m_export_tree_Click(object sender, System.EventArgs e)
		{
			RunningConfig.CurrentList.Export("",RunningConfig.CurrentList.SelectedItem);
		}

		/// <summary>
		/// Fired when the user chooses 'About' 
		/// in the Help Menu
		/// </summary>
		private void m_help_info_Click(object sender, System.EventArgs e)
		{
			InfoForm info = new InfoForm();
			info.ShowDialog();
			info.Dispose();
		}

		/// <summary>
		/// Fired when the user chooses 'Contents' 
		/// in the Help Menu
		/// </summary>
		private void m_help_contents_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The help file is looked up relative to the current working directory.
				if (File.Exists("mytodo.chm"))
					Help.ShowHelp(this , "mytodo.chm");
				else
					MessageBox.Show("Help file not found", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			} 
			catch 
			{
				MessageBox.Show("Help file not found", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		
		/// <summary>
		/// Fired when the user chooses 'Homepage..' 
		/// in the Help Menu
		/// </summary>
		private void m_help_hp_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Any failure to start the browser falls back to showing the address.
				Process.Start("http://mytodo.example/projects/mytodo");
			}
			catch
			{
				MessageBox.Show("Launching the default Browser failed. Use the following URL instead:" +
					"http://mytodo.example/projects/mytodo", "MyTodo", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		/// <summary>
		/// Fired when the user chooses 'Settings' 
		/// in the Options Menu
		/// </summary>
		private void m_todo_options_Click(object sender, System.EventArgs e)
		{
			OptionsForm config = new OptionsForm();
			config.Closed +=new EventHandler(OptionsForm_Closed);
			config.Show();
			// The settings form is modeless, so the menu item stays disabled until
			// OptionsForm_Closed runs, allowing only one settings form at a time.
			this.m_tools_options.Enabled = false;
		}

		/// <summary>
		/// Fired when the user chooses 'Plugins' 
		/// in the Options Menu
		/// </summary>
		private void m_tools_plugins_Click(object sender, System.EventArgs e)
		{
			MyTodo.Windows.PluginManagerForm pf = new MyTodo.Windows.PluginManagerForm(this.Base.PluginManager);
			pf.Show();
		}

		/// <summary>
		/// Fired when the user chooses 'By Name' 
		/// in the Sort Submenu
		/// </summary>
		private void m_tools_sort_name_Click(object sender, System.EventArgs e)
		{
			Base.SortProjects(Sorting.ByName);
		}
		/// <summary>
		/// Fired when the user chooses 'By Reminder' 
		/// in the Sort Submenu
		/// </summary>
		private void m_tools_sort_rmd_Click(object sender, System.EventArgs e)
		{
			Base.SortProjects(Sorting.ByReminder);
		}
		/// <summary>
		/// Fired when the user chooses 'By Priority' 
		/// in the Sort Submenu
		/// </summary>
		private void m_tools_sort_prior_Click(object sender, System.EventArgs e)
		{
			Base.SortProjects(Sorting.ByPriority);
		}

		/// <summary>
		/// Fired when the user presses a Key while having focus on the TodoTreeView.
		/// </summary>
		/// <remarks>
		/// Handles Ctrl-combinations like Ctrl+D for set to done and Ctrl+P for In Progress etc.
		/// </remarks>
		private void p_tview_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// allow hotkeys when a list is openend and an item is selected
			if (e.Control && RunningConfig.CurrentList != null && RunningConfig.CurrentList.SelectedItem != null)
			{
				//Ctrl+D - Item is done
				if (e.KeyCode == Keys.D)
					todo_status.SelectedIndex = (int)TodoStatus.Done;
				//Ctrl+W - Todo Won't be done
				if (e.KeyCode == Keys.W)
					todo_status.SelectedIndex = (int)TodoStatus.WontBeDone;
				//Ctrl+P - In Progress
				if (e.KeyCode == Keys.P)
					todo_status.SelectedIndex = (int)TodoStatus.InProgress;
				//Ctrl+Five - Low
				if (e.KeyCode == Keys.D5)
					todo_prior.SelectedIndex = (int)PriorityType.Low;
				//Ctrl+Four - Normal
				if (e.KeyCode == Keys.D4)
					todo_prior.SelectedIndex = (int)PriorityType.Normal;
				//Ctrl+Three - High
				if (e.KeyCode == Keys.D3)
					todo_prior.SelectedIndex = (int)PriorityType.High;
				//Ctrl+Two - Urgent
				if (e.KeyCode == Keys.D2)
					todo_prior.SelectedIndex = (int)PriorityType.Urgent;
				//Ctrl+One - Immediate
				if (e.KeyCode == Keys.D1)
					todo_prior.SelectedIndex = (int)PriorityType.Immediate;
				//Ctrl+Zero - Clear
				if (e.KeyCode == Keys.D0)
				{
					todo_prior.SelectedIndex = 0;
					todo_status.SelectedIndex = 0;
				}
				//Ctrl+Up - Move Up
				if (e.KeyCode == Keys.Up)
				{
					this.Tree_MoveUpTodo(this, new System.EventArgs());
					// Handled stops the tree from also moving the selection with the arrow key.
					e.Handled = true;
				}
				//Ctrl+Down - Move Down
				if (e.KeyCode == Keys.Down)
				{
					this.Tree_MoveDownTodo(this, new System.EventArgs());
					e.Handled = true;
				}
			}
		}


		/// <summary>
		/// Hands Ctrl+Up and Ctrl+Down in the tree to p_tview_KeyDown before the tree sees them:
		/// Mono's tree moves its selection with the arrow key before it raises KeyDown.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (tview.Focused && (keyData == (Keys.Control | Keys.Up) || keyData == (Keys.Control | Keys.Down)))
			{
				p_tview_KeyDown(tview, new KeyEventArgs(keyData));
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// Fired when the user starts dragging (left mouse button down on node).
		/// </summary>
		/// <remarks>
		/// Sets the node beeing dragged and sets correct dragdropeffects.
		/// </remarks>
		private void todo_drag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			// The node is selected before dragging. Passing the TreeNode itself makes the data
			// available under its type name, "System.Windows.Forms.TreeNode", which the drag
			// handlers query.
			this.tview.SelectedNode = (TreeNode)e.Item;
			DoDragDrop(e.Item, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Scroll);
		}


		/// <summary>
		/// Fired when the user drops the dragged object over the TodoTreeView.
		/// </summary>
		/// <remarks>
		/// Checks for valid files fired by Explorer (opens todolist) end valid TreeNodes
		/// for moving.
		/// </remarks>
		private void todo_dragdrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Check if this is a valid drop of a file from the explorer
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				string[] Filenames = (string [])e.Data.GetData(DataFormats.FileDrop);
				
				// One file only
				if (Filenames.Length != 1)
					return;

				// Everything should be ok, open todolist
				TodoList tmplist = Base.NewList();
				tmplist.Open(Filenames[0]);
				return;
			}

			// Check if it's a valid todonode that is being dragged over the TreeView
			if (OldNode != null)
				OldNode.BackColor = Color.White; //reset colour
			if (e.Data.GetDataPresent("System.Windows.Forms.TreeNode", false) == true) 
			{   
				TreeNode MovingNode;  
				// Drop coordinates are screen-based and are converted to tview's client area
				// before hit-testing.
				Point OurTreePoint = tview.PointToClient(new Point (e.X, e.Y));  
        
				MovingNode = (TreeNode)e.Data.GetData("System.Windows.Forms.TreeNode");  
				TreeNode DropedNode = tview.GetNodeAt(OurTreePoint); 
        
				// only happens if they dropped in an area not containing treenodes
				if (DropedNode == null) 
				{
					// move to root
					TreeNode NewNode;
					TodoItem TheItem = (TodoItem)MovingNode.Tag;
					// An item already at root level is left as is; only nested items are moved
					// when dropped on empty space.
					if (TheItem.Parent != null)
					{
						// A node cannot sit in two collections, so a clone goes to the root and
						// the original is removed. MyNode is pointed at the clone so the item
						// follows the visible node.
						tview.Nodes.Add(NewNode = (TreeNode)MovingNode.Clone());
						MovingNode.Remove();
						TheItem.Parent = null;
						TheItem.MyNode = NewNode;
						RunningConfig.CurrentList.HasChanged = true;
					}
					//Already at root level, do nothing
					return;
				}
				DropedNode.BackColor = Color.White;
				// refresh the node that had it's colour changed
				// since it is, in fact, the focused node
				((TodoItem)DropedNode.Tag).RefreshNode();

				// Dropping onto a node hands the move to EnterItem with the moved and target
				// items.
				RunningConfig.CurrentList.EnterItem((TodoItem)MovingNode.Tag, (TodoItem)DropedNode.Tag);
			} // end of if moving is treenode
		}


		/// <summary>
		/// Fired when the user has dragged the item into the TodoTreeView.
		/// </summary>
		/// <remarks>
		/// Checks for right content (files fired by explorer, nodes of this tree etc.).
		/// </remarks>
		private void todo_dragenter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				string[] Filenames = (string [])e.Data.GetData(DataFormats.FileDrop);
				if (Filenames.Length != 1)
					e.Effect = DragDropEffects.None;
				else
					e.Effect = DragDropEffects.Move;
			}
			// Data that is neither a file drop nor a tree node leaves Effect unset, so the drop is
			// refused.
			if (e.Data.GetDataPresent("System.Windows.Forms.TreeNode", false) == true) 
			{
				e.Effect = DragDropEffects.Move;
			}
		}	

		/// <summary>
		/// Fired when the user drags the item over the TreeView
		/// </summary>
		private void todo_dragover(object sender, System.Windows.Forms.DragEventArgs e)
		{   
			TreeNode MovingNode, DropingNode;
			// set the coordinates for our point (tview) of the event in pixels
			Point OurTreePoint = this.PointToClient(new Point ( e.X - tview.Location.X - group_todos.Location.X, e.Y -tview.Location.Y - group_todos.Location.Y));

			// only perform our colour changes if the data type is right
			if (e.Data.GetDataPresent("System.Windows.Forms.TreeNode", false) == true) 
			{
				MovingNode = (TreeNode)e.Data.GetData("System.Windows.Forms.TreeNode");
				// this determines which node we're hovering
				DropingNode = tview.GetNodeAt(OurTreePoint);
				
				// make sure that we have a valid node to modify
				// otherwise an exception will be thrown
				if (DropingNode != null)
				{
					DropingNode.BackColor = SystemColors.Highlight;
					DropingNode.ForeColor = SystemColors.HighlightText;  
            
					// reset the previous node we were hovering
					if (OldNode != null && OldNode != DropingNode)
					{
						// After the highlight colours are cleared, RefreshNode restores the item's
						// own colouring.
						OldNode.BackColor = SystemColors.Window;
						// ok i know it sounds wrong, but we need to make sure that
						// we restore the proper colouring for how the node ACTUALLY looks
						((TodoItem)OldNode.Tag).RefreshNode();
					}
				}
				else if (OldNode != null)	//reset the previous node we were hovering
				{
					OldNode.BackColor = SystemColors.Window;
					((TodoItem)OldNode.Tag).RefreshNode();
				}
				// proper cleanup
				OldNode = DropingNode;				
			} // end check for nodes
		}

		/// <summary>
		/// Fired when the user moves is dragging the item out of the TreeView.
		/// </summary>
		private void p_tview_DragLeave(object sender, System.EventArgs e)
		{
			// this is a little inheritly wrong, but was done for being showy
			// basically, it fires when we're no longer hovering the tview
			if (OldNode == null)
				return;
			OldNode.BackColor = SystemColors.Window;
			((TodoItem)OldNode.Tag).RefreshNode();
		}


		/// <summary>
		/// Fired when the user has finished editing a nodes label.
		/// </summary>
		private void TviewAfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
		{
			this.ctx_todo_del.Enabled = true;
		}

		/// <summary>
		/// Fired when the options form has been closed.
		/// </summary>
		private void OptionsForm_Closed(object sender, System.EventArgs e)
		{
			OptionsForm tmpform = (OptionsForm)sender;
			if(tmpform.OKPressed)
			{
				if(RunningConfig.CurrentList != null)
					RunningConfig.CurrentList.RefreshList();

				// Settings are written only when OK was pressed.
				RunningConfig.SaveConfig();
				m_notifyicon.Visible = RunningConfig.TrayIconAlwaysVisible || !this.Visible;
				Logger.Add("Settings applied");
			}
			this.m_tools_options.Enabled = true;
		}

		/// <summary>
		/// Fired when the MinTrayButton is clicked.
		/// </summary>
		private void traybtn_clicked(object sender , System.EventArgs e)
		{
			Base.HideForm();
			// The tray icon is made visible so the hidden form can be brought back.
			m_notifyicon.Visible = true;
		}

		/// <summary>
		/// Raises ControlsCheck with (list open, item selected), then enables or disables the
		/// menus, buttons and edit fields to match. Both flags are false when no list is open.
		/// </summary>
		public void CheckForms()
		{
			if (ControlsCheck != null)
				if (RunningConfig.CurrentList == null)
					ControlsCheck(this, new ControlsCheckEventArgs(false,false));
				else
					ControlsCheck(this, new ControlsCheckEventArgs((RunningConfig.CurrentList == null ? false : true),
																   (RunningConfig.CurrentList.SelectedItem == null ? false : true)));

			if (RunningConfig.CurrentList != null)
			{
				tview.Enabled = true;
				bar_file_save.Enabled = true;
				bar_reminder.Enabled = true;
				this.m_todo_save.Enabled = true;
				this.m_todo_saveas.Enabled = true;
				this.m_file_print.Enabled = true;
				this.m_todo_export.Enabled = true;
				this.m_todo_close.Enabled = true;
				this.m_todo_import.Enabled = true;
				this.bar_tree_newproject.Enabled = true;
				this.bar_tree_newtodo.Enabled = true;
				this.bar_tree_deltodo.Enabled = true;
			this.bar_tree_rentodo.Enabled = true;
			}
			else
			{
				tview.Enabled = false;
				bar_file_save.Enabled = false;
				bar_reminder.Enabled = false;
				this.m_todo_save.Enabled = false;
				this.m_todo_saveas.Enabled = false;
				this.m_file_print.Enabled = false;
				this.m_todo_export.Enabled = false;
				this.m_todo_close.Enabled = false;
				this.m_todo_import.Enabled = false;
				this.bar_tree_newproject.Enabled = false;
				this.bar_tree_newtodo.Enabled = false;
				this.bar_tree_deltodo.Enabled = false;
				this.bar_tree_rentodo.Enabled = false;
			}

			if (RunningConfig.CurrentList != null && RunningConfig.CurrentList.SelectedItem != null)
			{
				todo_date.Enabled = true;
				todo_time.Enabled = true;
				todo_descbox.Enabled = true;
				ctx_todo_add.Enabled = true;
				ctx_todo_del.Enabled = true;
				ctx_todo_edit.Enabled = true;
				todo_status.Enabled = true;
				todo_rem.Enabled = true;
				todo_prior.Enabled = true;
				ctx_todo_mvdw.Enabled = true;
				ctx_todo_mvup.Enabled = true;
				m_export_tree.Enabled = true;
				bar_tree_deltodo.Enabled = true;
				bar_tree_rentodo.Enabled = true;
				bar_tree_newtodo.Enabled = true;
				this.bar_tree_newtodo_sdepth.Enabled = true;
			}
			else
			{
				todo_date.Enabled = false;
				todo_time.Enabled = false;
				todo_descbox.Enabled = false;
				ctx_todo_add.Enabled = false;
				ctx_todo_del.Enabled = false;
				ctx_todo_edit.Enabled = false;
				todo_status.Enabled = false;
				todo_rem.Enabled = false;
				todo_prior.Enabled = false;
				ctx_todo_mvdw.Enabled = false;
				ctx_todo_mvup.Enabled = false;
				m_export_tree.Enabled = false;
				bar_tree_deltodo.Enabled = false;
				bar_tree_rentodo.Enabled = false;
				bar_tree_newtodo.Enabled = false;
				this.bar_tree_newtodo_sdepth.Enabled = false;
			}
		}

		/// <summary>
		/// Fired when the user resizes the MainForm.
		/// </summary>
		/// <remarks>
		/// Everything connected with the Edit-Groupbox on the right side
		/// of the MyTodo MainForm.
		/// </remarks>
		private void wind_main_Resize(object sender, System.EventArgs e)
		{
			
			// Only width changes are handled here; a height-only resize skips this block.
			if (wndsize.Width != this.Width)
			{
				int change;
				// Keeps at least 121 px to the right of the splitter by shrinking the tree. With
				// Width 400 and splitter X 320, change is 80 and the tree shrinks by 41. This is
				// skipped while minimized.
				if ((change = this.Width-splitter1.Location.X) < 121 && this.WindowState != FormWindowState.Minimized)
				{
					group_todos.Width -= (121 - change);
				}
				wndsize.Width = this.Width;
				wndsize.Height = this.Height;

				// The gaps between 299 and 300 and between 69 and 71 leave visibility unchanged.
				// At exactly 300 px, for example, the reminder box keeps its current state.
				if (group_desc.Width < 299)
					group_reminder.Visible = false;

				if (group_desc.Width > 300)
					group_reminder.Visible = true;

				if (group_desc.Width < 69)
					group_check.Visible = false;

				if (group_desc.Width > 71)
					group_check.Visible = true;
			}

			// The size is remembered only in the Normal state, so maximized or minimized sizes are
			// not what gets saved on close.
			if (this.WindowState == FormWindowState.Normal && RunningConfig.MainWindowSize != this.Size)
				RunningConfig.MainWindowSize = this.Size;
		}

		/// <summary>
		/// Fired when the user Double-clicks on the Splitter bar.
		/// </summary>
		private void splitter1_DoubleClick(object sender, System.EventArgs e)
		{
			int maxwidth = 0;
			int c;
			// The tree is first set to 500 px wide, then to the rightmost node edge plus 25 px; an
			// edge at 180 gives 205.
			this.splitter1.SplitPosition = 500;
			for (int i=0;i < tview.Nodes.Count;i++)
			{
				Rectangle rec;
				if ((rec = tview.Nodes[i].Bounds).X + rec.Width > maxwidth)
					maxwidth = rec.X+rec.Width;

				if ((c = this.GetMaxWidth(tview.Nodes[i],maxwidth)) > maxwidth)
					maxwidth = c;
			} 
			splitter1.SplitPosition = maxwidth+25;
		}

		/// <summary>
		/// Recursive function that gets the max used width in the TreeView.
		/// </summary>
		private int GetMaxWidth(TreeNode node, int maxwidth)
		{
			int temp;
			for (int i=0;i < node.Nodes.Count; i++)
			{
				Rectangle rec;
				if ((rec = node.Nodes[i].Bounds).X + rec.Width > maxwidth)
					maxwidth = rec.X+rec.Width;

				if ((temp = this.GetMaxWidth(node.Nodes[i],maxwidth)) > maxwidth)
					maxwidth = temp;
			}
			return maxwidth;
		}

		public void AddControl(Control value, int Index)
		{
			this.Controls.Add(value);
			// The index sets the z-order, which for docked controls also sets the order in which
			// they are laid out.
			this.Controls.SetChildIndex(value,Index);
		}

		public void RemoveControl(Control value)
		{
			this.Controls.Remove(value);
		}

		public int CountControls()
		{
			return this.Controls.Count;
		}

		/// <summary>
		/// Fired when the user moves the Spliter bar of the TreeView.
		/// </summary>
		private void splitter1_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
		{
			if (group_desc.Width < 299)
				group_reminder.Visible = false;

			if (group_desc.Width > 300)
				group_reminder.Visible = true;

			if (group_desc.Width < 69)
				group_check.Visible = false;

			if (group_desc.Width > 71)
				group_check.Visible = true;
		}

		public bool RegisterHotKey(Keys HotKey, HotkeyPressed CallBack)
		{
			// Only one callback per key combination; a duplicate registration returns false and
			// keeps the first callback.
			if (HotKeyDelegates.ContainsKey(HotKey))
				return false;
			HotKeyDelegates.Add(HotKey,CallBack);
			return true;
		}
		/// <summary>
		/// Returns false when nothing was registered for that key.
		/// </summary>
		public bool UnregisterHotKey(Keys HotKey)
		{
			if (!HotKeyDelegates.ContainsKey(HotKey))
				return false;
			HotKeyDelegates.Remove(HotKey);
			return true;
		}

		public bool PreFilterMessage(ref Message m)
		{
			if(m.Msg == WM_KEYDOWN)
			{
				// WParam of a key message holds only the virtual key; masking with Keys.KeyCode
				// drops any other bits. The modifier flags are then added from the tracked Control
				// and Shift fields, so Ctrl held while S is pressed looks up Keys.S |
				// Keys.Control.
				Keys k = (Keys)(int)m.WParam & Keys.KeyCode;

				// The raw message carries no modifier state, so Ctrl and Shift are tracked from
				// their own key-down and key-up messages.
				if(k == Keys.ControlKey) Control = true;
				if(k == Keys.ShiftKey) Shift = true;
				
				// Only Control and Shift are ever combined here, so a hotkey registered with
				// Keys.Alt in its value never matches.
				if(Control) k |= Keys.Control;
				if(Shift) k |= Keys.Shift;
				
				if(HotKeyDelegates.ContainsKey(k))
				{
					((HotkeyPressed)HotKeyDelegates[k]).Invoke(k);
					// Returning true stops the key from being dispatched, so a registered
					// combination takes precedence over menu shortcuts and the tree's own KeyDown
					// handling.
					return true;
				}
			}
			if(m.Msg == WM_KEYUP)
			{
				Keys k = (Keys)(int)m.WParam & Keys.KeyCode;
				if(k == Keys.ControlKey) Control = false;
				if(k == Keys.ShiftKey) Shift = false;				
			}
			return false;
		}

		private void MainForm_Load(object sender, System.EventArgs e)
		{
			// The filter is installed only on Load; until then, registered hotkeys are not seen.
			// It applies to every message of this thread, not just this form's.
			System.Windows.Forms.Application.AddMessageFilter(this);
		}
	}
}

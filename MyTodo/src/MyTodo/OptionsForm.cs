/*
 * A tabbed settings dialog that mirrors RunningConfig. The constructor calls UpdateForms to copy
 * config values into the controls, and OK copies them back, sets OKPressed and closes. The global
 * font is staged in NewFont, and priority and status styles are staged in a lazily created
 * ColorFontPickerForm. Nothing reaches RunningConfig before OK, so Cancel discards it all. The
 * Assign and Remove buttons change the .2do keys under HKEY_CLASSES_ROOT at once, whatever is
 * pressed later. The static Font2String and String2Font convert fonts to and from a
 * semicolon-separated text form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text.RegularExpressions;

using Microsoft.Win32;

namespace MyTodo
{
	/// <summary>
	/// Zusammenfassung für OptionsForm.
	/// </summary>
	public class OptionsForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox chbx_tray_single_click;
		private System.Windows.Forms.GroupBox groupBox7;
		private System.Windows.Forms.GroupBox groupBox6;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.TabPage tab_settings;
		private System.Windows.Forms.Button button_submit;
		private System.Windows.Forms.Button button_cancel;
		private System.Windows.Forms.CheckBox chbx_todo_noswitch;
		private System.Windows.Forms.CheckBox chbx_exitunasked;
		private System.Windows.Forms.TabPage tab_window;
		private System.Windows.Forms.RadioButton rad_dontsave;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btn_shct_remove;
		private System.Windows.Forms.CheckBox chbx_desc_allowtabs;
		private System.Windows.Forms.TabPage tab_font;
		private System.Windows.Forms.TabPage tab_general;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.RadioButton rad_dosave;
		private System.Windows.Forms.CheckBox chbx_todo_minexp;
		private System.Windows.Forms.FontDialog fontDialog1;
		private System.Windows.Forms.CheckBox chbx_hide_done_todos;
		private System.Windows.Forms.Button btn_shct_assign;
		private System.Windows.Forms.CheckBox chbx_allow_minst;
		private System.Windows.Forms.CheckBox chbx_open_onstartup;
		private System.Windows.Forms.CheckBox chbx_autostart;
		private System.Windows.Forms.CheckBox chbx_autostartupminimized;
		private System.Windows.Forms.CheckBox chbx_tray_alwaysvisible;
		private System.Windows.Forms.Button btn_font_setdef;
		private System.Windows.Forms.CheckBox font_chbx2;
		private System.Windows.Forms.CheckBox font_chbx1;
		private System.Windows.Forms.Label font_label3;
		private System.Windows.Forms.Button font_set;
		private System.Windows.Forms.GroupBox grp_font;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.Button btn_edit_fonts;
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// This stays null until the edit-fonts button is first clicked, so every use of it is
		/// guarded by a null test.
		/// </summary>
		private ColorFontPickerForm picker;
		/// <summary>
		/// Only button_submit_Click sets this to true. It stays false after Cancel or after the
		/// window is closed.
		/// </summary>
		public bool OKPressed = false;
		/// <summary>
		/// The global font chosen in this dialog; it becomes RunningConfig.DefaultFont on OK.
		/// </summary>
		private Font NewFont = RunningConfig.DefaultFont;

		public OptionsForm()
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();
			
			// This has to run after InitializeComponent, because it writes into the controls that
			// InitializeComponent creates.
			UpdateForms();
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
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

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(OptionsForm));
			this.chbx_tray_alwaysvisible = new System.Windows.Forms.CheckBox();
			this.chbx_autostartupminimized = new System.Windows.Forms.CheckBox();
			this.chbx_autostart = new System.Windows.Forms.CheckBox();
			this.chbx_open_onstartup = new System.Windows.Forms.CheckBox();
			this.chbx_allow_minst = new System.Windows.Forms.CheckBox();
			this.btn_shct_assign = new System.Windows.Forms.Button();
			this.chbx_hide_done_todos = new System.Windows.Forms.CheckBox();
			this.fontDialog1 = new System.Windows.Forms.FontDialog();
			this.chbx_todo_minexp = new System.Windows.Forms.CheckBox();
			this.rad_dosave = new System.Windows.Forms.RadioButton();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tab_general = new System.Windows.Forms.TabPage();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.chbx_tray_single_click = new System.Windows.Forms.CheckBox();
			this.tab_window = new System.Windows.Forms.TabPage();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.chbx_desc_allowtabs = new System.Windows.Forms.CheckBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.chbx_todo_noswitch = new System.Windows.Forms.CheckBox();
			this.tab_settings = new System.Windows.Forms.TabPage();
			this.groupBox6 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.btn_shct_remove = new System.Windows.Forms.Button();
			this.groupBox7 = new System.Windows.Forms.GroupBox();
			this.rad_dontsave = new System.Windows.Forms.RadioButton();
			this.chbx_exitunasked = new System.Windows.Forms.CheckBox();
			this.tab_font = new System.Windows.Forms.TabPage();
			this.grp_font = new System.Windows.Forms.GroupBox();
			this.btn_font_setdef = new System.Windows.Forms.Button();
			this.font_chbx2 = new System.Windows.Forms.CheckBox();
			this.font_chbx1 = new System.Windows.Forms.CheckBox();
			this.font_label3 = new System.Windows.Forms.Label();
			this.font_set = new System.Windows.Forms.Button();
			this.button_cancel = new System.Windows.Forms.Button();
			this.button_submit = new System.Windows.Forms.Button();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.btn_edit_fonts = new System.Windows.Forms.Button();
			this.tabControl1.SuspendLayout();
			this.tab_general.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.tab_window.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.tab_settings.SuspendLayout();
			this.groupBox6.SuspendLayout();
			this.groupBox7.SuspendLayout();
			this.tab_font.SuspendLayout();
			this.grp_font.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.SuspendLayout();
			// 
			// chbx_tray_alwaysvisible
			// 
			this.chbx_tray_alwaysvisible.Location = new System.Drawing.Point(8, 36);
			this.chbx_tray_alwaysvisible.Name = "chbx_tray_alwaysvisible";
			this.chbx_tray_alwaysvisible.Size = new System.Drawing.Size(184, 24);
			this.chbx_tray_alwaysvisible.TabIndex = 6;
			this.chbx_tray_alwaysvisible.Text = "Always show Icon";
			// 
			// chbx_autostartupminimized
			// 
			this.chbx_autostartupminimized.Enabled = false;
			this.chbx_autostartupminimized.Location = new System.Drawing.Point(32, 40);
			this.chbx_autostartupminimized.Name = "chbx_autostartupminimized";
			this.chbx_autostartupminimized.Size = new System.Drawing.Size(128, 16);
			this.chbx_autostartupminimized.TabIndex = 3;
			this.chbx_autostartupminimized.Text = "Launch minimized";
			// 
			// chbx_autostart
			// 
			this.chbx_autostart.Location = new System.Drawing.Point(8, 16);
			this.chbx_autostart.Name = "chbx_autostart";
			this.chbx_autostart.Size = new System.Drawing.Size(232, 16);
			this.chbx_autostart.TabIndex = 2;
			this.chbx_autostart.Text = "Launch MyTodo when Windows starts up";
			this.chbx_autostart.CheckedChanged += new System.EventHandler(this.chbx_autostart_CheckedChanged);
			// 
			// chbx_open_onstartup
			// 
			this.chbx_open_onstartup.Location = new System.Drawing.Point(8, 16);
			this.chbx_open_onstartup.Name = "chbx_open_onstartup";
			this.chbx_open_onstartup.Size = new System.Drawing.Size(216, 16);
			this.chbx_open_onstartup.TabIndex = 11;
			this.chbx_open_onstartup.Text = "Remember the last opened Todofile";
			// 
			// chbx_allow_minst
			// 
			this.chbx_allow_minst.Location = new System.Drawing.Point(8, 168);
			this.chbx_allow_minst.Name = "chbx_allow_minst";
			this.chbx_allow_minst.Size = new System.Drawing.Size(224, 16);
			this.chbx_allow_minst.TabIndex = 1;
			this.chbx_allow_minst.Text = "Allow multiple Instances of MyTodo";
			this.chbx_allow_minst.Visible = false;
			// 
			// btn_shct_assign
			// 
			this.btn_shct_assign.Location = new System.Drawing.Point(8, 40);
			this.btn_shct_assign.Name = "btn_shct_assign";
			this.btn_shct_assign.TabIndex = 16;
			this.btn_shct_assign.Text = "Assign";
			this.btn_shct_assign.Click += new System.EventHandler(this.btn_shct_assign_Click);
			// 
			// chbx_hide_done_todos
			// 
			this.chbx_hide_done_todos.Location = new System.Drawing.Point(8, 16);
			this.chbx_hide_done_todos.Name = "chbx_hide_done_todos";
			this.chbx_hide_done_todos.Size = new System.Drawing.Size(240, 16);
			this.chbx_hide_done_todos.TabIndex = 21;
			this.chbx_hide_done_todos.Text = "Hide \"done\" and \"won\'t be done\" - Todos";
			// 
			// fontDialog1
			// 
			this.fontDialog1.FontMustExist = true;
			this.fontDialog1.ShowEffects = false;
			// 
			// chbx_todo_minexp
			// 
			this.chbx_todo_minexp.Location = new System.Drawing.Point(8, 68);
			this.chbx_todo_minexp.Name = "chbx_todo_minexp";
			this.chbx_todo_minexp.Size = new System.Drawing.Size(200, 16);
			this.chbx_todo_minexp.TabIndex = 23;
			this.chbx_todo_minexp.Text = "Only keep selected Project opened";
			// 
			// rad_dosave
			// 
			this.rad_dosave.Location = new System.Drawing.Point(32, 70);
			this.rad_dosave.Name = "rad_dosave";
			this.rad_dosave.Size = new System.Drawing.Size(96, 16);
			this.rad_dosave.TabIndex = 13;
			this.rad_dosave.Text = "save todofile.";
			// 
			// tabControl1
			// 
			this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl1.Controls.Add(this.tab_general);
			this.tabControl1.Controls.Add(this.tab_window);
			this.tabControl1.Controls.Add(this.tab_settings);
			this.tabControl1.Controls.Add(this.tab_font);
			this.tabControl1.Location = new System.Drawing.Point(0, 0);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(274, 224);
			this.tabControl1.TabIndex = 0;
			this.tabControl1.Enter += new System.EventHandler(this.tabControl1_Enter);
			// 
			// tab_general
			// 
			this.tab_general.Controls.Add(this.groupBox4);
			this.tab_general.Controls.Add(this.groupBox3);
			this.tab_general.Controls.Add(this.chbx_allow_minst);
			this.tab_general.Location = new System.Drawing.Point(4, 22);
			this.tab_general.Name = "tab_general";
			this.tab_general.Size = new System.Drawing.Size(266, 198);
			this.tab_general.TabIndex = 0;
			this.tab_general.Text = "Behaviour";
			// 
			// groupBox4
			// 
			this.groupBox4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox4.Controls.Add(this.chbx_autostartupminimized);
			this.groupBox4.Controls.Add(this.chbx_autostart);
			this.groupBox4.Location = new System.Drawing.Point(0, 0);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(266, 64);
			this.groupBox4.TabIndex = 0;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "General";
			// 
			// groupBox3
			// 
			this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox3.Controls.Add(this.chbx_tray_alwaysvisible);
			this.groupBox3.Controls.Add(this.chbx_tray_single_click);
			this.groupBox3.Location = new System.Drawing.Point(0, 72);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(266, 64);
			this.groupBox3.TabIndex = 4;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Tray Icon";
			// 
			// chbx_tray_single_click
			// 
			this.chbx_tray_single_click.Location = new System.Drawing.Point(8, 16);
			this.chbx_tray_single_click.Name = "chbx_tray_single_click";
			this.chbx_tray_single_click.Size = new System.Drawing.Size(192, 16);
			this.chbx_tray_single_click.TabIndex = 5;
			this.chbx_tray_single_click.Text = "Show on Single Click";
			// 
			// tab_window
			// 
			this.tab_window.Controls.Add(this.groupBox1);
			this.tab_window.Controls.Add(this.groupBox2);
			this.tab_window.Location = new System.Drawing.Point(4, 22);
			this.tab_window.Name = "tab_window";
			this.tab_window.Size = new System.Drawing.Size(266, 198);
			this.tab_window.TabIndex = 2;
			this.tab_window.Text = "Window";
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.chbx_desc_allowtabs);
			this.groupBox1.Location = new System.Drawing.Point(0, 96);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(266, 40);
			this.groupBox1.TabIndex = 23;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Description";
			// 
			// chbx_desc_allowtabs
			// 
			this.chbx_desc_allowtabs.Location = new System.Drawing.Point(8, 16);
			this.chbx_desc_allowtabs.Name = "chbx_desc_allowtabs";
			this.chbx_desc_allowtabs.Size = new System.Drawing.Size(248, 16);
			this.chbx_desc_allowtabs.TabIndex = 24;
			this.chbx_desc_allowtabs.Text = "Allow Tabs";
			// 
			// groupBox2
			// 
			this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox2.Controls.Add(this.chbx_todo_minexp);
			this.groupBox2.Controls.Add(this.chbx_hide_done_todos);
			this.groupBox2.Controls.Add(this.chbx_todo_noswitch);
			this.groupBox2.Location = new System.Drawing.Point(0, 0);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(266, 96);
			this.groupBox2.TabIndex = 20;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Todolist";
			// 
			// chbx_todo_noswitch
			// 
			this.chbx_todo_noswitch.Location = new System.Drawing.Point(8, 28);
			this.chbx_todo_noswitch.Name = "chbx_todo_noswitch";
			this.chbx_todo_noswitch.Size = new System.Drawing.Size(232, 38);
			this.chbx_todo_noswitch.TabIndex = 22;
			this.chbx_todo_noswitch.Text = "Don\'t switch to Description after creating a new todo";
			this.chbx_todo_noswitch.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// tab_settings
			// 
			this.tab_settings.Controls.Add(this.groupBox6);
			this.tab_settings.Controls.Add(this.groupBox7);
			this.tab_settings.Location = new System.Drawing.Point(4, 22);
			this.tab_settings.Name = "tab_settings";
			this.tab_settings.Size = new System.Drawing.Size(266, 198);
			this.tab_settings.TabIndex = 3;
			this.tab_settings.Text = "File settings";
			// 
			// groupBox6
			// 
			this.groupBox6.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox6.Controls.Add(this.label1);
			this.groupBox6.Controls.Add(this.btn_shct_remove);
			this.groupBox6.Controls.Add(this.btn_shct_assign);
			this.groupBox6.Location = new System.Drawing.Point(0, 120);
			this.groupBox6.Name = "groupBox6";
			this.groupBox6.Size = new System.Drawing.Size(266, 72);
			this.groupBox6.TabIndex = 15;
			this.groupBox6.TabStop = false;
			this.groupBox6.Text = "Shortcut to Filetype .2do";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(192, 16);
			this.label1.TabIndex = 12;
			this.label1.Text = "Warning: This modifies your registry";
			// 
			// btn_shct_remove
			// 
			this.btn_shct_remove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
			this.btn_shct_remove.Location = new System.Drawing.Point(186, 40);
			this.btn_shct_remove.Name = "btn_shct_remove";
			this.btn_shct_remove.Size = new System.Drawing.Size(67, 23);
			this.btn_shct_remove.TabIndex = 17;
			this.btn_shct_remove.Text = "Remove";
			this.btn_shct_remove.Click += new System.EventHandler(this.btn_shct_remove_Click);
			// 
			// groupBox7
			// 
			this.groupBox7.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox7.Controls.Add(this.rad_dosave);
			this.groupBox7.Controls.Add(this.rad_dontsave);
			this.groupBox7.Controls.Add(this.chbx_exitunasked);
			this.groupBox7.Controls.Add(this.chbx_open_onstartup);
			this.groupBox7.Location = new System.Drawing.Point(0, 0);
			this.groupBox7.Name = "groupBox7";
			this.groupBox7.Size = new System.Drawing.Size(266, 112);
			this.groupBox7.TabIndex = 10;
			this.groupBox7.TabStop = false;
			this.groupBox7.Text = "Startup and Exit";
			// 
			// rad_dontsave
			// 
			this.rad_dontsave.Location = new System.Drawing.Point(32, 88);
			this.rad_dontsave.Name = "rad_dontsave";
			this.rad_dontsave.Size = new System.Drawing.Size(120, 16);
			this.rad_dontsave.TabIndex = 14;
			this.rad_dontsave.Text = "don\'t save todofile.";
			// 
			// chbx_exitunasked
			// 
			this.chbx_exitunasked.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.chbx_exitunasked.Location = new System.Drawing.Point(8, 30);
			this.chbx_exitunasked.Name = "chbx_exitunasked";
			this.chbx_exitunasked.Size = new System.Drawing.Size(256, 38);
			this.chbx_exitunasked.TabIndex = 12;
			this.chbx_exitunasked.Text = "Exit MyTodo without any save file dialog (if not exited manually) Thereby";
			this.chbx_exitunasked.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			this.chbx_exitunasked.CheckedChanged += new System.EventHandler(this.chbx_exitunasked_CheckedChanged);
			// 
			// tab_font
			// 
			this.tab_font.Controls.Add(this.groupBox5);
			this.tab_font.Controls.Add(this.grp_font);
			this.tab_font.Location = new System.Drawing.Point(4, 22);
			this.tab_font.Name = "tab_font";
			this.tab_font.Size = new System.Drawing.Size(266, 198);
			this.tab_font.TabIndex = 4;
			this.tab_font.Text = "Appearance";
			// 
			// grp_font
			// 
			this.grp_font.Controls.Add(this.btn_font_setdef);
			this.grp_font.Controls.Add(this.font_chbx2);
			this.grp_font.Controls.Add(this.font_chbx1);
			this.grp_font.Controls.Add(this.font_label3);
			this.grp_font.Controls.Add(this.font_set);
			this.grp_font.Location = new System.Drawing.Point(0, 0);
			this.grp_font.Name = "grp_font";
			this.grp_font.Size = new System.Drawing.Size(266, 128);
			this.grp_font.TabIndex = 36;
			this.grp_font.TabStop = false;
			this.grp_font.Text = "Using Font:";
			// 
			// btn_font_setdef
			// 
			this.btn_font_setdef.Location = new System.Drawing.Point(152, 24);
			this.btn_font_setdef.Name = "btn_font_setdef";
			this.btn_font_setdef.Size = new System.Drawing.Size(104, 24);
			this.btn_font_setdef.TabIndex = 39;
			this.btn_font_setdef.Text = "Set to default font";
			this.btn_font_setdef.Click += new System.EventHandler(this.btn_font_setdef_Click);
			// 
			// font_chbx2
			// 
			this.font_chbx2.Checked = true;
			this.font_chbx2.CheckState = System.Windows.Forms.CheckState.Checked;
			this.font_chbx2.Location = new System.Drawing.Point(24, 96);
			this.font_chbx2.Name = "font_chbx2";
			this.font_chbx2.TabIndex = 41;
			this.font_chbx2.Text = "Description";
			// 
			// font_chbx1
			// 
			this.font_chbx1.Checked = true;
			this.font_chbx1.CheckState = System.Windows.Forms.CheckState.Checked;
			this.font_chbx1.Location = new System.Drawing.Point(24, 72);
			this.font_chbx1.Name = "font_chbx1";
			this.font_chbx1.TabIndex = 40;
			this.font_chbx1.Text = "Treeview";
			// 
			// font_label3
			// 
			this.font_label3.Location = new System.Drawing.Point(8, 56);
			this.font_label3.Name = "font_label3";
			this.font_label3.Size = new System.Drawing.Size(120, 16);
			this.font_label3.TabIndex = 37;
			this.font_label3.Text = "Apply font for";
			// 
			// font_set
			// 
			this.font_set.Location = new System.Drawing.Point(8, 24);
			this.font_set.Name = "font_set";
			this.font_set.Size = new System.Drawing.Size(120, 24);
			this.font_set.TabIndex = 38;
			this.font_set.Text = "Change global font";
			this.font_set.Click += new System.EventHandler(this.font_set_Click);
			// 
			// button_cancel
			// 
			this.button_cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.button_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button_cancel.Location = new System.Drawing.Point(202, 232);
			this.button_cancel.Name = "button_cancel";
			this.button_cancel.Size = new System.Drawing.Size(72, 24);
			this.button_cancel.TabIndex = 2;
			this.button_cancel.Text = "Cancel";
			this.button_cancel.Click += new System.EventHandler(this.button_cancel_Click);
			// 
			// button_submit
			// 
			this.button_submit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.button_submit.Location = new System.Drawing.Point(2, 232);
			this.button_submit.Name = "button_submit";
			this.button_submit.Size = new System.Drawing.Size(72, 24);
			this.button_submit.TabIndex = 1;
			this.button_submit.Text = "OK";
			this.button_submit.Click += new System.EventHandler(this.button_submit_Click);
			// 
			// groupBox5
			// 
			this.groupBox5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox5.Controls.Add(this.btn_edit_fonts);
			this.groupBox5.Location = new System.Drawing.Point(0, 136);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(266, 56);
			this.groupBox5.TabIndex = 37;
			this.groupBox5.TabStop = false;
			this.groupBox5.Text = "Todo item priority and status";
			// 
			// btn_edit_fonts
			// 
			this.btn_edit_fonts.Location = new System.Drawing.Point(40, 20);
			this.btn_edit_fonts.Name = "btn_edit_fonts";
			this.btn_edit_fonts.Size = new System.Drawing.Size(200, 23);
			this.btn_edit_fonts.TabIndex = 0;
			this.btn_edit_fonts.Text = "Edit priority and status fonts/colors...";
			this.btn_edit_fonts.Click += new System.EventHandler(this.btn_edit_fonts_Click);
			// 
			// OptionsForm
			// 
			this.AcceptButton = this.button_submit;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.button_cancel;
			this.ClientSize = new System.Drawing.Size(274, 258);
			this.Controls.Add(this.button_cancel);
			this.Controls.Add(this.button_submit);
			this.Controls.Add(this.tabControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "OptionsForm";
			this.Text = "MyTodo settings";
			this.tabControl1.ResumeLayout(false);
			this.tab_general.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.tab_window.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.tab_settings.ResumeLayout(false);
			this.groupBox6.ResumeLayout(false);
			this.groupBox7.ResumeLayout(false);
			this.tab_font.ResumeLayout(false);
			this.grp_font.ResumeLayout(false);
			this.groupBox5.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public void WriteINI()
		{
		}

		public bool ReadINI()
		{
			return true;
		}

		private bool ToBool(string str)
		{
			// Expects a numeric string such as "0" or "1", and any non-zero number counts as true.
			// A word like "true" makes Convert.ToInt16 throw.
			return Convert.ToBoolean(Convert.ToInt16(str));
		}

		/// <summary>
		/// Writes "1" or "0", the form that ToBool reads back.
		/// </summary>
		private string ToString(bool var)
		{
			return "" + Convert.ToInt32(var);
		}

		private int ToInt(bool var)
		{
			// true gives 1 and false gives 0. This is used to build the FontSettings bit mask.
			return Convert.ToInt32(var);
		}

		public static string Font2String(Font dafont, bool showcharset)
		{
			// Passes round as false, so fractional sizes such as 8.25 are kept.
			return Font2String(dafont, showcharset, false);
		}

		public static string Font2String(Font dafont, bool showcharset, bool round)
		{
			string ret = "";
			double size = dafont.Size;
			
			// Math.Round rounds halves to even by default, so 8.5 becomes 8 and 9.5 becomes 10.
			if (round)
				size = Math.Round(size);
			
			// With round set, 8.25 becomes "8". Without it, "8.25" is written in
			// RunningConfig.NumberFormat.
			string sizestring = size.ToString(RunningConfig.NumberFormat);

			// Without the charset there are only three fields. String2Font would then read the
			// family name as the charset, fail, and return the default font.
			if (showcharset)
				ret = dafont.GdiCharSet + "; ";

			// The style is written with the enum's ToString, so combined styles come out as "Bold,
			// Italic". Enum.Parse in String2Font reads that form back.
			return ret + dafont.FontFamily.Name + "; " + sizestring + "; " + dafont.Style;
		}
		
		/// <summary>
		/// Expects the "charset; family; size; style" layout that Font2String writes when
		/// showcharset is true. Null, empty, too few fields or any parse error all fall back to
		/// RunningConfig.DefaultFont.
		/// </summary>
		public static System.Drawing.Font String2Font(string line)
		{
			// 0 - Charset
			// 1 - Familie
			// 2 - Size
			// 3 - Style-Bits
			Font ret = RunningConfig.DefaultFont;

			if (line != null && line.Length > 0)
			{
				try
				{
					string[] parts = line.Split(';');

					// The size is parsed with the same NumberFormat that Font2String writes with,
					// so the decimal separator matches whatever the system culture is.
					string ssize = parts[2].Trim();

					// The size is always read as points, whatever unit the written font used. Any
					// exception from a missing field, a bad number or an unknown style lands in
					// the empty catch.
					ret = new Font(parts[1].Trim(), 
									(float) Convert.ToDouble(ssize, RunningConfig.NumberFormat),
									(FontStyle) Enum.Parse(typeof(FontStyle), parts[3].Trim()),
									GraphicsUnit.Point,
									Convert.ToByte(parts[0].Trim()) );
				}
				catch
				{
				}
			}

			// After a failure, ret still holds the DefaultFont assigned before the try.
			return ret;
		}
	
		private void button_cancel_Click(object sender, System.EventArgs e)
		{
			// The picker is opened modelessly with Show, so it stays open unless it is closed
			// here.
			if (picker != null)
				picker.CloseForm();
			Close();
		}

		private void button_submit_Click(object sender, System.EventArgs e)
		{
			RunningConfig.MinimumExpanded = chbx_todo_minexp.Checked;
			// The checkbox is worded as "don't switch", so its value is the inverse of
			// AutoTabbing. UpdateForms inverts it back the same way.
			RunningConfig.AutoTabbing = ! chbx_todo_noswitch.Checked;
			RunningConfig.HideClosedTodoItems = chbx_hide_done_todos.Checked;
			RunningConfig.OpenLastUsedTodoList = chbx_open_onstartup.Checked;
			RunningConfig.ExitUnasked = chbx_exitunasked.Checked;
			// This is read even when unasked exit is off. If neither radio button was ever
			// checked, it stores false.
			RunningConfig.SaveOnUnaskedExit = rad_dosave.Checked;
			RunningConfig.AllowTabs = chbx_desc_allowtabs.Checked;
			// chbx_allow_minst is hidden (Visible = false), so this only writes back the value
			// UpdateForms loaded.
			RunningConfig.AllowMultipleInstances = chbx_allow_minst.Checked;
			// Bit 0 holds the Treeview checkbox and bit 1 the Description checkbox, so both
			// checked gives 1 | 2 = 3 and only Description gives 2. UpdateForms reads the same
			// bits back.
			RunningConfig.FontSettings = ToInt(font_chbx1.Checked) | (ToInt(font_chbx2.Checked) << 1);
			RunningConfig.TrayIconSingleClick = chbx_tray_single_click.Checked;
			RunningConfig.TrayIconAlwaysVisible = chbx_tray_alwaysvisible.Checked;
			// NewFont starts as RunningConfig.DefaultFont, so this changes nothing unless a font
			// was picked or reset.
			RunningConfig.DefaultFont = NewFont;
			// Colours and fonts are taken over only if the picker was opened. The arrays are
			// copied, so later edits in the picker do not reach the running config.
			if (picker != null)
			{
				RunningConfig.PriorityColors = (Color[]) picker.PriorityColors.Clone();
				RunningConfig.PriorityFonts = (Font[]) picker.PriorityFonts.Clone();
				RunningConfig.StatusColors = (Color[]) picker.StatusColors.Clone();
				RunningConfig.StatusFonts = (Font[]) picker.StatusFonts.Clone();
			}

			// LastUsedTodoList is updated only when a list is currently open.
			if (RunningConfig.CurrentList != null)
				RunningConfig.LastUsedTodoList = RunningConfig.CurrentList.FileName;

			RunningConfig.StartupWithWin = chbx_autostart.Checked;
			// The minimized box is stored even while it is disabled, so an old checked state
			// survives when autostart is off.
			RunningConfig.StartsUpHidden = chbx_autostartupminimized.Checked;

			WriteINI();

			// This is set before Close, so it is already true when the dialog returns.
			OKPressed = true;
			if (picker != null)
				picker.CloseForm();
			Close();
		}
		
		/// <summary>
		/// Uses the same enable rule as UpdateForms. The radio buttons keep their checked state
		/// while disabled.
		/// </summary>
		private void chbx_exitunasked_CheckedChanged(object sender, System.EventArgs e)
		{
			if (chbx_exitunasked.Checked)
			{
				rad_dosave.Enabled = true;
				rad_dontsave.Enabled = true;
			}
			else
			{
				rad_dosave.Enabled = false;
				rad_dontsave.Enabled = false;
			}
		}

		private void font_set_Click(object sender, System.EventArgs e)
		{
			fontDialog1.Font = NewFont;
			// The dialog result is not checked. On Cancel the dialog's Font keeps the value set
			// just above, so NewFont does not change.
			fontDialog1.ShowDialog();
			NewFont = fontDialog1.Font;
			// Shows a rounded size without the charset, for example "Using Font: Tahoma; 8;
			// Regular".
			grp_font.Text = "Using Font: " + Font2String(NewFont, false, true);

		}

		/// <summary>
		/// Refreshes the font caption each time focus enters the tab control.
		/// </summary>
		private void tabControl1_Enter(object sender, System.EventArgs e)
		{
			grp_font.Text = "Using Font: " + Font2String(NewFont, false, true);
		}

		private void btn_font_setdef_Click(object sender, System.EventArgs e)
		{
			// Takes DefaultConfig.DefaultFont rather than the running font. Like the font dialog,
			// it only stages the font in NewFont until OK.
			NewFont = DefaultConfig.DefaultFont;
			grp_font.Text = "Using Font: " + Font2String(NewFont, false, true);
		}

		private void btn_shct_assign_Click(object sender, System.EventArgs e)
		{
			// The registry is written at once. Pressing Cancel on this dialog afterwards does not
			// undo it.
			AssignTodo();
			// Only the two buttons follow; UpdateForms would undo the boxes changed so far.
			btn_shct_assign.Enabled = ! TodoAssigned();
			btn_shct_remove.Enabled = TodoAssigned();
		}

		private void btn_shct_remove_Click(object sender, System.EventArgs e)
		{
			RemoveTodo();
			btn_shct_assign.Enabled = ! TodoAssigned();
			btn_shct_remove.Enabled = TodoAssigned();
		}

		/// <summary>
		/// Reloads every control from RunningConfig, so calling it again drops any unsaved edits on
		/// the form. Setting chbx_exitunasked raises its CheckedChanged handler before the explicit
		/// radio-button block below runs.
		/// </summary>
		public void UpdateForms()
		{
			chbx_exitunasked.Checked = RunningConfig.ExitUnasked;
			chbx_hide_done_todos.Checked = RunningConfig.HideClosedTodoItems;
			chbx_open_onstartup.Checked = RunningConfig.OpenLastUsedTodoList;
			chbx_desc_allowtabs.Checked = RunningConfig.AllowTabs;
			chbx_allow_minst.Checked = RunningConfig.AllowMultipleInstances;
			chbx_todo_noswitch.Checked = !RunningConfig.AutoTabbing;
			chbx_tray_single_click.Checked = RunningConfig.TrayIconSingleClick;
			chbx_tray_alwaysvisible.Checked = RunningConfig.TrayIconAlwaysVisible;
			chbx_todo_minexp.Checked = RunningConfig.MinimumExpanded;

			//Autostart
			if (ShortCut.Get() != null)
			{
				chbx_autostart.Checked = true;
				// Any occurrence of "-hide" in the shortcut arguments counts as minimized.
				Match m = Regex.Match(ShortCut.arguments, @"\-hide");
				if (m.Success)
				{
					chbx_autostartupminimized.Checked = true;
				}
				else
				{
					chbx_autostartupminimized.Checked = false;
				}
			}
			else
			{
				// When a shortcut exists, the minimized box is enabled through
				// chbx_autostart_CheckedChanged once Checked becomes true.
				chbx_autostartupminimized.Enabled = false;
				chbx_autostart.Checked = false;
				chbx_autostartupminimized.Checked = false;
			}		


			// If unasked exit is off, neither radio button is set here and both stay disabled.
			if (RunningConfig.ExitUnasked)
			{
				rad_dosave.Enabled = true;
				rad_dontsave.Enabled = true;
				if (RunningConfig.SaveOnUnaskedExit)
				{
					// The two radio buttons share groupBox7, so checking one unchecks the other.
					rad_dosave.Checked = true;
				}
				else
				{
					rad_dontsave.Checked = true;
				}
			}
			else
			{
				rad_dosave.Enabled = false;
				rad_dontsave.Enabled = false;
			}

			// Assign and Remove are mutually exclusive, and both follow whether the .2do key
			// exists.
			btn_shct_assign.Enabled = ! TodoAssigned();
			btn_shct_remove.Enabled = TodoAssigned();

			// Only bits 0 and 1 are read, so a value of 1 checks Treeview alone and any higher
			// bits are ignored.
			font_chbx1.Checked = (RunningConfig.FontSettings & 1) != 0;
			font_chbx2.Checked = (RunningConfig.FontSettings & 2) != 0;
		}

		private void chbx_autostart_CheckedChanged(object sender, System.EventArgs e)
		{
			// Disabling the minimized box does not clear its Checked value.
			chbx_autostartupminimized.Enabled = chbx_autostart.Checked;
		}

		//read the String height
		public int GetStringHeight(string strMeasureString, System.Drawing.Font stringFont, 
							int nWidth, IntPtr hwnd)
		{
			int nHeight;
			// The Graphics object is made from the given window handle, so measuring uses that
			// window's device context. The using block disposes it.
			using (Graphics grfx = System.Drawing.Graphics.FromHwnd(hwnd))
			{
				SizeF stringSize = grfx.MeasureString(strMeasureString, stringFont, nWidth);

				// The height is truncated, not rounded, so 15.6 becomes 15. Text wraps at nWidth.
				nHeight = (int)stringSize.Height;
			}
			return nHeight;
		}

		public bool TodoAssigned()
		{
			RegistryKey key, s;

			key = Registry.ClassesRoot;

			s = key.OpenSubKey(".2do");

			if (s != null)
				return true;
			else
				return false;
		}

		public void AssignTodo()
		{
			try
			{
				RegistryKey key, s;

				key = Registry.ClassesRoot;

				if (key.OpenSubKey(".todo") != null)
					key.DeleteSubKeyTree(".todo");

				key.CreateSubKey(".2do");

				// The key is opened again with write access before its values are set.
				s = key.OpenSubKey(".2do", true);
				s.SetValue("", "todo.file");
				s.SetValue("Content Type", "application/todo");

				s.CreateSubKey("ShellNew");
				s = s.OpenSubKey("ShellNew", true);
				s.SetValue("FileName", "todos.2do");
			
				key.CreateSubKey("todo.file");
				s = key.OpenSubKey("todo.file", true);
				s.SetValue("", "Todo Liste");
				s.SetValue("BrowserFlags", 8);
				s.SetValue("EditFlags", 0);

			
				// CreateSubKey with a backslash path creates every missing key along it.
				key.CreateSubKey("todo.file\\shell\\open\\command");
				s = key.OpenSubKey("todo.file\\shell\\open\\command", true);
				// Both the executable path and %1 are quoted so that paths containing spaces are
				// passed as single arguments.
				s.SetValue("", "\"" + Application.ExecutablePath + "\" \"%1\"");

				key.CreateSubKey("todo.file\\DefaultIcon");
				s = key.OpenSubKey("todo.file\\DefaultIcon", true);
				// ",0" selects the first icon resource in the executable.
				s.SetValue("", Application.ExecutablePath + ",0");
			}
			catch (Exception e)
			{
				// Any registry error, such as missing write rights, is only shown to the user.
				// Keys written before the failure are left in place.
				MessageBox.Show(e + "");
			}
		}

		/// <summary>
		/// DeleteSubKeyTree throws if ".2do" is missing, and nothing here catches it. The Remove
		/// button is enabled only while the key exists.
		/// </summary>
		public void RemoveTodo()
		{
			RegistryKey key;
			key = Registry.ClassesRoot;

			//deletes ".2do"-Filetype
			key.DeleteSubKeyTree(".2do");
			
			//delete Shortcut
			if (key.OpenSubKey("todo.file") != null)
				key.DeleteSubKeyTree("todo.file");

			//old stuff
			if (key.OpenSubKey(".todo") != null)
				key.DeleteSubKeyTree(".todo");
		}

		/// <summary>
		/// One picker instance is reused for the life of this form. OK reads its arrays, and both
		/// OK and Cancel close it.
		/// </summary>
		private void btn_edit_fonts_Click(object sender, System.EventArgs e)
		{
			if (picker == null)
				picker = new ColorFontPickerForm();
			// Show is modeless, so this form stays usable while the picker is open. A second click
			// shows the same instance again.
			picker.Show();
		}
	}
}

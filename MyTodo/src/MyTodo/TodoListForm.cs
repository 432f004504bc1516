#region Using directives

using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Blue.Windows;

#endregion

namespace MyTodo
{
  //***********************************************
	public class TodoListForm : System.Windows.Forms.Form
	{
    /// <summary>
    /// Read from RunningConfig on every access, so it follows list switches and can be null.
    /// </summary>
    public TodoList     List{get{return RunningConfig.CurrentList;}}
		/// <summary>
		/// The setter uses the enum's numeric value as the combo index, while
		/// cmbx_imp_SelectedIndexChanged maps the index back by Enum.GetValues order. The two agree
		/// when PriorityType's values run 0, 1, 2… in declaration order.
		/// </summary>
		public PriorityType Importance
		{
			get {return MinImp;}
			set 
			{
				cmbx_imp.SelectedIndex = (int) value;
				MinImp = value;
			}
		}
    //****
    public void AddItem(TodoItem item)
    {
      // Doesn't check for duplicates or touch the rows; CheckForReminders calls ContainsItem first
      // and then ShowForm to rebuild.
      ReminderItems.Add(item);
    }//***
    
    //****
    public void RemoveItem(TodoItem item)
    {
      // ArrayList.Remove drops the first equal entry and does nothing if the item is absent.
      ReminderItems.Remove(item);

      int idx;
      int curr_index;

      // After the matching row is removed, the row now at the same position is selected, or the
      // previous one if the last row went. Example: with 3 rows, removing position 2 leaves Count
      // 2, equal to curr_index, so row 1 is selected. The break also ends the foreach, which can't
      // continue over a changed collection.
      foreach(ListViewItem lvt_item in lvt_reminder.Items)
      {
        idx = Convert.ToInt32(lvt_item.Tag);

        if(item.Index == idx)
        {
          curr_index = lvt_item.Index;

          lvt_reminder.Items.Remove(lvt_item);

          if(lvt_reminder.Items.Count <= 0)
            break;

          if(lvt_reminder.Items.Count == curr_index)
            curr_index--;

          lvt_reminder.Items[curr_index].Selected = true;

          break;
        }
      }//end of foreach
      SetTitle();
    }//end of remove
    //****
    public bool ContainsItem(TodoItem item)
    {
      return (ReminderItems.Contains(item));
    }//***
    //***********


    //***********
    private ArrayList ReminderItems = new ArrayList();
    //***********
    //******
    private TodoItem ItemByIndex(int idx)
    {
      ArrayList temp;

      // Must choose the same source as ShowAll so a row's tag resolves to the item it was built
      // from. Returns null when no item has that Index, for example in mode 1 when List is null.
      if(cmbx_display.SelectedIndex == 0)
        temp = this.ReminderItems;
      else
      {
        temp = new ArrayList();
        if (List != null)
          temp.AddRange(List.Items);
      }

      foreach(TodoItem item in temp)
      {
        if(item.Index == idx)
        {
          return item;
        }
      }
      return null;
    }//*****
    #region Constructor
    public TodoListForm()
		{
		//
		// Required for Windows Form Designer support
		//
			InitializeComponent();
			// InitializeComponent has to run first because later steps use the controls.
			HideForm();

      stickyWindow = new StickyWindow( this );
      stickyWindow.StickToScreen = true;

      // Sticker must exist before SetSysMenu, which reads Sticker.SticksToDesktop; Handle forces
      // the window handle to be created.
      Sticker = new FormGlue(this.Handle);
      SetSysMenu();

			// "high" is the default minimum importance. Setting it raises
			// cmbx_imp_SelectedIndexChanged, which sets MinImp and rebuilds the list.
			this.cmbx_imp.SelectedIndex = (int)PriorityType.High;
			TodoItem.ItemChanged += new TodoItemChangedEventHandler(TodoItem_DataChanged);
		}//******
    //******
    public void SetSysMenu()
    {
      // The label shows the action the entry will perform, based on the current glue state.
      string type = "Stick to Desktop";

      if(Sticker.SticksToDesktop)
        type = "Release from Desktop";

      // Resetting first keeps repeated calls, one after each toggle, from piling up entries.
      SystemMenu.ResetSystemMenu(this);//remove last items

			m_SystemMenu = SystemMenu.FromForm( this );
			// Both inserts go to position 0, so the entry ends up on top with the separator just
			// below it.
			m_SystemMenu.InsertSeparator(0);
			m_SystemMenu.InsertMenu(0, m_StickerID, type);

    }//*****

		//******
		public void HideForm()
		{
			this.Hide();
		}//******
    //******
    public void ShowForm()
    {
      // -1 means use the saved RunningConfig.ListDisplayType instead of a fixed mode.
      ShowForm(-1);
    }//*****
    //******
		public void ShowForm(int show)
		{
			// Stale rows are pruned before the mode is set; CheckList may hide the form, but Show
			// below displays it again.
			CheckList();
			this.Text = "Todolist - " + lvt_reminder.Items.Count + " Item(s)";

			if(show != -1)
				cmbx_display.SelectedIndex = show;
			else
				cmbx_display.SelectedIndex = RunningConfig.ListDisplayType;

			this.WindowState = FormWindowState.Normal;
			this.Show();
			this.Activate();
			// Rebuilds even when the mode was unchanged, because the SelectedIndexChanged handler
			// only runs on an actual change.
			ShowAll();
			CheckForms();
			if (lvt_reminder.Items.Count > 0) lvt_reminder.Items[0].Selected=true;
		}//******
		#endregion
    //********
    public const int WM_SYSCOMMAND = (int) WindowMessages.wmSysCommand;
    /// <summary>
    /// Command id of the inserted system-menu entry; WndProc compares WParam with it.
    /// </summary>
    private const int m_StickerID = 256;
    public const int SC_CLOSE = 0xF060;

    protected override void WndProc( ref Message m )
    {
	    if(m.Msg == WM_SYSCOMMAND)
			{
				Int32 command = m.WParam.ToInt32();
 
				// After toggling, the menu is rebuilt so its label matches the new state.
				if(command == m_StickerID)

				{
					if(Sticker.SticksToDesktop)
					  Sticker.ReleaseFromDesktop();
					else
						Sticker.StickToDesktop();

          SetSysMenu();
				}

        // Returning without calling base keeps the window from closing; it is only hidden.
        if (command == SC_CLOSE)
        {
          this.Hide();
          return;
        }
			}

      //allow StickyWindow to handle the messaage
      base.WndProc( ref m );
    }//****
    //*********
    //
    // Clean up any resources being used.
    //
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Persists the display mode that cmbx_display_SelectedIndexChanged stored.
				RunningConfig.SaveValue(ConfigType.ListDisplayType);

				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		//*********
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TodoListForm));
			this.cmbx_imp = new System.Windows.Forms.ComboBox();
			this.lab_imp = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.btn_complete = new System.Windows.Forms.Button();
			this.column_desc = new System.Windows.Forms.ColumnHeader();
			this.column_name = new System.Windows.Forms.ColumnHeader();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.ctx_details = new System.Windows.Forms.MenuItem();
			this.m_ctx_refresh = new System.Windows.Forms.MenuItem();
			this.btn_open = new System.Windows.Forms.Button();
			this.column_date = new System.Windows.Forms.ColumnHeader();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.lvt_reminder = new System.Windows.Forms.ListView();
			this.column_prior = new System.Windows.Forms.ColumnHeader();
			this.tooltip_rmd = new System.Windows.Forms.ToolTip(this.components);
			this.cmbx_display = new System.Windows.Forms.ComboBox();
			this.btn_reschedule = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// cmbx_imp
			// 
			this.cmbx_imp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbx_imp.Items.AddRange(new object[] {
																									"none",
																									"low",
																									"normal",
																									"high",
																									"urgent",
																									"immediate"});
			this.cmbx_imp.Location = new System.Drawing.Point(336, 0);
			this.cmbx_imp.Name = "cmbx_imp";
			this.cmbx_imp.Size = new System.Drawing.Size(120, 21);
			this.cmbx_imp.TabIndex = 26;
			this.cmbx_imp.Visible = false;
			this.cmbx_imp.SelectedIndexChanged += new System.EventHandler(this.cmbx_imp_SelectedIndexChanged);
			// 
			// lab_imp
			// 
			this.lab_imp.Location = new System.Drawing.Point(248, 0);
			this.lab_imp.Name = "lab_imp";
			this.lab_imp.Size = new System.Drawing.Size(88, 21);
			this.lab_imp.TabIndex = 25;
			this.lab_imp.Text = "Min. importance";
			this.lab_imp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lab_imp.Visible = false;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 21);
			this.label1.TabIndex = 22;
			this.label1.Text = "Display";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btn_complete
			// 
			this.btn_complete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom)));
			this.btn_complete.Enabled = false;
			this.btn_complete.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.btn_complete.Location = new System.Drawing.Point(368, 137);
			this.btn_complete.Name = "btn_complete";
			this.btn_complete.Size = new System.Drawing.Size(104, 22);
			this.btn_complete.TabIndex = 20;
			this.btn_complete.Text = "Set status...";
			this.btn_complete.Click += new System.EventHandler(this.btn_complete_Click);
			// 
			// column_desc
			// 
			this.column_desc.Text = "Description";
			this.column_desc.Width = 175;
			// 
			// column_name
			// 
			this.column_name.Text = "Name";
			this.column_name.Width = 120;
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																																								 this.ctx_details,
																																								 this.m_ctx_refresh});
			this.contextMenu1.Popup += new System.EventHandler(this.contextMenu1_Popup);
			// 
			// ctx_details
			// 
			this.ctx_details.Index = 0;
			this.ctx_details.Text = "Details";
			this.ctx_details.Click += new System.EventHandler(this.btn_open_Click);
			// 
			// m_ctx_refresh
			// 
			this.m_ctx_refresh.Index = 1;
			this.m_ctx_refresh.Shortcut = System.Windows.Forms.Shortcut.F5;
			this.m_ctx_refresh.Text = "Refresh List";
			this.m_ctx_refresh.Click += new System.EventHandler(this.m_ctx_refresh_Click);
			// 
			// btn_open
			// 
			this.btn_open.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btn_open.Enabled = false;
			this.btn_open.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.btn_open.Location = new System.Drawing.Point(0, 137);
			this.btn_open.Name = "btn_open";
			this.btn_open.Size = new System.Drawing.Size(104, 22);
			this.btn_open.TabIndex = 17;
			this.btn_open.Text = "Details";
			this.btn_open.Click += new System.EventHandler(this.btn_open_Click);
			// 
			// column_date
			// 
			this.column_date.Text = "Date";
			this.column_date.Width = 115;
			// 
			// timer1
			// 
			this.timer1.Enabled = true;
			this.timer1.Interval = 1000;
			this.timer1.Tick += new System.EventHandler(this.Timer1Tick);
			// 
			// lvt_reminder
			// 
			this.lvt_reminder.AllowColumnReorder = true;
			this.lvt_reminder.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lvt_reminder.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																																									 this.column_name,
																																									 this.column_date,
																																									 this.column_prior,
																																									 this.column_desc});
			this.lvt_reminder.ContextMenu = this.contextMenu1;
			this.lvt_reminder.FullRowSelect = true;
			this.lvt_reminder.HideSelection = false;
			this.lvt_reminder.LabelWrap = false;
			this.lvt_reminder.Location = new System.Drawing.Point(0, 22);
			this.lvt_reminder.MultiSelect = false;
			this.lvt_reminder.Name = "lvt_reminder";
			this.lvt_reminder.Size = new System.Drawing.Size(474, 113);
			this.lvt_reminder.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.lvt_reminder.TabIndex = 16;
			this.lvt_reminder.View = System.Windows.Forms.View.Details;
			this.lvt_reminder.DoubleClick += new System.EventHandler(this.lvt_reminder_DoubleClick);
			this.lvt_reminder.SelectedIndexChanged += new System.EventHandler(this.lvt_reminder_SelectedIndexChanged);
			this.lvt_reminder.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvt_reminder_ColumnClick);
			// 
			// column_prior
			// 
			this.column_prior.Text = "Priority";
			// 
			// tooltip_rmd
			// 
			this.tooltip_rmd.AutomaticDelay = 0;
			this.tooltip_rmd.AutoPopDelay = 0;
			this.tooltip_rmd.InitialDelay = 0;
			this.tooltip_rmd.ReshowDelay = 0;
			// 
			// cmbx_display
			// 
			this.cmbx_display.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbx_display.Items.AddRange(new object[] {
																										"Todos with active Reminder",
																										"Important Todos"});
			this.cmbx_display.Location = new System.Drawing.Point(48, 0);
			this.cmbx_display.Name = "cmbx_display";
			this.cmbx_display.Size = new System.Drawing.Size(184, 21);
			this.cmbx_display.TabIndex = 24;
			this.cmbx_display.SelectedIndexChanged += new System.EventHandler(this.cmbx_display_SelectedIndexChanged);
			// 
			// btn_reschedule
			// 
			this.btn_reschedule.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom)));
			this.btn_reschedule.Enabled = false;
			this.btn_reschedule.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.btn_reschedule.Location = new System.Drawing.Point(256, 137);
			this.btn_reschedule.Name = "btn_reschedule";
			this.btn_reschedule.Size = new System.Drawing.Size(104, 22);
			this.btn_reschedule.TabIndex = 21;
			this.btn_reschedule.Text = "Reschedule...";
			this.btn_reschedule.Click += new System.EventHandler(this.btn_reschedule_Click);
			// 
			// TodoListForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(474, 160);
			this.Controls.Add(this.cmbx_imp);
			this.Controls.Add(this.lab_imp);
			this.Controls.Add(this.cmbx_display);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btn_reschedule);
			this.Controls.Add(this.btn_complete);
			this.Controls.Add(this.btn_open);
			this.Controls.Add(this.lvt_reminder);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(470, 100);
			this.Name = "TodoListForm";
			this.Text = "Todolist";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.TodoListForm_Closing);
			this.ResumeLayout(false);

		}
		#endregion
    //****
    public void SetTitle()
    {
      int count = lvt_reminder.Items.Count;

      this.Text = "Todolist";
      if(count > 0)
        this.Text += " - " + count + " Item";

      if(count > 1)
        this.Text += "s";
    }//*****

    public void ClearList()
    {
      lvt_reminder.Items.Clear();
      ReminderItems.Clear();
      SetTitle();
    }//****

    //*****
    ///<summary>check if we have any reminders the user didn't see (reminders that have already been canceled and others crap)
    ///      -> reminder reached or list closed </summary>
    public void CheckList()
    {
      TodoItem item;
      bool show = false;

      // A row is dropped if its item can't be found, is no longer in ReminderItems, or has no
      // valid reminder. This runs in both modes. i-- makes the next pass check the row that
      // shifted into slot i.
      for(int i =0; i < lvt_reminder.Items.Count; i++)
      {
        item = ItemByIndex(Convert.ToInt32(lvt_reminder.Items[i].Tag));
        if(item == null || !ReminderItems.Contains(item) || !item.HasValidReminder)
        {
          lvt_reminder.Items.RemoveAt(i);
          i--;
          show = true;
        }
      }//end of for i

      if(show)
      {
        // A full rebuild follows any removal, so rows are regenerated from the mode's source.
        ShowAll();
        CheckForms();
      }

      // Hides whenever no reminders are tracked, regardless of display mode.
      if(ReminderItems.Count == 0)
      {
        HideForm();
      }
    }//******
    //*****
    public void ShowAll()
    {
      lvt_reminder.Items.Clear();

      DateTime date;
      Font font;
      Color color;
      string[] temp;

      // The same array is reused for every row, so each column is set for every item.
      string[] parameters = new string[4];
      ArrayList temp_items;

      if(cmbx_display.SelectedIndex == 0)
        temp_items = ReminderItems;
      else
      {
        temp_items = new ArrayList();
        if (List != null)
          temp_items.AddRange(List.Items);
      }

      foreach(TodoItem item in temp_items)
      {
        // Parsed as (mode 0 and no valid reminder) or invisible, so invisible items are skipped in
        // both modes.
        if (cmbx_display.SelectedIndex == 0 && !item.HasValidReminder || !item.IsVisible)
						continue;
											
        // Mode 1 keeps only items whose priority value is at least Importance.
        if (cmbx_display.SelectedIndex == 1 && item.Priority < Importance)
						continue;

				parameters[0] = item.Name;
				date = item.Date;

				// Builds "HH:mm:ss dd.MM.yyyy": hour 9, minute 5, second 7 give "09:05:07", day
				// and month pad the same way, and the year is not padded.
				parameters[1] = date.Hour.ToString("00")   + ":" +
					date.Minute.ToString("00") + ":" +
					date.Second.ToString("00") + " " +
					date.Day.ToString("00")    + "." +
					date.Month.ToString("00")  + "." +
					date.Year;
				parameters[2] = item.Priority.ToString();

				if(item.Description != null)
				{
					// Only the first line of the description is shown; TrimEnd also removes a
					// trailing '\r'.
					temp = item.Description.Split('\n');
					parameters[3] = temp[0].TrimEnd();
				}
				else
					parameters[3] = "";
				switch (item.Status)
				{
					case TodoStatus.Done:
						font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Strikeout);
						color = Color.Green;
						break;
					case TodoStatus.WontBeDone:
						font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Strikeout);
						color = Color.Blue;
						break;
					case TodoStatus.InProgress:
						font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Italic);
						color = Color.Turquoise;
						break;
					default:
						font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular);
						// Open items are colored by priority, indexing PriorityColors by the
						// enum's numeric value.
						color = RunningConfig.PriorityColors[(int) item.Priority];
						break;
				}													

				ListViewItem lvt_item = 
					new ListViewItem(parameters, 0, color, Color.White, font);
				// The item's Index is the key that ItemByIndex and the sort comparer use to find
				// the item again.
				lvt_item.Tag = item.Index;
				lvt_reminder.Items.Add(lvt_item);

			}//end of foreach
			
			SetTitle();
		}//*****
		
    //******
    private void btn_reschedule_Click(object sender, System.EventArgs e)
    {
      // Only reachable with a selection, because CheckForms disables the button otherwise.
      TodoItem item = ItemByIndex(Convert.ToInt32(this.lvt_reminder.SelectedItems[0].Tag));
      RescheduleForm form = new RescheduleForm(item);
      form.ShowDialog();
      if(form.DialogResult == DialogResult.OK)
      {
        // Refreshes the main list's detail view only when it shows this same item.
        if(RunningConfig.CurrentList.SelectedItem == item)
          RunningConfig.CurrentList.ShowCurrentItem();
        
        RunningConfig.CurrentList.HasChanged = true;
        lvt_reminder.Focus();
				
				// Drops the row if the new schedule no longer gives a valid reminder.
				CheckList();
        CheckForms();
      }
    }//*****

    //******
    private void btn_complete_Click(object sender, System.EventArgs e)
    {
      // Same flow as rescheduling: a modal dialog, then on OK a refresh, marking the list changed,
      // and pruning.
      TodoItem item = ItemByIndex(Convert.ToInt32(this.lvt_reminder.SelectedItems[0].Tag));
      CompleteForm form = new CompleteForm(item);
      form.ShowDialog();
      if(form.DialogResult == DialogResult.OK)
      {
        if(RunningConfig.CurrentList.SelectedItem == item)
          RunningConfig.CurrentList.ShowCurrentItem();
        
        RunningConfig.CurrentList.HasChanged = true;
        lvt_reminder.Focus();
				
				CheckList();
        CheckForms();
      }

    }//*****

    //******
    private void btn_open_Click(object sender, System.EventArgs e)
    {
      // Also wired to the context menu's Details entry.
      TodoItem item = ItemByIndex(Convert.ToInt32(this.lvt_reminder.SelectedItems[0].Tag));
      List.FocusItem(item);
    }//******
    //******
    private void CheckForms()
    {
      // Reschedule and status need any selection, and Details needs exactly one.
      if(lvt_reminder.SelectedItems.Count == 0)
      {
        btn_reschedule.Enabled = false;
        btn_complete.Enabled   = false;
      }
      else
      {
        btn_reschedule.Enabled = true;
        btn_complete.Enabled   = true;
      }
      if(lvt_reminder.SelectedItems.Count != 1)
      {
        btn_open.Enabled = false;
        return;
      }

      btn_open.Enabled = true;
    }//******
    //*********
    class ListViewItemComparer : IComparer 
    {
      private int col;
			private SortOrder sorder;
      public ListViewItemComparer()
      {
        col = 0;
      }

      public ListViewItemComparer( int column, SortOrder sorder)
      {
				col = column;
				this.sorder=sorder;
      }
			public int Compare(object x, object y)
			{

				ListViewItem a = (ListViewItem)x;
				ListViewItem b = (ListViewItem)y;

				int ret=0;

				// Date and priority are compared on the underlying items, because the date text
				// starts with the time and would not sort chronologically. Items are looked up in
				// CurrentList.Items, not ReminderItems.
				if( col == 1 || col == 2 )
				{
					TodoItem item1 = RunningConfig.CurrentList.Items.GetItemByIndex(Convert.ToInt32(a.Tag));
					TodoItem item2 = RunningConfig.CurrentList.Items.GetItemByIndex(Convert.ToInt32(b.Tag));

					if(col == 1) // Date 
						ret = System.DateTime.Compare(item1.Date, item2.Date);

					if(col == 2) //priority
						ret = (int) item1.Priority - (int) item2.Priority;
				}
				else
				{
					// Name and description are compared by their displayed text.
					ret = String.Compare( a.SubItems[col].Text, b.SubItems[col].Text );
				}

				if (sorder==SortOrder.Descending)
					return ret*-1;

				return ret;
			}
		}//******
		
		private void lvt_reminder_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			// Each header click flips the direction; assigning a new sorter makes the ListView
			// re-sort with it.
			if(lvt_reminder.Sorting == SortOrder.Ascending)
				lvt_reminder.Sorting = SortOrder.Descending;
			else
				lvt_reminder.Sorting = SortOrder.Ascending;
			this.lvt_reminder.ListViewItemSorter = new ListViewItemComparer(e.Column, lvt_reminder.Sorting);
		}
    //***********
    //***********
    private void TodoItem_DataChanged(object sender, TodoItemChangedEventArgs e)
    {
      //an important reminder change
      if(e.Property == TodoItemProperty.Reminder ||
         e.Property == TodoItemProperty.Date)
      {
        // The row is removed only in reminder mode. In important mode a lapsed reminder does not
        // remove the row, but the item leaves the reminder set so that it is shown when due again.
        if(cmbx_display.SelectedIndex == 0 &&
           !((TodoItem)sender).HasValidReminder)
          RemoveItem((TodoItem)sender);
        else if(!((TodoItem)sender).HasValidReminder)
          ReminderItems.Remove(sender);
      }

      //list changed
      if(e.Property == TodoItemProperty.Date ||
         e.Property == TodoItemProperty.all)
        ShowAll();
    }//******
    //******

    //******
    private void ctx_rmd_refresh_Click(object sender, System.EventArgs e)
    {
      ShowForm();
    }//******

    //******
    private void lvt_reminder_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      CheckForms();
    }//******
    //******
    private void lvt_reminder_DoubleClick(object sender, System.EventArgs e)
    {
      int item_index = Convert.ToInt32(lvt_reminder.SelectedItems[0].Tag);
      TodoItem item = ItemByIndex(item_index);
      if(item.MyNode == null)
      {
        MessageBox.Show("Todo entry doesn't exit anymore in the todolist","Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
        lvt_reminder.SelectedItems[0].Remove();
        SetTitle();
        return;
      }
      List.FocusItem(item);
    }//*****
    //******
    private void m_ctx_refresh_Click(object sender, System.EventArgs e)
    {
      // Prunes stale rows, rebuilds, then refreshes the buttons and the title.
      CheckList();
      ShowAll();
      CheckForms();
      SetTitle();
    }//*****
    //******
    private void RefreshItemFormat(ListViewItem item)
    {
      RefreshItemFormat(item, ItemByIndex(Convert.ToInt32(item.Tag)));
    }//******

    private void RefreshItemFormat(ListViewItem item, TodoItem temp_todo)
    {
      Font font;
      Color color;

      switch(temp_todo.Status)
      {
        case TodoStatus.Done:
          font  = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Strikeout);
          color = Color.Green;
          break;
        case TodoStatus.WontBeDone:
          font  = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Italic);
          color = Color.Blue;
          break;
        default:
          font  = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular);
          color = RunningConfig.PriorityColors[(int) temp_todo.Priority];
          break;
      }

      item.Font       = font;
      item.ForeColor  = color;
    }//*****
    //******
    private void cmbx_display_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      ShowAll();
      // The importance controls apply only to mode 1. The mode is stored in RunningConfig and
      // saved on dispose.
      this.cmbx_imp.Visible = (this.cmbx_display.SelectedIndex == 1);
      this.lab_imp.Visible  = (this.cmbx_display.SelectedIndex == 1);
			RunningConfig.ListDisplayType = this.cmbx_display.SelectedIndex;
    }
    
		private void cmbx_imp_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Maps the combo position to the enum member in declaration order.
			Importance = (PriorityType)Enum.GetValues(typeof(PriorityType)).GetValue(this.cmbx_imp.SelectedIndex);
			ShowAll();
		}//******
    //******
    private void Timer1Tick(object sender, System.EventArgs e)
    {
      // Interval is 1000 ms, so due reminders are picked up within about a second.
      CheckForReminders();
    }//******
    //******
    public void CheckForReminders()
    {
      if(RunningConfig.CurrentList == null)
        return;

      foreach(TodoItem item in RunningConfig.CurrentList.Items)
      {
        if(!item.HasValidReminder)
          continue;

        // Already-tracked items are skipped, so the form doesn't pop up again each tick. Each
        // newly due item calls ShowForm(0).
        if(!ContainsItem(item))
        {
          AddItem(item);
          ShowForm(0);
        }
      }
    }//*****

    //***********
    private void TodoListForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // Any other close (the title bar's close box under Mono) only hides the form as well;
      // MainController disposes it when the program ends.
      e.Cancel = true;
      this.Hide();
    }//***********
    //**********
    private void contextMenu1_Popup(object sender, System.EventArgs e)
    {
      // Details is hidden without a selection because its handler reads SelectedItems[0].
      if(lvt_reminder.SelectedItems.Count == 0)
      {
        ctx_details.Visible = false;
        return;
      }

      ctx_details.Visible = true;
    }
    //********

    #region TodoList MyMembers
    public FormGlue Sticker;
		private SystemMenu m_SystemMenu;
		private StickyWindow stickyWindow;
    #endregion

    #region TodoList MyElements
    /// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;


    /// <summary>
    /// Backing field for Importance and the threshold for mode 1.
    /// </summary>
    private PriorityType MinImp;

		private System.Windows.Forms.MenuItem m_ctx_refresh;
    private System.Windows.Forms.ComboBox cmbx_display;
    private System.Windows.Forms.ToolTip tooltip_rmd;
    private System.Windows.Forms.ColumnHeader column_prior;
    private System.Windows.Forms.ListView lvt_reminder;
    private System.Windows.Forms.Timer timer1;
    private System.Windows.Forms.ColumnHeader column_date;
    private System.Windows.Forms.Button btn_open;
    private System.Windows.Forms.ContextMenu contextMenu1;
    private System.Windows.Forms.ColumnHeader column_name;
    private System.Windows.Forms.ColumnHeader column_desc;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label lab_imp;
		private System.Windows.Forms.ComboBox cmbx_imp;
		private System.Windows.Forms.MenuItem ctx_details;
		private System.Windows.Forms.Button btn_complete;
    private System.Windows.Forms.Button btn_reschedule;
    #endregion
	}
}

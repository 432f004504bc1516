using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

namespace MyTodo
{
	/// <summary>
	/// Starts the program around the main window: settings, reminder window, plug-ins and the start arguments.
	/// </summary>
	public class MainController
	{
		public MainForm MyForm;
		public rapid.Plugins.PluginManager PluginManager;
		private bool StartHidden;

		public MainController(MainForm MyForm, CommandLine.Utility.Arguments Args)
		{
			this.MyForm = MyForm;
			if (Args["debug"] != null)
				RunningConfig.DebugLevel = Convert.ToInt32(Args["debug"]);
			RunningConfig.LoadConfig();
			Logger.Initialize(MyForm.statbar_log);

			MyForm.splitter1.SplitPosition = RunningConfig.SplitterPosition;
			MyForm.m_notifyicon.Visible = RunningConfig.TrayIconAlwaysVisible;

			MyForm.tview.AfterSelect += new TreeViewEventHandler(tview_AfterSelect);
			MyForm.tview.AfterLabelEdit += new NodeLabelEditEventHandler(tview_AfterLabelEdit);
			MyForm.todo_status.SelectedIndexChanged += new EventHandler(Panel_Changed);
			MyForm.todo_prior.SelectedIndexChanged += new EventHandler(Panel_Changed);
			MyForm.todo_rem.SelectedIndexChanged += new EventHandler(Panel_Changed);
			MyForm.todo_date.ValueChanged += new EventHandler(Panel_Changed);
			MyForm.todo_time.ValueChanged += new EventHandler(Panel_Changed);
			MyForm.todo_descbox.TextChanged += new EventHandler(Panel_Changed);
			MyForm.todo_descbox.FontChanged += new EventHandler(Descbox_FontChanged);
			MyForm.Load += new EventHandler(MyForm_Load);
			MyForm.Closed += new EventHandler(MyForm_Closed);

			TodoList.ListWindow = new TodoListForm();
			PluginManager = new rapid.Plugins.PluginManager(this);
			RunningConfig.LoadSections();

			StartHidden = Args["hide"] != null;
			string file = Args.LooseParameters.Length > 0 ? Args.LooseParameters[0] : null;
			if (file == null && RunningConfig.OpenLastUsedTodoList && File.Exists(RunningConfig.LastUsedTodoList))
				file = RunningConfig.LastUsedTodoList;
			if (file != null)
				NewList().Open(file);
		}

		/// <summary>
		/// Restores the window's size and state; under Mono a size set before Load leaves the description box unstretched.
		/// </summary>
		private void MyForm_Load(object sender, EventArgs e)
		{
			MyForm.Size = RunningConfig.MainWindowSize;
			MyForm.WindowState = RunningConfig.MainWindowState;
			if (StartHidden)
				MyForm.BeginInvoke(new MethodInvoker(HideForm));
		}

		/// <summary>
		/// The reminder window goes with the main window; disposing it keeps its display choice.
		/// </summary>
		private void MyForm_Closed(object sender, EventArgs e)
		{
			TodoList.ListWindow.Dispose();
		}

		/// <summary>
		/// Under Mono a new font gives the docked description box its first height back; a layout afterwards stretches it again.
		/// </summary>
		private void Descbox_FontChanged(object sender, EventArgs e)
		{
			if (MyForm.IsHandleCreated)
				MyForm.BeginInvoke(new MethodInvoker(MyForm.todo_descbox.Parent.PerformLayout));
		}

		public TodoList NewList()
		{
			return new TodoList(this);
		}

		public void ShowForm()
		{
			MyForm.Show();
			if (MyForm.WindowState == FormWindowState.Minimized)
				MyForm.WindowState = FormWindowState.Normal;
			MyForm.Activate();
			MyForm.m_notifyicon.Visible = RunningConfig.TrayIconAlwaysVisible;
		}

		/// <summary>
		/// Hides the main window; the tray icon brings it back.
		/// </summary>
		public void HideForm()
		{
			MyForm.Hide();
			MyForm.m_notifyicon.Visible = true;
		}

		/// <summary>
		/// Sorts the root items of the current list by name, reminder date or priority (highest first).
		/// </summary>
		public void SortProjects(Sorting Sort)
		{
			TodoList list = RunningConfig.CurrentList;
			if (list == null)
				return;
			ArrayList roots = new ArrayList();
			foreach (TodoItem item in list.Items)
				if (item.Parent == null)
					roots.Add(item);
			roots.Sort(new ProjectComparer(Sort));
			foreach (TodoItem item in roots)
			{
				list.Items.Remove(item);
				list.Items.Add(item);
			}
			list.HasChanged = true;
			list.RefreshList();
		}

		private class ProjectComparer : IComparer
		{
			private Sorting Sort;

			public ProjectComparer(Sorting Sort)
			{
				this.Sort = Sort;
			}

			public int Compare(object x, object y)
			{
				TodoItem a = (TodoItem)x;
				TodoItem b = (TodoItem)y;
				if (Sort == Sorting.ByReminder)
					return DateTime.Compare(a.Date, b.Date);
				if (Sort == Sorting.ByPriority)
					return (int)b.Priority - (int)a.Priority;
				return string.Compare(a.Name, b.Name);
			}
		}

		private void tview_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if (RunningConfig.CurrentList != null)
				RunningConfig.CurrentList.ShowCurrentItem();
			MyForm.CheckForms();
		}

		private void tview_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			if (RunningConfig.CurrentList != null)
				RunningConfig.CurrentList.LabelEdited((TodoItem)e.Node.Tag, e.Label);
		}

		/// <summary>
		/// A field of the panel was changed: the selected item takes the new value.
		/// </summary>
		private void Panel_Changed(object sender, EventArgs e)
		{
			TodoList list = RunningConfig.CurrentList;
			if (list == null || list.Showing || list.SelectedItem == null)
				return;
			TodoItem item = list.SelectedItem;
			if (sender == MyForm.todo_status)
				item.Status = (TodoStatus)MyForm.todo_status.SelectedIndex;
			else if (sender == MyForm.todo_prior)
				item.Priority = (PriorityType)MyForm.todo_prior.SelectedIndex;
			else if (sender == MyForm.todo_rem)
				item.Reminder = (ReminderType)MyForm.todo_rem.SelectedIndex;
			else if (sender == MyForm.todo_descbox)
				item.Description = MyForm.todo_descbox.Text;
			else
				item.Date = MyForm.todo_date.Value.Date + MyForm.todo_time.Value.TimeOfDay;
		}
	}
}

using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace MyTodo
{
	/// <summary>
	/// A todo list and its .todo file; the current list is shown in the main window's tree.
	/// </summary>
	public class TodoList
	{
		/// <summary>
		/// The reminder window.
		/// </summary>
		public static TodoListForm ListWindow;
		/// <summary>
		/// Raised with the list as sender each time a list becomes the current one.
		/// </summary>
		public static event EventHandler TodoListCreated;
		public static event EventHandler TodoListClosed;
		/// <summary>
		/// Raised when a file is read, with its archive, so plug-ins read their entries.
		/// </summary>
		public static event TodoListReadEventHandler TodoListRead;
		/// <summary>
		/// Raised before a file is written, with its archive, so plug-ins add their entries.
		/// </summary>
		public static event TodoListWriteEventHandler TodoListWrite;

		/// <summary>
		/// Every item of the list, sub-items too; the root items' order is the tree's.
		/// </summary>
		public TodoItemCollection Items = new TodoItemCollection();
		public bool HasChanged = false;
		public string FileName = "";
		private MainController Main;
		/// <summary>
		/// The item being named after it was made.
		/// </summary>
		private TodoItem NewNamed;
		/// <summary>
		/// Set while ShowCurrentItem fills the panel, so the panel's change events are ignored.
		/// </summary>
		public bool Showing = false;

		/// <summary>
		/// A temporary list that is read but never shown, as for an import.
		/// </summary>
		public TodoList()
		{
		}

		/// <summary>
		/// A list shown in the main window's tree.
		/// </summary>
		public TodoList(MainController Main)
		{
			this.Main = Main;
		}

		public bool IsTemporary
		{
			get { return Main == null; }
		}

		public TodoItem SelectedItem
		{
			get
			{
				if (IsTemporary || RunningConfig.CurrentList != this || Main.MyForm.tview.SelectedNode == null)
					return null;
				return (TodoItem)Main.MyForm.tview.SelectedNode.Tag;
			}
		}

		internal static void OnTodoListCreated(TodoList List)
		{
			if (TodoListCreated != null)
				TodoListCreated(List, EventArgs.Empty);
		}

		#region Files
		public bool Open()
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "Todo files (*.todo)|*.todo|All files (*.*)|*.*";
			if (dlg.ShowDialog() != DialogResult.OK)
				return false;
			return Open(dlg.FileName);
		}

		/// <summary>
		/// Reads the file; a list that is not temporary closes the current one and becomes current.
		/// </summary>
		public bool Open(string FileName)
		{
			if (!IsTemporary && RunningConfig.CurrentList != null && !RunningConfig.CurrentList.Close())
				return false;

			cs_Zip.ZipArchive archive;
			try
			{
				archive = new cs_Zip.ZipArchive(FileName);
				byte[] data = new byte[archive["data"].Length];
				archive["data"].Read(data, 0, data.Length);
				InterpretData(RunningConfig.FileEncoding.GetString(data));
			}
			catch (Exception e)
			{
				Logger.Add("Error reading " + FileName + ": " + e.Message, Logger.Verbosity.LOW);
				MessageBox.Show("Unable to read the Todofile " + FileName, "MyTodo", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			this.FileName = FileName;

			if (!IsTemporary)
			{
				RunningConfig.CurrentList = this;
				RunningConfig.LastUsedTodoList = FileName;
				RunningConfig.SaveValue(ConfigType.LastUsedTodoList);
				Main.MyForm.Text = "MyTodo - " + Path.GetFileName(FileName);
				RefreshList();
				Main.MyForm.CheckForms();
			}
			if (TodoListRead != null)
				TodoListRead(this, new DataReadEventArgs(FileFormat.Todo, archive, IsTemporary));
			archive.Close();
			HasChanged = false;
			Logger.Add("Todolist " + Path.GetFileName(FileName) + " opened");
			return true;
		}

		/// <summary>
		/// Saves to the list's file; a list without one asks for a name.
		/// </summary>
		public bool Save()
		{
			if (FileName == null || FileName.Length == 0)
				return SaveAs();
			Write(FileName, WritingType.Save, null);
			HasChanged = false;
			Logger.Add("Todolist saved as " + Path.GetFileName(FileName));
			return true;
		}

		public bool SaveAs()
		{
			string name = AskFileName();
			if (name == null)
				return false;
			Write(name, WritingType.SaveAs, null);
			FileName = name;
			HasChanged = false;
			if (!IsTemporary)
				Main.MyForm.Text = "MyTodo - " + Path.GetFileName(FileName);
			Logger.Add("Todolist saved as " + Path.GetFileName(FileName));
			return true;
		}

		/// <summary>
		/// Writes SubTree and its sub-items to a file of their own; an empty FileName asks for one.
		/// </summary>
		public bool Export(string FileName, TodoItem SubTree)
		{
			if (FileName == null || FileName.Length == 0)
				FileName = AskFileName();
			if (FileName == null)
				return false;
			Write(FileName, WritingType.Export, SubTree);
			Logger.Add("Tree exported to " + Path.GetFileName(FileName));
			return true;
		}

		private string AskFileName()
		{
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Filter = "Todo files (*.todo)|*.todo";
			dlg.DefaultExt = "todo";
			if (dlg.ShowDialog() != DialogResult.OK)
				return null;
			return dlg.FileName;
		}

		private void Write(string FileName, WritingType Type, TodoItem SubTree)
		{
			StringBuilder data = new StringBuilder();
			if (SubTree == null)
			{
				foreach (TodoItem item in Items)
					WriteItem(data, item, item.Parent == null ? -1 : item.Parent.Index);
			}
			else
				WriteTree(data, SubTree, -1);

			cs_Zip.ZipArchive archive = new cs_Zip.ZipArchive();
			byte[] bytes = RunningConfig.FileEncoding.GetBytes(data.ToString());
			archive["data"].Write(bytes, 0, bytes.Length);
			if (TodoListWrite != null)
				TodoListWrite(this, new DataWriteEventArgs(FileFormat.Todo, archive, Type, SubTree));
			archive.Save(FileName);
			archive.Close();
		}

		private void WriteTree(StringBuilder data, TodoItem Item, int Parent)
		{
			WriteItem(data, Item, Parent);
			foreach (TodoItem child in Item.Items)
				WriteTree(data, child, Item.Index);
		}

		/// <summary>
		/// One line: index, parent index, name, description, status, priority, reminder type, date and time, tab separated.
		/// </summary>
		private void WriteItem(StringBuilder data, TodoItem Item, int Parent)
		{
			data.Append(Item.Index + "\t" + Parent + "\t" + Escape(Item.Name) + "\t" + Escape(Item.Description) + "\t"
				+ (int)Item.Status + "\t" + (int)Item.Priority + "\t" + (int)Item.Reminder + "\t"
				+ Item.Date.ToString("yyyy-MM-dd\tHH:mm:ss", CultureInfo.InvariantCulture) + "\r\n");
		}

		private static string Escape(string Text)
		{
			return Text.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n");
		}

		private static string Unescape(string Text)
		{
			StringBuilder ret = new StringBuilder();
			for (int i = 0; i < Text.Length; i++)
			{
				if (Text[i] == '\\' && i + 1 < Text.Length)
				{
					i++;
					ret.Append(Text[i] == 't' ? '\t' : Text[i] == 'r' ? '\r' : Text[i] == 'n' ? '\n' : Text[i]);
				}
				else
					ret.Append(Text[i]);
			}
			return ret.ToString();
		}

		/// <summary>
		/// Reads the items of the data text; when the list has items already, the new ones are numbered after them.
		/// </summary>
		public void InterpretData(string Data)
		{
			TodoItemCollection loaded = new TodoItemCollection();
			foreach (string line in Data.Split('\n'))
			{
				string[] fields = line.TrimEnd('\r').Split('\t');
				if (fields.Length < 9)
					continue;
				TodoItem item = new TodoItem(this);
				item.Index = Convert.ToInt32(fields[0]);
				item.LoadedParent = Convert.ToInt32(fields[1]);
				item.Name = Unescape(fields[2]);
				item.Description = Unescape(fields[3]);
				item.Status = (TodoStatus)Convert.ToInt32(fields[4]);
				item.Priority = (PriorityType)Convert.ToInt32(fields[5]);
				item.Reminder = (ReminderType)Convert.ToInt32(fields[6]);
				item.Date = DateTime.ParseExact(fields[7] + " " + fields[8], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
				loaded.Add(item);
				if (item.Index > loaded.NextIndex)
					loaded.NextIndex = item.Index;
			}
			loaded.BuildTree();
			if (Items.Count > 0)
				Items.MergeWith(loaded);
			else
				Items = loaded;
			HasChanged = true;
		}

		/// <summary>
		/// Asks to save a changed list (unless Unasked), then closes it and empties the tree.
		/// </summary>
		public bool Close()
		{
			return Close(false);
		}

		public bool Close(bool Unasked)
		{
			if (!Unasked && HasChanged && !IsTemporary)
			{
				DialogResult res = MessageBox.Show("The todo list has changed. Do you want to save it?", "MyTodo",
					MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				if (res == DialogResult.Cancel || (res == DialogResult.Yes && !Save()))
					return false;
			}
			if (!IsTemporary)
			{
				Main.MyForm.tview.Nodes.Clear();
				ListWindow.ClearList();
				if (RunningConfig.CurrentList == this)
					RunningConfig.CurrentList = null;
				Main.MyForm.Text = "MyTodo";
				ShowCurrentItem();
				Main.MyForm.CheckForms();
			}
			if (TodoListClosed != null)
				TodoListClosed(this, EventArgs.Empty);
			return true;
		}
		#endregion

		#region Items
		public TodoItem NewItem(bool Project)
		{
			return NewItem(Project, false);
		}

		/// <summary>
		/// A new project, or a todo under the selected item (SameDepth: beside it), with its label in edit.
		/// </summary>
		public TodoItem NewItem(bool Project, bool SameDepth)
		{
			TodoItem parent = Project ? null : SelectedItem;
			if (SameDepth && parent != null)
				parent = parent.Parent;
			return NewItem(Project ? "New Project" : "New Todo", parent, true);
		}

		/// <summary>
		/// Adds an item under Parent (null: a root item); Edit selects it and begins editing its label.
		/// </summary>
		public TodoItem NewItem(string Name, TodoItem Parent, bool Edit)
		{
			TodoItem item = new TodoItem(this);
			item.Name = Name;
			item.Index = Items.NextIndex = Items.NextIndex + 1;
			item.Parent = Parent;
			Items.Add(item);
			if (Parent != null)
				Parent.Items.Add(item);
			HasChanged = true;
			if (IsTemporary)
				return item;

			TreeNodeCollection nodes = Parent == null ? Main.MyForm.tview.Nodes : (Parent.MyNode == null ? null : Parent.MyNode.Nodes);
			if (nodes != null)
			{
				item.MyNode = new TreeNode(Name);
				item.MyNode.Tag = item;
				nodes.Add(item.MyNode);
				item.RefreshNode();
				item.MyNode.EnsureVisible();
				if (Edit)
					Main.MyForm.tview.SelectedNode = item.MyNode;
			}
			Main.MyForm.CheckForms();
			if (Edit && item.MyNode != null)
			{
				NewNamed = item;
				Main.MyForm.Tree_RenameTodo(this, EventArgs.Empty);
			}
			return item;
		}

		/// <summary>
		/// Sets the name typed into a node's label; a new item's description gets the focus then.
		/// </summary>
		public void LabelEdited(TodoItem Item, string Label)
		{
			if (Label != null)
				Item.Name = Label;
			if (Item == NewNamed && RunningConfig.AutoTabbing)
				Main.MyForm.todo_descbox.Focus();
			NewNamed = null;
		}

		/// <summary>
		/// Deletes the selected item with its sub-items.
		/// </summary>
		public void DeleteItem()
		{
			TodoItem item = SelectedItem;
			if (item == null)
				return;
			if (item.MyNode != null)
				item.MyNode.Remove();
			item.Parent = null;
			Remove(item);
			HasChanged = true;
			ShowCurrentItem();
		}

		private void Remove(TodoItem Item)
		{
			foreach (TodoItem child in Item.Items)
				Remove(child);
			Items.Remove(Item);
			if (ListWindow != null && ListWindow.ContainsItem(Item))
				ListWindow.RemoveItem(Item);
			Item.Dispose();
		}

		/// <summary>
		/// Makes Moving a sub-item of Target; never into Moving's own sub-tree.
		/// </summary>
		public void EnterItem(TodoItem Moving, TodoItem Target)
		{
			for (TodoItem item = Target; item != null; item = item.Parent)
				if (item == Moving)
					return;
			Moving.Parent = Target;
			Target.Items.Add(Moving);
			Items.Remove(Moving);
			Items.Add(Moving);
			HasChanged = true;
			RefreshList();
			FocusItem(Moving);
		}

		/// <summary>
		/// Rebuilds the tree from the items and applies the font and tab settings to the tree and the description.
		/// </summary>
		public void RefreshList()
		{
			if (IsTemporary)
				return;
			TreeView tview = Main.MyForm.tview;
			TodoItem selected = SelectedItem;
			tview.Font = (RunningConfig.FontSettings & 1) != 0 ? RunningConfig.DefaultFont : DefaultConfig.DefaultFont;
			tview.ItemHeight = tview.Font.Height + 3;
			Main.MyForm.todo_descbox.Font = (RunningConfig.FontSettings & 2) != 0 ? RunningConfig.DefaultFont : DefaultConfig.DefaultFont;
			Main.MyForm.todo_descbox.AcceptsTab = RunningConfig.AllowTabs;
			tview.BeginUpdate();
			tview.Nodes.Clear();
			foreach (TodoItem item in Items)
			{
				if (item.ParentTodoList != this)
				{
					// items taken over from another list, as by an import
					item.ParentTodoList = this;
					HasChanged = true;
				}
				if (item.Parent == null)
					AddNode(tview.Nodes, item);
			}
			if (!RunningConfig.MinimumExpanded)
				tview.ExpandAll();
			tview.EndUpdate();
			if (selected != null && selected.MyNode != null)
				tview.SelectedNode = selected.MyNode;
			ShowCurrentItem();
		}

		private void AddNode(TreeNodeCollection Nodes, TodoItem Item)
		{
			Item.MyNode = null;
			if (!Item.IsVisible)
				return;
			TreeNode node = new TreeNode(Item.Name);
			node.Tag = Item;
			Nodes.Add(node);
			Item.MyNode = node;
			Item.RefreshNode();
			foreach (TodoItem child in Item.Items)
				AddNode(node.Nodes, child);
		}

		/// <summary>
		/// Shows the selected item's fields in the main window's panel; with MinimumExpanded only its project stays expanded.
		/// </summary>
		public void ShowCurrentItem()
		{
			if (IsTemporary)
				return;
			MainForm form = Main.MyForm;
			TodoItem item = SelectedItem;
			Showing = true;
			if (item == null)
			{
				form.todo_descbox.Text = "";
				form.todo_status.SelectedIndex = 0;
				form.todo_prior.SelectedIndex = 0;
				form.todo_rem.SelectedIndex = 0;
			}
			else
			{
				form.todo_status.SelectedIndex = (int)item.Status;
				form.todo_prior.SelectedIndex = (int)item.Priority;
				form.todo_rem.SelectedIndex = (int)item.Reminder;
				form.todo_date.Value = item.Date;
				form.todo_time.Value = item.Date;
				form.todo_descbox.Text = item.Description;
				if (RunningConfig.MinimumExpanded && item.MyNode != null)
				{
					TreeNode project = item.MyNode;
					while (project.Parent != null)
						project = project.Parent;
					foreach (TreeNode node in form.tview.Nodes)
						if (node != project)
							node.Collapse();
					item.MyNode.EnsureVisible();
				}
			}
			Showing = false;
		}

		/// <summary>
		/// Selects the item in the main tree and brings the main window up.
		/// </summary>
		public void FocusItem(TodoItem Item)
		{
			if (IsTemporary)
				return;
			Main.ShowForm();
			if (Item.MyNode != null)
			{
				Main.MyForm.tview.SelectedNode = Item.MyNode;
				Item.MyNode.EnsureVisible();
			}
			Main.MyForm.tview.Focus();
		}
		#endregion
	}
}

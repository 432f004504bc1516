using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace MyTodo.Tests
{
	/// <summary>
	/// Todo list files: the File menu's New, Open, Save, Save as, Close, Quit, Import > Tree and Export > Selected tree.
	/// </summary>
	public class ListTests : IDisposable
	{
		MainForm Main;
		/// <summary>
		/// A record such as "closed;created;read True False;": a read entry shows whether the
		/// archive has a "data" entry and whether it is an import, and a write entry shows the
		/// write type and the subtree name, if any.
		/// </summary>
		string Events = "";

		public ListTests()
		{
			Main = TestHelper.Start();
			TodoList.TodoListCreated += new EventHandler(Created);
			TodoList.TodoListClosed += new EventHandler(Closed);
			TodoList.TodoListRead += new TodoListReadEventHandler(Read);
			TodoList.TodoListWrite += new TodoListWriteEventHandler(Written);
		}

		public void Dispose()
		{
			// A new delegate for the same method on the same instance equals the one added in the
			// constructor, so this removes that one.
			TodoList.TodoListCreated -= new EventHandler(Created);
			TodoList.TodoListClosed -= new EventHandler(Closed);
			TodoList.TodoListRead -= new TodoListReadEventHandler(Read);
			TodoList.TodoListWrite -= new TodoListWriteEventHandler(Written);
			// The quit test leaves the form already disposed.
			if (!Main.IsDisposed)
				TestHelper.Stop(Main);
			RunningConfig.CurrentList = null;
			TodoList.ListWindow.Dispose();
			RunningConfig.LoadConfig();
		}

		void Created(object sender, EventArgs e) { Events += "created;"; }
		void Closed(object sender, EventArgs e) { Events += "closed;"; }
		void Read(object sender, DataReadEventArgs e)
		{
			Events += "read " + ((cs_Zip.ZipArchive)e.Data).Contains("data") + " " + e.IsImport + ";";
		}
		void Written(object sender, DataWriteEventArgs e)
		{
			Events += "write " + e.WriteType + " " + (e.SubTree == null ? "" : e.SubTree.Name) + ";";
		}

		/// <summary>
		/// Answers the next modal dialogs in turn: a string is typed into a file dialog and accepted,
		/// a DialogResult closes a message box or a file dialog with that result.
		/// </summary>
		static void Reply(params object[] Replies)
		{
			// next counts the replies used so far; last is the dialog answered most recently, so a
			// form that stays open while closing is not answered twice.
			int next = 0;
			Form last = null;
			Timer timer = new Timer();
			// Polls every 200 ms; the timer runs on the UI thread and keeps ticking inside the
			// message loop of each modal dialog.
			timer.Interval = 200;
			timer.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
				{
					if (!f.Modal || f == last)
						continue;
					last = f;
					object reply = Replies[next++];
					// The timer stops once the last reply has been taken.
					if (next == Replies.Length)
						timer.Stop();
					if (reply is DialogResult)
					{
						// Setting DialogResult on a modal form closes it with that result.
						f.DialogResult = (DialogResult)reply;
						return;
					}
					// The name is typed into the combo box without a "*." pattern, then Open or
					// Save is pressed to accept it.
					foreach (Control c in f.Controls)
						if (c.GetType() == typeof(ComboBox) && c.Text.IndexOf("*.") < 0)
							c.Text = (string)reply;
					foreach (Control c in f.Controls)
						if (c is Button && (c.Text == "Open" || c.Text == "Save"))
						{
							((Button)c).PerformClick();
							return;
						}
				}
			};
			timer.Start();
		}

		static string NewFile(string Name)
		{
			string file = TestHelper.TempFile(Name);
			// Deleting the file first means the save dialog meets no existing file, and
			// File.Exists checks later prove that a write took place.
			File.Delete(file);
			return file;
		}

		/// <summary>A new current list: a project with a todo and a sub-todo, and a second project.</summary>
		TodoList Build()
		{
			TestHelper.Call(Main, "m_todo_new_Click");
			TodoList list = RunningConfig.CurrentList;
			TodoItem project = list.NewItem("Project", null, false);
			TodoItem todo = list.NewItem("Todo", project, false);
			list.NewItem("Sub", todo, false);
			list.NewItem("Second", null, false);
			return list;
		}

		[Fact]
		public void NewMakesAnEmptyCurrentList()
		{
			TestHelper.Call(Main, "m_todo_new_Click");
			Assert.NotNull(RunningConfig.CurrentList);
			Assert.Equal(0, RunningConfig.CurrentList.Items.Count);
			Assert.Equal("MyTodo - New Todo file", Main.Text);
			Assert.True(Main.tview.Enabled);
			Assert.Equal("created;", Events);
		}

		[Fact]
		public void SaveAsksForANameAndWritesThePlugInsEntriesInTheSameFile()
		{
			TodoList list = Build();
			string file = NewFile("save.todo");
			Reply(file);
			TestHelper.Call(Main, "m_todo_save_Click");
			Assert.Equal(file, list.FileName);
			Assert.False(list.HasChanged);
			Assert.Equal("MyTodo - save.todo", Main.Text);
			Assert.Equal("Todolist saved as save.todo", Main.statbar_log.Text);
			cs_Zip.ZipArchive archive = new cs_Zip.ZipArchive(file);
			// The plug-in's postits entry is written into the same archive, after data.
			Assert.Equal(new string[] {"data", "postits"}, archive.EntryNames);

			// a list with a file is saved there without asking
			list.Items[0].Name = "Renamed";
			TestHelper.Call(Main, "m_todo_save_Click");
			// The data entry is decoded with the configured file encoding to find the new name.
			Assert.Contains("Renamed", RunningConfig.FileEncoding.GetString(((MemoryStream)new cs_Zip.ZipArchive(file)["data"]).ToArray()));
			// The first save asks for a name and is logged as SaveAs; the second is a plain Save.
			Assert.Equal("created;write SaveAs ;write Save ;", Events);
		}

		[Fact]
		public void OpenReadsEveryFieldBackFromTheDialogOrADroppedFile()
		{
			TodoList list = Build();
			TodoItem todo = list.Items[1];
			// The text holds a line break, a tab, a literal backslash followed by n, and non-ASCII
			// characters, all of which must come back unchanged.
			todo.Description = "Line one\r\nLine two\twith a tab and \\n, \u00e4\u00f6\u00fc \u20ac";
			todo.Name = "Caf\u00e9\tbar";
			todo.Status = TodoStatus.Pending;
			todo.Priority = PriorityType.Urgent;
			todo.Reminder = ReminderType.Weekly;
			todo.Date = new DateTime(2099, 2, 3, 4, 5, 6);
			string file = NewFile("open.todo");
			list.FileName = file;
			list.Save();
			// Cleared so that only the events of the open are recorded.
			Events = "";

			Reply(file);
			TestHelper.Call(Main, "m_todo_open_Click");
			TodoList opened = RunningConfig.CurrentList;
			Assert.NotSame(list, opened);
			Assert.Equal("MyTodo - open.todo", Main.Text);
			// Opening closes the old list, creates the new one and then reads the archive: True
			// means the data entry is present, and False means this is not an import.
			Assert.Equal("closed;created;read True False;", Events);
			Assert.False(opened.HasChanged);
			Assert.Equal(4, opened.Items.Count);
			TodoItem back = opened.Items[1];
			Assert.Equal(todo.Name, back.Name);
			Assert.Equal(todo.Description, back.Description);
			Assert.Equal(TodoStatus.Pending, back.Status);
			Assert.Equal(PriorityType.Urgent, back.Priority);
			Assert.Equal(ReminderType.Weekly, back.Reminder);
			Assert.Equal(todo.Date, back.Date);
			Assert.Same(opened.Items[0], back.Parent);
			Assert.Same(back, opened.Items[2].Parent);
			// The two roots, Project and Second, have nodes as soon as the file is open.
			Assert.Equal(2, Main.tview.Nodes.Count);
			Assert.Same(back.MyNode, opened.Items[2].MyNode.Parent);

			TestHelper.Call(Main, "m_todo_new_Click");
			DataObject drop = new DataObject(DataFormats.FileDrop, new string[] {file});
			typeof(MainForm).GetMethod("todo_dragdrop", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(Main, new object[] {Main.tview, new DragEventArgs(drop, 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move)});
			Assert.Equal(file, RunningConfig.CurrentList.FileName);
			Assert.Equal(4, RunningConfig.CurrentList.Items.Count);
		}

		[Fact]
		public void ACancelledDialogOrARefusedCloseLeavesTheCurrentListAlone()
		{
			TodoList list = Build();
			string file = NewFile("kept.todo");
			list.FileName = file;
			list.Save();
			list.Items[0].Name = "Changed";
			Events = "";

			// Cancelling the file dialog of Open, then Open's save question, then New's save
			// question all keep the list, its changes and its nodes, and no event fires.
			Reply(DialogResult.Cancel);
			TestHelper.Call(Main, "m_todo_open_Click");
			// a file, then Cancel to the save question of the current list
			Reply(file, DialogResult.Cancel);
			TestHelper.Call(Main, "m_todo_open_Click");
			Reply(DialogResult.Cancel);
			TestHelper.Call(Main, "m_todo_new_Click");
			Assert.Same(list, RunningConfig.CurrentList);
			Assert.Equal(2, Main.tview.Nodes.Count);
			Assert.True(list.HasChanged);
			Assert.Equal("", Events);
		}

		[Fact]
		public void SaveAsWritesToTheNewNameAndKeepsIt()
		{
			TodoList list = Build();
			list.FileName = NewFile("first.todo");
			list.Save();
			string file = NewFile("second.todo");
			Reply(file);
			TestHelper.Call(Main, "m_todo_saveas_Click");
			Assert.Equal(file, list.FileName);
			Assert.True(File.Exists(file));
			Assert.Equal("MyTodo - second.todo", Main.Text);
			Assert.EndsWith("write SaveAs ;", Events);
		}

		[Fact]
		public void CloseAsksToSaveAChangedListAndDisablesTheTree()
		{
			TodoList list = Build();
			string file = NewFile("close.todo");
			list.FileName = file;
			Reply(DialogResult.Cancel);
			TestHelper.Call(Main, "m_todo_close_Click");
			Assert.Same(list, RunningConfig.CurrentList);
			// Cancel keeps the list open and writes nothing.
			Assert.False(File.Exists(file));

			Reply(DialogResult.Yes);
			// Yes saves to the list's FileName and then closes it: the tree is cleared and
			// disabled, Save is disabled and the title loses the file name.
			TestHelper.Call(Main, "m_todo_close_Click");
			Assert.True(File.Exists(file));
			Assert.Null(RunningConfig.CurrentList);
			Assert.Equal(0, Main.tview.Nodes.Count);
			Assert.False(Main.tview.Enabled);
			Assert.False(Main.m_todo_save.Enabled);
			Assert.Equal("MyTodo", Main.Text);
			Assert.EndsWith("closed;", Events);

			// No closes without writing
			list = Build();
			list.Items[0].Name = "Unsaved";
			Reply(DialogResult.No);
			TestHelper.Call(Main, "m_todo_close_Click");
			Assert.Null(RunningConfig.CurrentList);
		}

		[Fact]
		public void QuitAsksTheSameQuestionCancelKeepsTheProgramAndTheEndOfSessionFollowsTheSettings()
		{
			TodoList list = Build();
			list.FileName = NewFile("quit.todo");
			Reply(DialogResult.Cancel);
			// Menu exit and tray exit both ask the save question, and Cancel keeps the form and
			// the list.
			TestHelper.Call(Main, "m_todo_exit_Click");
			Assert.True(Main.Visible);
			Reply(DialogResult.Cancel);
			TestHelper.Call(Main, "ctx_tray_exit_Click");
			Assert.True(Main.Visible);
			Assert.Same(list, RunningConfig.CurrentList);

			// "exit without asking", "save todofile": saved and closed unasked
			RunningConfig.ExitUnasked = true;
			RunningConfig.SaveOnUnaskedExit = true;
			// The message with id 0x11 is sent straight to WndProc; with both settings on, the
			// list is saved to its file and closed without a dialog.
			typeof(MainForm).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(Main, new object[] {Message.Create(Main.Handle, 0x11, IntPtr.Zero, IntPtr.Zero)});
			Assert.True(File.Exists(list.FileName));
			Assert.Null(RunningConfig.CurrentList);
			// With no list open, nothing is asked, and exit disposes the form.
			TestHelper.Call(Main, "m_todo_exit_Click");
			Assert.True(Main.IsDisposed);
		}

		[Fact]
		public void ImportAddsTheTreeRenumberedUnderItsParentsAndShowsItAtOnce()
		{
			TodoList source = Build();
			string file = NewFile("import.todo");
			source.FileName = file;
			source.Save();
			TestHelper.Call(Main, "m_todo_new_Click");
			TodoList list = RunningConfig.CurrentList;
			list.NewItem("Mine", null, false);
			// Cleared so the later HasChanged assertion shows that the import marks the list as
			// changed.
			list.HasChanged = false;
			Events = "";

			Reply(file);
			TestHelper.Call(Main, "m_import_todo_Click");
			Assert.Same(list, RunningConfig.CurrentList);
			// Import reads the same kind of archive with IsImport true, and no list is created or
			// closed.
			Assert.Equal("read True True;", Events);
			Assert.True(list.HasChanged);
			Assert.Equal(5, list.Items.Count);
			TodoItem project = list.Items[1], todo = list.Items[2], sub = list.Items[3];
			// Indices are 1-based: Mine keeps 1 and the four imported items take 2 to 5.
			Assert.Equal(new int[] {2, 3, 4, 5}, new int[] {project.Index, todo.Index, sub.Index, list.Items[4].Index});
			Assert.Same(project, todo.Parent);
			Assert.Same(todo, sub.Parent);
			Assert.Same(list, sub.ParentTodoList);
			// Mine, Project and Second are the three roots.
			Assert.Equal(3, Main.tview.Nodes.Count);
			Assert.Same(todo.MyNode, sub.MyNode.Parent);

			// written back, the parents follow the new numbers
			list.FileName = NewFile("merged.todo");
			list.Save();
			TodoList back = new TodoList();
			back.Open(list.FileName);
			Assert.Equal("Sub", back.Items[3].Name);
			Assert.Equal("Todo", back.Items[3].Parent.Name);
		}

		[Fact]
		public void ExportWritesTheSelectedTreeThatOpensAsAList()
		{
			TodoList list = Build();
			Main.tview.SelectedNode = list.Items[1].MyNode;
			string file = NewFile("export.todo");
			Reply(file);
			TestHelper.Call(Main, "m_export_tree_Click");
			Assert.EndsWith("write Export Todo;", Events);
			// Exporting does not give the list a file name.
			Assert.Equal("", list.FileName);

			TodoList exported = new TodoList();
			exported.Open(file);
			Assert.Equal(2, exported.Items.Count);
			Assert.Equal("Todo", exported.Items[0].Name);
			Assert.Null(exported.Items[0].Parent);
			Assert.Same(exported.Items[0], exported.Items[1].Parent);
		}
	}
}

/*
 * Exercises the main tree through the form's own handlers on a new empty list made in the
 * constructor, reaching private handlers by reflection. The helpers stand in for user input. Label
 * types into the in-place label editor, Key and ProcessCmdKey send keys, and Drop replays a
 * drag-over followed by a drop. Tree flattens the visible nodes into one string, so a whole shape
 * can be compared in a single assertion.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace MyTodo.Tests
{
	/// <summary>
	/// Items in the main tree: add, rename, delete, the properties panel, colours, moves, drag and drop, refresh, sort.
	/// </summary>
	public class ItemTests : IDisposable
	{
		MainForm Main;
		TodoList List;

		public ItemTests()
		{
			Main = TestHelper.Start();
			TestHelper.Call(Main, "m_todo_new_Click");
			List = RunningConfig.CurrentList;
		}

		public void Dispose()
		{
			TestHelper.Stop(Main);
			TodoList.ListWindow.Dispose();
			// the settings the tests changed
			RunningConfig.LoadConfig();
		}

		static object Run(object Target, string Method, params object[] Args)
		{
			// Finds a non-public instance method by name alone, so the name must not be overloaded
			// among such methods, or GetMethod throws AmbiguousMatchException.
			return Target.GetType().GetMethod(Method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Target, Args);
		}

		/// <summary>Types Text into the label being edited and presses Key there.</summary>
		void Label(string Text, Keys Key)
		{
			// While a label is being edited, the text box searched for here is a visible child of
			// tview; only visible ones are used.
			foreach (Control c in Main.tview.Controls)
				if (c is TextBox && c.Visible)
				{
					c.Text = Text;
					// OnKeyDown is protected on Control, so it is invoked by reflection to deliver
					// Enter or Escape as if the key were pressed in the box.
					typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] {new KeyEventArgs(Key)});
				}
			// Lets the messages queued by ending the edit run, so the name and focus checks that
			// follow see the result.
			Application.DoEvents();
		}

		void Key(Keys Keys)
		{
			Run(Main, "p_tview_KeyDown", Main.tview, new KeyEventArgs(Keys));
		}

		void Select(TodoItem Item)
		{
			Main.tview.SelectedNode = Item.MyNode;
		}

		/// <summary>Drags Moving over Target (null: the empty space below the nodes) and drops it there.</summary>
		void Drop(TodoItem Moving, TodoItem Target)
		{
			// With no target, the point is 2 pixels in from the left and 4 above the bottom of the
			// client area, which lies below the last node in these small trees.
			Rectangle r = Target == null ? new Rectangle(2, Main.tview.ClientSize.Height - 4, 0, 0) : Target.MyNode.Bounds;
			// DragEventArgs carries screen coordinates, so the client point is converted; the
			// offset of 2 keeps it inside the target node's bounds.
			Point p = Main.tview.PointToScreen(new Point(r.X + 2, r.Y + 2));
			DragEventArgs e = new DragEventArgs(new DataObject(Moving.MyNode), 0, p.X, p.Y, DragDropEffects.Move, DragDropEffects.Move);
			// The same event args go through the drag-over handler first, so whatever it sets on
			// them is in place when the drop handler runs.
			Run(Main, "todo_dragover", Main.tview, e);
			Run(Main, "todo_dragdrop", Main.tview, e);
		}

		string Tree(TreeNodeCollection Nodes)
		{
			string s = "";
			foreach (TreeNode n in Nodes)
				s += n.Text + (n.Nodes.Count > 0 ? "(" + Tree(n.Nodes) + ")" : "") + ";";
			return s;
		}

		[Fact]
		public void NewItemsAreNamedInTheTreeThenTheDescriptionHasTheFocus()
		{
			Main.Tree_AddProject(Main, EventArgs.Empty);
			TodoItem project = List.SelectedItem;
			// A new project starts in label editing, and Delete stays disabled meanwhile, so the
			// Del key acts on the label text and not on the item.
			Assert.True(project.MyNode.IsEditing);
			Assert.False(Main.ctx_todo_del.Enabled);
			Label("Home", Keys.Enter);
			Assert.Equal("Home", project.Name);
			// With AutoTabbing at its loaded value, confirming the name moves the focus to the
			// description box; once it is turned off below, the focus is not moved there.
			Assert.True(Main.todo_descbox.Focused);

			Main.Tree_AddTodo(Main, EventArgs.Empty);
			Label("Kitchen", Keys.Enter);
			RunningConfig.AutoTabbing = false;
			// Garden is added at Kitchen's depth, as a second child of Home, and not under
			// Kitchen.
			Main.Tree_AddTodoSameDepth(Main, EventArgs.Empty);
			Label("Garden", Keys.Enter);
			Assert.False(Main.todo_descbox.Focused);
			// NewItem with false adds the item without starting label editing.
			TodoItem named = List.NewItem("Scrap", project, false);
			Assert.False(named.MyNode.IsEditing);
			Assert.Equal("Home(Kitchen;Garden;Scrap;);", Tree(Main.tview.Nodes));
			Assert.Same(project, named.Parent);
		}

		[Fact]
		public void RenameSetsTheNameEscapeKeepsItAndDelEditsTheLabelMeanwhile()
		{
			TodoItem item = List.NewItem("Old", null, false);
			Select(item);
			Main.Tree_RenameTodo(Main, EventArgs.Empty);
			Assert.True(item.MyNode.IsEditing);
			Assert.False(Main.ctx_todo_del.Enabled);
			// Escape discards the typed text: both the item and its node keep the old name, and
			// Delete is enabled again once editing ends.
			Label("Typed", Keys.Escape);
			Assert.Equal("Old", item.Name);
			Assert.Equal("Old", item.MyNode.Text);
			Assert.True(Main.ctx_todo_del.Enabled);

			Main.Tree_RenameTodo(Main, EventArgs.Empty);
			Label("New", Keys.Enter);
			Assert.Equal("New", item.Name);
		}

		[Fact]
		public void DeleteRemovesTheItemWithItsSubItems()
		{
			TodoItem project = List.NewItem("Project", null, false);
			TodoItem sub = List.NewItem("Sub", project, false);
			TodoItem other = List.NewItem("Other", null, false);
			string disposed = "";
			project.ItemDisposed += delegate { disposed += "project;"; };
			sub.ItemDisposed += delegate { disposed += "sub;"; };
			Select(project);
			Main.ctx_todo_del.PerformClick();
			// The sub-item is disposed before its parent, and the unrelated root item stays.
			Assert.Equal("sub;project;", disposed);
			Assert.Equal(1, List.Items.Count);
			Assert.Same(other, List.Items[0]);
			Assert.Equal("Other;", Tree(Main.tview.Nodes));
		}

		[Fact]
		public void PanelAndCtrlKeysChangeTheSelectedItem()
		{
			TodoItem item = List.NewItem("Item", null, false);
			item.Priority = PriorityType.High;
			item.Description = "Text";
			Select(item);
			// Selecting the item loads its fields into the panel, and priority High shows as index
			// 3.
			Assert.Equal(3, Main.todo_prior.SelectedIndex);
			Assert.Equal("Text", Main.todo_descbox.Text);
			// Cleared so that the HasChanged assertion afterwards proves the panel edits mark the
			// list as changed.
			List.HasChanged = false;
			string changed = "";
			TodoItemChangedEventHandler record = delegate(object sender, TodoItemChangedEventArgs e) { changed += e.Property + ";"; };
			// ItemChanged is static, so the handler is removed in finally to keep it from
			// recording changes made by other tests.
			TodoItem.ItemChanged += record;
			try
			{
				// Status index 3 and reminder index 2 come out as InProgress and Daily.
				Main.todo_status.SelectedIndex = 3;
				Main.todo_rem.SelectedIndex = 2;
				Main.todo_date.Value = new DateTime(2030, 1, 2);
				Main.todo_time.Value = new DateTime(2000, 1, 1, 10, 11, 12);
				Main.todo_descbox.Text = "New";
				Main.todo_prior.SelectedIndex = 1;
			}
			finally
			{
				TodoItem.ItemChanged -= record;
			}
			Assert.True(List.HasChanged);
			Assert.Equal("Status;Reminder;Date;Date;Description;Priority;", changed);
			Assert.Equal(TodoStatus.InProgress, item.Status);
			Assert.Equal(ReminderType.Daily, item.Reminder);
			Assert.Equal(new DateTime(2030, 1, 2, 10, 11, 12), item.Date);
			Assert.Equal("New", item.Description);

			Key(Keys.Control | Keys.W);
			Assert.Equal(TodoStatus.WontBeDone, item.Status);
			Key(Keys.Control | Keys.D1);
			Assert.Equal(PriorityType.Immediate, item.Priority);
			// Ctrl+0 resets both the status and the priority.
			Key(Keys.Control | Keys.D0);
			Assert.Equal(TodoStatus.NotDone, item.Status);
			Assert.Equal(PriorityType.None, item.Priority);
		}

		[Fact]
		public void NodeColourAndFontFollowThePriorityOrTheStatusAndTheGlobalFont()
		{
			TodoItem item = List.NewItem("Item", null, false);
			// Each of the six priorities has its own colour and font, indexed directly by the enum
			// value.
			for (int p = 0; p < 6; p++)
			{
				item.Priority = (PriorityType)p;
				Assert.Equal(RunningConfig.PriorityColors[p], item.MyNode.ForeColor);
				Assert.Same(RunningConfig.PriorityFonts[p], item.MyNode.NodeFont);
			}
			// Statuses 1 to 4 use StatusColors and StatusFonts at s - 1, and the status look
			// replaces the priority look even though priority 5 is still set.
			for (int s = 1; s < 5; s++)
			{
				item.Status = (TodoStatus)s;
				Assert.Equal(RunningConfig.StatusColors[s - 1], item.MyNode.ForeColor);
				Assert.Same(RunningConfig.StatusFonts[s - 1], item.MyNode.NodeFont);
			}

			RunningConfig.DefaultFont = new Font(FontFamily.GenericSerif, 14);
			// With FontSettings 3 and a 14-point default font, a refresh rebuilds the node font at
			// size 14 in the style of the item's status font (the last status set is 4, hence
			// index 3); the tree's item height becomes the font height plus 3.
			RunningConfig.FontSettings = 3;
			Main.Tree_Refresh(Main, EventArgs.Empty);
			Assert.Equal(14f, item.MyNode.NodeFont.Size);
			Assert.Equal(RunningConfig.StatusFonts[3].Style, item.MyNode.NodeFont.Style);
			Assert.Equal(Main.tview.Font.Height + 3, Main.tview.ItemHeight);
			Assert.Same(RunningConfig.DefaultFont, Main.todo_descbox.Font);
		}

		[Fact]
		public void MovesChangeTheOrderUntilTheFirstOrLastPlaceAndStayAfterSaveAndOpen()
		{
			TodoItem a = List.NewItem("A", null, false);
			List.NewItem("a1", a, false);
			TodoItem a2 = List.NewItem("a2", a, false);
			TodoItem b = List.NewItem("B", null, false);
			// nothing selected: nothing to move
			Key(Keys.Control | Keys.Up);
			Select(b);
			Main.tview.Focus();
			// B is the second of the two roots: the first Ctrl+Up puts it first, the second leaves
			// it there, and B stays selected.
			for (int i = 0; i < 2; i++)
				Run(Main, "ProcessCmdKey", new Message(), Keys.Control | Keys.Up);
			Assert.Same(b.MyNode, Main.tview.SelectedNode);
			Select(a2);
			// The first move puts a2 before a1, and the second finds a2 already first and does
			// nothing; A, already last, stays put when moved down, giving "B;A(a2;a1;);".
			Main.Tree_MoveUpTodo(Main, EventArgs.Empty);
			Main.Tree_MoveUpTodo(Main, EventArgs.Empty);
			Select(a);
			Main.Tree_MoveDownTodo(Main, EventArgs.Empty);
			Assert.Equal("B;A(a2;a1;);", Tree(Main.tview.Nodes));
			Assert.True(List.HasChanged);

			List.FileName = TestHelper.TempFile("moves.todo");
			List.Save();
			// Dropping the saved file on the tree opens it as a new current list, which still
			// shows the moved order.
			Run(Main, "todo_dragdrop", Main.tview, new DragEventArgs(new DataObject(DataFormats.FileDrop, new string[] {List.FileName}), 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move));
			Assert.NotSame(List, RunningConfig.CurrentList);
			Assert.Equal("B;A(a2;a1;);", Tree(Main.tview.Nodes));
		}

		[Fact]
		public void DropEntersTheTargetOrTheRootButNeverTheOwnSubTree()
		{
			TodoItem a = List.NewItem("A", null, false);
			TodoItem a1 = List.NewItem("a1", a, false);
			TodoItem x = List.NewItem("x", a1, false);
			TodoItem b = List.NewItem("B", null, false);
			// a1 moves under B together with its child x.
			Drop(a1, b);
			Assert.Same(b, a1.Parent);
			Assert.Equal("A;B(a1(x;););", Tree(Main.tview.Nodes));
			// x lies inside B's own subtree, so the drop is ignored and B stays a root.
			Drop(b, x);
			Assert.Null(b.Parent);
			Assert.Equal("A;B(a1(x;););", Tree(Main.tview.Nodes));
			// A drop on empty space makes a1 a root again, placed after the existing roots.
			Drop(a1, null);
			Assert.Null(a1.Parent);
			Assert.Equal(0, b.Items.Count);
			Assert.Equal("A;B;a1(x;);", Tree(Main.tview.Nodes));
		}

		[Fact]
		public void RefreshHidesClosedItemsKeepsOnlyTheSelectedProjectOpenAndTakesTheTabSetting()
		{
			TodoItem a = List.NewItem("A", null, false);
			TodoItem done = List.NewItem("done", a, false);
			List.NewItem("under done", done, false);
			TodoItem a1 = List.NewItem("a1", a, false);
			TodoItem b = List.NewItem("B", null, false);
			TodoItem b1 = List.NewItem("b1", b, false);
			done.Status = TodoStatus.Done;
			List.NewItem("wont", b, false).Status = TodoStatus.WontBeDone;
			// Closed items are hidden together with their sub-items, so done and the item under it
			// get no node, and neither does the WontBeDone item.
			RunningConfig.HideClosedTodoItems = true;
			RunningConfig.MinimumExpanded = true;
			RunningConfig.AllowTabs = true;
			Main.ctx_todo_refresh.PerformClick();
			Assert.Equal("A(a1;);B(b1;);", Tree(Main.tview.Nodes));
			Assert.Null(done.MyNode);
			Assert.True(Main.todo_descbox.AcceptsTab);
			// With MinimumExpanded, selecting b1 collapses the previously opened project A and
			// expands B.
			Select(a1);
			Select(b1);
			Assert.False(a.MyNode.IsExpanded);
			Assert.True(b.MyNode.IsExpanded);

			// a new list takes the settings too
			RunningConfig.AllowTabs = false;
			// New asks whether to save the changed list, and No discards it.
			TestHelper.Answer(DialogResult.No);
			TestHelper.Call(Main, "m_todo_new_Click");
			Assert.False(Main.todo_descbox.AcceptsTab);
		}

		[Fact]
		public void SortPutsTheProjectsInOrderOfNameReminderOrPriority()
		{
			string[] names = {"b", "a", "c"};
			PriorityType[] priorities = {PriorityType.Low, PriorityType.High, PriorityType.Urgent};
			int[] years = {2030, 2031, 2029};
			for (int i = 0; i < 3; i++)
			{
				TodoItem item = List.NewItem(names[i], null, false);
				item.Priority = priorities[i];
				item.Date = new DateTime(years[i], 1, 1);
			}
			// Sorting by name gives a, b, c; by reminder the earliest year comes first, giving c,
			// b, a; by priority the highest comes first, giving c (Urgent), a (High), b (Low).
			TestHelper.Call(Main, "m_tools_sort_name_Click");
			Assert.Equal("a;b;c;", Tree(Main.tview.Nodes));
			TestHelper.Call(Main, "m_tools_sort_rmd_Click");
			Assert.Equal("c;b;a;", Tree(Main.tview.Nodes));
			TestHelper.Call(Main, "m_tools_sort_prior_Click");
			Assert.Equal("c;a;b;", Tree(Main.tview.Nodes));
			// The list's item order changes too, not only the order of the tree nodes.
			Assert.Equal("c", List.Items[0].Name);
		}
	}
}

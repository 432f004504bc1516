/*
 * Drives the Converter import end to end through the real main form. Each test starts the program
 * with a new empty list, writes a file in the old format and picks it through the File > Import
 * menu. It then checks the items and tree nodes that appear in RunningConfig.CurrentList. Import
 * registers the file dialog handler before it clicks the menu entry, because the dialog is modal
 * and the click returns only once the dialog has closed.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace MyTodo.Tests
{
	/// <summary>
	/// The Converter plug-in: File > Import > "Pre MyTodo 1.1 Files" adds an old file's items to the open list.
	/// </summary>
	public class ConverterTests : IDisposable
	{
		MainForm Main;
		TodoList List;

		public ConverterTests()
		{
			Main = TestHelper.Start();
			TestHelper.Call(Main, "m_todo_new_Click");
			List = RunningConfig.CurrentList;
		}

		public void Dispose()
		{
			TestHelper.Stop(Main);
		}

		/// <summary>Clicks the menu entry and types FileName into the file dialog it opens; Then gets the next dialog.</summary>
		void Import(string FileName, Action<Form> Then = null)
		{
			// The handler for a follow-up dialog, such as the message about a bad file, is
			// registered before Open is pressed, so it is already waiting when that next dialog
			// opens.
			TestHelper.OnDialog(delegate(Form f)
			{
				if (Then != null)
					TestHelper.OnDialog(Then);
				// The file name box is the combo box whose text has no "*." pattern; a combo box
				// showing such a pattern is skipped.
				foreach (Control c in f.Controls)
					if (c.GetType() == typeof(ComboBox) && c.Text.IndexOf("*.") < 0)
						c.Text = FileName;
				foreach (Control c in f.Controls)
					if (c is Button && c.Text == "Open")
					{
						((Button)c).PerformClick();
						return;
					}
			});
			foreach (MenuItem m in Main.m_todo_import.MenuItems)
				if (m.Text == "Pre MyTodo 1.1 Files")
					m.PerformClick();
		}

		[Fact]
		public void OldFileIsAddedWithItsTreeAfterTheItemsThere()
		{
			TodoItem existing = List.NewItem("Existing", null, false);
			// the u-umlaut's two bytes straddle the first 1024-byte block of the file
			string head = "[Data]\r\n1\t-1\tProject\t";
			// head is 21 bytes, so filler is 1002 x's and head plus filler fill bytes 0 to 1022;
			// the two bytes of the u-umlaut then land at offsets 1023 and 1024.
			string filler = new string('x', 1023 - Encoding.UTF8.GetByteCount(head));
			// Each row holds tab-separated id, parent id (-1 for a root), name, description, three
			// numbers, date and time; the test expects the numbers 3, 4 and 1 of the Task row to
			// come back as InProgress, Urgent and AtTime.
			string text = head + filler + "\u00fc\t4\t3\t0\t2004-05-01\t10:00:00\r\n"
				+ "2\t1\tTask\tFirst line\\r\\nSecond\\tline\t3\t4\t1\t2004-06-02\t09:30:00\r\n"
				+ "3\t2\tSub task\t\t1\t1\t0\t2004-01-01\t00:00:00\r\n\r\n";
			string file = TestHelper.TempFile("old.todo");
			using (GZipStream zip = new GZipStream(File.Create(file), CompressionMode.Compress))
			{
				byte[] bytes = Encoding.UTF8.GetBytes(text);
				zip.Write(bytes, 0, bytes.Length);
			}

			Import(file);

			Assert.Equal(4, List.Items.Count);
			TodoItem project = List.Items[1], task = List.Items[2], sub = List.Items[3];
			// The file's ids 1, 2 and 3 come after the existing item's 1 and become 2, 3 and 4,
			// and the parent ids in the file are followed to the renumbered items.
			Assert.Equal(new int[] {1, 2, 3, 4}, new int[] {existing.Index, project.Index, task.Index, sub.Index});
			Assert.Equal("Project", project.Name);
			Assert.Null(project.Parent);
			Assert.Equal(filler + "\u00fc", project.Description);
			Assert.Same(project, task.Parent);
			Assert.Same(task, sub.Parent);
			Assert.Equal("Task", task.Name);
			// The literal backslash sequences stored in the file are turned into a real line break
			// and a real tab.
			Assert.Equal("First line\r\nSecond\tline", task.Description);
			Assert.Equal(TodoStatus.InProgress, task.Status);
			Assert.Equal(PriorityType.Urgent, task.Priority);
			Assert.Equal(ReminderType.AtTime, task.Reminder);
			Assert.Equal(new DateTime(2004, 6, 2, 9, 30, 0), task.Date);
			// shown at once
			Assert.Equal(2, Main.tview.Nodes.Count);
			Assert.Same(project.MyNode, task.MyNode.Parent);
			Assert.Same(task.MyNode, sub.MyNode.Parent);
		}

		[Fact]
		public void FileWithoutDataLineIsTakenWhole()
		{
			// not .todo: read uncompressed
			string file = TestHelper.TempFile("old.txt");
			File.WriteAllText(file, "5\t-1\tPlain\tText\t0\t2\t0\t2004-01-01\t00:00:00\r\n");
			Import(file);
			Assert.Equal(1, List.Items.Count);
			Assert.Equal("Plain", List.Items[0].Name);
			Assert.NotNull(List.Items[0].MyNode);

			// .todo but not compressed: reported, and nothing is added
			string plain = TestHelper.TempFile("plain.todo");
			File.Copy(file, plain, true);
			bool refused = false;
			Import(plain, delegate(Form f) { refused = true; f.DialogResult = DialogResult.OK; });
			Assert.True(refused);
			Assert.Equal(1, List.Items.Count);
		}

		[Fact]
		public void NamesWithoutAnotherExtensionCountAsCompressed()
		{
			Converter converter = null;
			foreach (object p in RunningConfig.LoadedPluginClasses)
				if (p is Converter)
					converter = (Converter)p;
			Assert.True(converter.IsCompressed(""));
			Assert.True(converter.IsCompressed("old.todo"));
			Assert.True(converter.IsCompressed("old"));
			Assert.False(converter.IsCompressed("old.txt"));
		}
	}
}

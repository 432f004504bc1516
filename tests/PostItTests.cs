using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace MyTodo.Tests
{
	/// <summary>
	/// The Post-Its plug-in: items as notes on the screen, saved with the list.
	/// </summary>
	public class PostItTests : IDisposable
	{
		MainForm Main;
		TodoList List;
		PostItManager Manager;

		public PostItTests()
		{
			Main = TestHelper.Start();
			TestHelper.Call(Main, "m_todo_new_Click");
			List = RunningConfig.CurrentList;
			// If no PostItManager was loaded, Manager stays null and each test fails at its first
			// use.
			foreach (object p in RunningConfig.LoadedPluginClasses)
				if (p is PostItManager)
					Manager = (PostItManager)p;
		}

		public void Dispose()
		{
			// A test may already have closed the list, so it is closed only when one is still
			// current.
			if (RunningConfig.CurrentList != null)
				RunningConfig.CurrentList.Close(true);
			TestHelper.Stop(Main);
		}

		/// <summary>Selects the item in the tree and clicks "As Post-It Note".</summary>
		PostIt Show(TodoItem Item)
		{
			Main.tview.SelectedNode = Item.MyNode;
			foreach (MenuItem m in Main.ctx_todo.MenuItems)
				if (m.Text == "As Post-It Note")
					m.PerformClick();
			Application.DoEvents();
			// PostItByIndex returns null when the item has no note.
			return Manager.PostItByIndex(Item.Index);
		}

		/// <summary>The notes this test's plug-in holds.</summary>
		int Count()
		{
			return ((System.Collections.ArrayList)TestHelper.Field(Manager, "PostIts")).Count;
		}

		/// <summary>Opens the file; a message box on the way is closed and fails the test.</summary>
		void Open(string FileName)
		{
			string shown = null;
			// Any dialog that appears during the open is recorded by its title and dismissed with
			// OK, so a message box cannot block the test; the timer is disposed once Open returns.
			Timer timer = TestHelper.OnDialog(delegate(Form f)
			{
				shown = f.Text;
				f.DialogResult = DialogResult.OK;
			});
			Assert.True(Main.Base.NewList().Open(FileName));
			timer.Dispose();
			// A title here means the open raised a message, which fails the test.
			Assert.Null(shown);
		}

		static string Pixels(Bitmap b)
		{
			System.Text.StringBuilder s = new System.Text.StringBuilder();
			// Samples every third pixel in both directions and joins their ARGB values, e.g. a 30
			// by 30 bitmap gives 100 samples; equal strings mean the bitmaps look alike.
			for (int x = 0; x < b.Width; x += 3)
				for (int y = 0; y < b.Height; y += 3)
					s.Append(b.GetPixel(x, y).ToArgb());
			return s.ToString();
		}

		[Fact]
		public void NoteShowsTheItemOnceAndPicksItsBitmap()
		{
			// Sampled before the note is drawn, so the last assertion can show the shared Small
			// bitmap was not painted on.
			string small = Pixels(PostItManager.Small);
			TodoItem item = List.NewItem("Buy milk", null, false);
			item.Description = "Two litres";
			PostIt note = Show(item);
			Assert.True(note.MyForm.Visible);
			Assert.Same(item, note.MyForm.Note);
			// Automatic: a short text fits the small bitmap; the text is drawn on a copy
			Assert.Equal(PostItManager.Small.Size, note.MyForm.MyBitmap.Size);
			Assert.NotSame(PostItManager.Small, note.MyForm.MyBitmap);
			Assert.NotEqual(small, Pixels(note.MyForm.MyBitmap));
			Assert.Equal(small, Pixels(PostItManager.Small));

			// asking again brings back the same note
			Assert.Same(note, Show(item));
			Assert.Equal(1, Count());

			// A long description makes the Automatic size move up to the Medium bitmap while the
			// note stays open.
			item.Description = "Quarterly report: sales figures, costs, the new customers of the north region, "
				+ "the plan for next year and a summary for the board, and ask Bob for the charts.";
			Assert.Equal(PostItManager.Medium.Size, note.MyForm.MyBitmap.Size);
			// Choosing a size fixes it and checks the matching menu item.
			note.MyForm.PostItSize = GraphicsSize.Big;
			Assert.Equal(PostItManager.Big.Size, note.MyForm.MyBitmap.Size);
			Assert.True(((MenuItem)TestHelper.Field(note.MyForm, "ctx_pstit_big")).Checked);
		}

		[Fact]
		public void MenuAndDraggingAndChangesOfTheItem()
		{
			TodoItem item = List.NewItem("Call the plumber", null, false);
			PostIt note = Show(item);
			PostItForm form = note.MyForm;
			TestHelper.Call(form, "ctx_topmost_Click");
			Assert.True(form.TopMost);
			// Sticking the note to the desktop turns TopMost off again.
			TestHelper.Call(form, "ctx_desktop_Click");
			Assert.False(form.TopMost);
			Assert.True(form.Sticker.SticksToDesktop);

			// the grabbed point stays under the cursor
			MethodInfo down = typeof(PostItForm).GetMethod("WinForm_MouseDown", BindingFlags.Instance | BindingFlags.NonPublic);
			MethodInfo move = typeof(PostItForm).GetMethod("WinForm_MouseMove", BindingFlags.Instance | BindingFlags.NonPublic);
			// The press at client point (10, 20) records the grab offset, and the move puts the
			// form at the cursor minus that offset, e.g. a cursor at (500, 300) gives a location
			// of (490, 280).
			down.Invoke(form, new object[] {form, new MouseEventArgs(MouseButtons.Left, 1, 10, 20, 0)});
			move.Invoke(form, new object[] {form, new MouseEventArgs(MouseButtons.Left, 0, 10, 20, 0)});
			Point p = Control.MousePosition;
			Assert.Equal(new Point(p.X - 10, p.Y - 20), form.Location);

			Bitmap before = form.MyBitmap;
			item.Name = "Call the plumber today";
			// Renaming the item redraws the note onto a new bitmap.
			Assert.NotSame(before, form.MyBitmap);

			// deleting the item closes its note, which reports that once
			int disposed = 0;
			EventHandler count = delegate { disposed++; };
			// ItemDisposed is static, so the handler is removed right after the delete to keep it
			// from counting in later tests.
			PostIt.ItemDisposed += count;
			Main.tview.SelectedNode = item.MyNode;
			List.DeleteItem();
			PostIt.ItemDisposed -= count;
			Assert.Null(Manager.PostItByIndex(item.Index));
			Assert.True(form.IsDisposed);
			Assert.Equal(1, disposed);
		}

		[Fact]
		public void NotesAreSavedWithTheListAndComeBackWhenItOpens()
		{
			string file = TestHelper.TempFile("postits.todo");
			TodoItem a = List.NewItem("A", null, false);
			TodoItem b = List.NewItem("B", null, false);
			TodoItem c = List.NewItem("C", null, false);
			// Three notes with different settings: A only moved, B on top and small, C on the
			// desktop and big, so each saved field is checked once.
			Show(a).MyForm.Location = new Point(100, 120);
			PostIt nb = Show(b);
			TestHelper.Call(nb.MyForm, "ctx_topmost_Click");
			TestHelper.Call(nb.MyForm, "ctx_pstit_sma_Click");
			PostIt nc = Show(c);
			TestHelper.Call(nc.MyForm, "ctx_desktop_Click");
			TestHelper.Call(nc.MyForm, "ctx_pstit_big_Click");
			List.FileName = file;
			Assert.True(List.Save());

			// closing the list closes its notes
			List.Close(true);
			Assert.Equal(0, Count());
			// Closing the list removes the notes from the plug-in, not only hides them.
			Assert.Null(Manager.PostItByIndex(a.Index));

			Open(file);
			Assert.Equal(3, Count());
			PostIt na = Manager.PostItByIndex(a.Index);
			Assert.Equal("A", na.MyForm.Note.Name);
			Assert.Equal(new Point(100, 120), na.MyForm.Location);
			// A comes back with the Automatic size, since it was never given one.
			Assert.Equal(GraphicsSize.Automatic, na.MyForm.PostItSize);
			nb = Manager.PostItByIndex(b.Index);
			Assert.True(nb.MyForm.TopMost);
			Assert.False(nb.MyForm.Sticker.SticksToDesktop);
			Assert.Equal(GraphicsSize.Small, nb.MyForm.PostItSize);
			nc = Manager.PostItByIndex(c.Index);
			Assert.False(nc.MyForm.TopMost);
			Assert.True(nc.MyForm.Sticker.SticksToDesktop);
			Assert.Equal(GraphicsSize.Big, nc.MyForm.PostItSize);
		}

		[Fact]
		public void NoteOfAnItemThatIsGoneIsLeftOut()
		{
			string file = TestHelper.TempFile("gone.todo");
			TodoItem a = List.NewItem("A", null, false);
			Show(a);
			List.FileName = file;
			List.Save();
			// the first note names an item that the file does not hold
			cs_Zip.ZipArchive zip = new cs_Zip.ZipArchive(file);
			// The notes are written as a "postits" entry in the list's archive: tags hold item
			// indexes, positions come in pairs per note, and settings and sizes hold one value per
			// note. The first tag, 99, matches no item of this one-item list.
			zip.Add("postits", RunningConfig.FileEncoding.GetBytes("[Post-Its]\r\npostits.tags=99,"
				+ a.Index + "\r\npostits.positions=10,10,100,120\r\npostits.settings=0,0\r\npostits.sizes=Automatic,Automatic\r\n"));
			zip.Save();
			zip.Close();
			List.Close(true);

			Open(file);
			// Only the note whose item exists is made, and it takes the second position pair, not
			// the first.
			Assert.Equal(1, Count());
			Assert.Equal(new Point(100, 120), Manager.PostItByIndex(a.Index).MyForm.Location);
		}
	}
}

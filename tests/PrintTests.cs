/*
 * Covers printing and rich-text export of a small fixed tree. The export dialog's options are set
 * through its private controls, and its private Prepare method builds the RichTextMaker from them;
 * the maker must run CreateRTF before GetRTF gives its text. One test prints for real to the
 * default printer and reads the resulting PDF back as text, one opens the print preview and
 * samples its first page, and one checks which items each PrintType takes. Dispose resets
 * RunningConfig.HideClosedTodoItems because one test turns it on and the setting is shared.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PrintHelper;
using Xunit;

namespace MyTodo.Tests
{
	/// <summary>
	/// File > Print... and File > Export > As Rich Text: RTFExportForm and PrintHelper.RichTextMaker.
	/// </summary>
	public class PrintTests : IDisposable
	{
		MainForm Main;
		TodoList List;
		TodoItem Garden, Seeds, Tomatoes, House;

		/// <summary>
		/// Garden &gt; Seeds &gt; Tomatoes and House, where House was made before Seeds, so the flat
		/// list's order is not the tree's.
		/// </summary>
		public PrintTests()
		{
			Main = TestHelper.Start();
			TestHelper.Call(Main, "m_todo_new_Click");
			List = RunningConfig.CurrentList;
			Garden = List.NewItem("Garden", null, false);
			House = List.NewItem("House", null, false);
			Seeds = List.NewItem("Seeds", Garden, false);
			Tomatoes = List.NewItem("Tomatoes", Seeds, false);
			Garden.Description = "Dig beds\r\nWater";
			Garden.Priority = PriorityType.High;
			Seeds.Status = TodoStatus.InProgress;
			Seeds.Reminder = ReminderType.AtTime;
			Seeds.Date = new DateTime(2030, 5, 17, 9, 30, 0);
		}

		public void Dispose()
		{
			RunningConfig.HideClosedTodoItems = false;
			TestHelper.Stop(Main);
			// The static reminder window is disposed as well, so it does not outlive the program
			// it belonged to.
			TodoList.ListWindow.Dispose();
		}

		static void Set(Form Dialog, string Control, bool Checked)
		{
			// The control is read from a private field by name; anything that is not a RadioButton
			// is cast to CheckBox, so a wrong name or control type throws.
			object c = Dialog.GetType().GetField(Control, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Dialog);
			if (c is RadioButton)
				((RadioButton)c).Checked = Checked;
			else
				((CheckBox)c).Checked = Checked;
		}

		static string Rtf(RichTextMaker Maker)
		{
			Maker.CreateRTF();
			return Maker.GetRTF().Rtf;
		}

		static string Text(RichTextMaker Maker)
		{
			Maker.CreateRTF();
			// Trailing newlines are cut so the expected strings need no final line break.
			return Maker.GetRTF().Text.TrimEnd('\n');
		}

		static RichTextMaker Make(TodoList List, PrintType Type)
		{
			RichTextMaker maker = new RichTextMaker(List, Type);
			// An empty title keeps the title and its blank line out of the output, so the expected
			// text starts at the first item.
			maker.Title = "";
			return maker;
		}

		[Fact]
		public void ExportWritesTheChosenItemsAndFieldsAsRtf()
		{
			RTFExportForm dialog = new RTFExportForm(List, ExportTarget.File);
			Set(dialog, "rad_printall", true);
			Set(dialog, "chbx_colors", true);
			Set(dialog, "chbx_date", true);
			Set(dialog, "chbx_status", true);
			Control title = dialog.Controls.Find("txtbx_title", true)[0];
			title.Text = "Spring";
			// what Save RTF does once the file is chosen
			RichTextMaker maker = (RichTextMaker)dialog.GetType().GetMethod("Prepare", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, null);
			maker.CreateRTF();
			string file = TestHelper.TempFile("print.rtf");
			maker.GetRTF().SaveFile(file, RichTextBoxStreamType.RichText);

			RichTextBox read = new RichTextBox();
			read.LoadFile(file, RichTextBoxStreamType.RichText);
			string date = Seeds.Date.ToShortDateString();
			// Each item shows its status, and Seeds also shows its date and time. Garden's two
			// description lines sit one tab deeper than Garden, and Tomatoes two tabs deep under
			// its grandparent. House comes last, following the tree, though it was made before
			// Seeds.
			Assert.Equal(new string[] {"Spring", "", "Garden (not done)", "\tDig beds", "\tWater",
				"\tSeeds (in progress, " + date + " " + Seeds.Date.ToShortTimeString() + ")",
				"\t\tTomatoes (not done)", "House (not done)"}, read.Text.TrimEnd('\n').Split('\n'));
			Color high = RunningConfig.PriorityColors[(int)PriorityType.High];
			// The colour table entry of the high priority colour must be in the file while colours
			// are on.
			string colour = "\\red" + high.R + "\\green" + high.G + "\\blue" + high.B;
			Assert.Contains(colour, File.ReadAllText(file));

			// without the fields and colours
			Set(dialog, "chbx_colors", false);
			Set(dialog, "chbx_date", false);
			Set(dialog, "chbx_status", false);
			Set(dialog, "chbx_desc", false);
			maker = (RichTextMaker)dialog.GetType().GetMethod("Prepare", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, null);
			// The title stays, but the names stand alone without status, date or description.
			Assert.Equal("Spring\n\nGarden\n\tSeeds\n\t\tTomatoes\nHouse", Text(maker));
			Assert.DoesNotContain(colour, Rtf(maker));
			dialog.Dispose();
		}

		[Fact]
		public void PrintSendsTheDocumentToTheDefaultPrinter()
		{
			// the CUPS-PDF queue writes each job into ~/PDF of the user in the password file
			string home = null;
			// The home folder is the sixth colon-separated field of the user's line in the
			// password file.
			foreach (string line in File.ReadAllLines("/etc/passwd"))
				if (line.StartsWith(Environment.UserName + ":"))
					home = line.Split(':')[5];
			string dir = Path.Combine(home, "PDF");
			// One second before now, so a job file stamped within the same second still counts as
			// new.
			DateTime start = DateTime.Now.AddSeconds(-1);

			RTFExportForm dialog = new RTFExportForm(List, ExportTarget.Printer);
			Set(dialog, "rad_printall", true);
			dialog.Show();
			((Button)dialog.Controls.Find("btn_ok", true)[0]).PerformClick();
			Assert.True(dialog.IsDisposed);

			string pdf = null;
			// Polls every half second, for up to a minute, for a non-empty PDF written since
			// start.
			for (int i = 0; i < 120 && pdf == null; i++)
			{
				Thread.Sleep(500);
				if (Directory.Exists(dir))
					foreach (string f in Directory.GetFiles(dir, "*.pdf"))
						if (File.GetLastWriteTime(f) >= start && new FileInfo(f).Length > 0)
							pdf = f;
			}
			Assert.NotNull(pdf);
			Thread.Sleep(1000);
			ProcessStartInfo info = new ProcessStartInfo("pdftotext", "\"" + pdf + "\" -");
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			Process p = Process.Start(info);
			string text = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			// Splitting on line and form feeds with empties dropped leaves one entry per printed
			// line: the default title first, then names and description lines without statuses.
			Assert.Equal(new string[] {"My todo", "Garden", "Dig beds", "Water", "Seeds", "Tomatoes", "House"},
				text.Split(new char[] {'\n', '\f'}, StringSplitOptions.RemoveEmptyEntries));
		}

		[Fact]
		public void PreviewShowsThePagesAndKeepsTheDialogOpen()
		{
			RTFExportForm dialog = new RTFExportForm(List, ExportTarget.Printer);
			dialog.Show();
			PrintPreviewDialog preview = null;
			Bitmap page = null;
			// The preview dialog opens modally inside the button click, so a timer is what reaches
			// it before the click returns.
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 300;
			timer.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
					if (f is PrintPreviewDialog)
						preview = (PrintPreviewDialog)f;
				if (preview == null)
					return;
				timer.Stop();
				// the pages the preview shows, drawn again from its document
				PreviewPrintController pages = new PreviewPrintController();
				preview.Document.PrintController = pages;
				preview.Document.Print();
				page = new Bitmap(pages.GetPreviewPageInfo()[0].Image);
				// Closing the preview ends its modal loop and lets PerformClick return.
				preview.Close();
			};
			timer.Start();
			((Button)dialog.Controls.Find("btn_preview", true)[0]).PerformClick();

			Assert.NotNull(page);
			bool ink = false;
			// Scans the top quarter of the first page on every second pixel for any pixel darker
			// than half brightness, which shows something was drawn there.
			for (int x = 0; x < page.Width && !ink; x += 2)
				for (int y = 0; y < page.Height / 4 && !ink; y += 2)
					ink = page.GetPixel(x, y).GetBrightness() < 0.5f;
			Assert.True(ink);
			// Preview must leave the export dialog open, while OK in the print test disposes it.
			Assert.True(dialog.Visible);
			dialog.Close();
		}

		[Fact]
		public void EachPrintTypeTakesItsItems()
		{
			// All: every item in the tree's order, also those the tree hides
			RunningConfig.HideClosedTodoItems = true;
			House.Status = TodoStatus.Done;
			List.RefreshList();
			Seeds.MyNode.Collapse();
			Assert.Equal("Garden\n\tSeeds\n\t\tTomatoes\nHouse", Text(Make(List, PrintType.All)));

			// ExpandedOnes: what shows in the tree, not under collapsed nodes nor hidden ones
			Assert.Equal("Garden\n\tSeeds", Text(Make(List, PrintType.ExpandedOnes)));
			Garden.MyNode.Collapse();
			// Collapsing Garden leaves only Garden.
			Assert.Equal("Garden", Text(Make(List, PrintType.ExpandedOnes)));

			// SelectedTree: the selected item with its sub-items, indented from it
			Main.tview.SelectedNode = Seeds.MyNode;
			Assert.Equal("Seeds\n\tTomatoes", Text(Make(List, PrintType.SelectedTree)));
			Main.tview.SelectedNode = null;
			// With no selection, SelectedTree gives empty text.
			Assert.Equal("", Text(Make(List, PrintType.SelectedTree)));
		}
	}
}

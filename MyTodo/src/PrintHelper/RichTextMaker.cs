using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using MyTodo;

namespace PrintHelper
{
	/// <summary>
	/// Makes a document of the items of a todo list: as rich text, printed or previewed.
	/// </summary>
	public class RichTextMaker
	{
		/// <summary>
		/// Heads the document.
		/// </summary>
		public string Title;
		/// <summary>
		/// Adds the reminder date of each item that has a reminder.
		/// </summary>
		public bool Date;
		/// <summary>
		/// Adds the status of each item.
		/// </summary>
		public bool Status;
		/// <summary>
		/// Adds the description of each item.
		/// </summary>
		public bool Description;
		/// <summary>
		/// Writes each item in its priority colour.
		/// </summary>
		public bool Priority;

		// Mono's RichTextBox keeps no paragraph indent in its rich text, so the depth is
		// written as tabs in the text and, when printing, as this many 1/100 inch.
		private const int IndentStep = 30;
		private static readonly string[] StatusNames = {"not done", "done", "won't be done", "in progress", "pending"};

		private TodoList list;
		private PrintType type;
		private RichTextBox rtb;
		private ArrayList printLines;
		private int printIndex;

		/// <summary>
		/// One line of the document.
		/// </summary>
		private class Line
		{
			public string Text;
			public Font Font;
			public Color Color;
			public int Depth;

			public Line(string Text, Font Font, Color Color, int Depth)
			{
				this.Text = Text;
				this.Font = Font;
				this.Color = Color;
				this.Depth = Depth;
			}
		}

		/// <summary>
		/// A document of the items of <paramref name="list"/> that <paramref name="type"/> names.
		/// </summary>
		public RichTextMaker(TodoList list, PrintType type)
		{
			this.list = list;
			this.type = type;
		}

		/// <summary>
		/// Builds the document as rich text in the RichTextBox that GetRTF returns.
		/// </summary>
		public void CreateRTF()
		{
			rtb = new RichTextBox();
			foreach(Line line in MakeLines())
			{
				int start = rtb.TextLength;
				string text = new string('\t', line.Depth) + line.Text + "\n";
				rtb.AppendText(text);
				rtb.Select(start, text.Length);
				rtb.SelectionFont = line.Font;
				rtb.SelectionColor = line.Color;
			}
		}

		/// <summary>
		/// The RichTextBox that CreateRTF filled.
		/// </summary>
		public RichTextBox GetRTF()
		{
			return rtb;
		}

		/// <summary>
		/// Prints the document on the default printer.
		/// </summary>
		public void Print()
		{
			MakeDocument().Print();
		}

		/// <summary>
		/// Shows the pages of the document in a print preview.
		/// </summary>
		public void PrintPreview()
		{
			PrintPreviewDialog dlg = new PrintPreviewDialog();
			dlg.Document = MakeDocument();
			dlg.Width = 700;
			dlg.Height = 800;
			dlg.ShowDialog();
		}

		/// <summary>
		/// The lines of the document: the title, then the items in tree order.
		/// </summary>
		private ArrayList MakeLines()
		{
			ArrayList lines = new ArrayList();
			if(Title != null && Title.Length > 0)
			{
				lines.Add(new Line(Title, new Font("Arial", 16f, FontStyle.Bold), Color.Black, 0));
				lines.Add(new Line("", new Font("Arial", 10f), Color.Black, 0));
			}
			if(type == PrintType.SelectedTree)
			{
				if(list.SelectedItem != null)
					AddItem(lines, list.SelectedItem, 0);
			}
			else
			{
				foreach(TodoItem item in list.Items)
				{
					if(item.Parent == null)
						AddItem(lines, item, 0);
				}
			}
			return lines;
		}

		/// <summary>
		/// Adds the lines of <paramref name="item"/> and of the sub-items the print type takes.
		/// </summary>
		private void AddItem(ArrayList lines, TodoItem item, int depth)
		{
			// Only items with a node in the tree are showing; their sub-items only when expanded.
			if(type == PrintType.ExpandedOnes && item.MyNode == null)
				return;

			Color color = Color.Black;
			if(Priority)
				color = RunningConfig.PriorityColors[(int)item.Priority];

			string text = item.Name;
			string fields = "";
			if(Status)
				fields = StatusNames[(int)item.Status];
			if(Date && item.Reminder != ReminderType.NoReminder)
			{
				if(fields.Length > 0)
					fields += ", ";
				fields += item.Date.ToShortDateString() + " " + item.Date.ToShortTimeString();
			}
			if(fields.Length > 0)
				text += " (" + fields + ")";
			lines.Add(new Line(text, new Font("Arial", 11f, FontStyle.Bold), color, depth));

			string description = item.Description == null ? "" : item.Description.TrimEnd();
			if(Description && description.Length > 0)
			{
				foreach(string desc in description.Split('\n'))
					lines.Add(new Line(desc.TrimEnd('\r'), new Font("Arial", 10f, FontStyle.Italic), color, depth + 1));
			}

			if(type == PrintType.ExpandedOnes && !item.MyNode.IsExpanded)
				return;
			foreach(TodoItem child in item.Items)
				AddItem(lines, child, depth + 1);
		}

		/// <summary>
		/// A PrintDocument that draws the lines page after page.
		/// </summary>
		private PrintDocument MakeDocument()
		{
			PrintDocument doc = new PrintDocument();
			if(Title != null && Title.Length > 0)
				doc.DocumentName = Title;
			doc.BeginPrint += new PrintEventHandler(doc_BeginPrint);
			doc.PrintPage += new PrintPageEventHandler(doc_PrintPage);
			return doc;
		}

		private void doc_BeginPrint(object sender, PrintEventArgs e)
		{
			// A preview and a print each start from the first line.
			printLines = MakeLines();
			printIndex = 0;
		}

		private void doc_PrintPage(object sender, PrintPageEventArgs e)
		{
			// Mono's printer graphics measure and draw in points while the page bounds are in
			// 1/100 inch, and clip text drawn into a rectangle; its preview has neither fault.
			float scale = 1f;
			if(Type.GetType("Mono.Runtime") != null && !((PrintDocument)sender).PrintController.IsPreview)
				scale = 0.72f;
			StringFormat format = new StringFormat(StringFormatFlags.NoClip);
			float top = e.MarginBounds.Top * scale;
			float bottom = e.MarginBounds.Bottom * scale;
			float y = top;
			while(printIndex < printLines.Count)
			{
				Line line = (Line)printLines[printIndex];
				float x = (e.MarginBounds.Left + line.Depth * IndentStep) * scale;
				float width = e.MarginBounds.Right * scale - x;
				string text = line.Text.Length > 0 ? line.Text : " ";
				float height = e.Graphics.MeasureString(text, line.Font, (int)width, format).Height;
				// A line that does not fit goes on the next page, unless it is the page's first.
				if(y + height > bottom && y > top)
				{
					e.HasMorePages = true;
					return;
				}
				SolidBrush brush = new SolidBrush(line.Color);
				e.Graphics.DrawString(text, line.Font, brush, new RectangleF(x, y, width, height), format);
				brush.Dispose();
				y += height;
				printIndex++;
			}
			e.HasMorePages = false;
		}
	}
}

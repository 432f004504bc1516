using System;
using System.Drawing;
using System.Windows.Forms;

namespace MyTodo.Windows
{
	/// <summary>
	/// A list box that draws its TileBoxItems as tiles.
	/// </summary>
	public class MessageListBox : ListBox
	{
		private const int TilePadding = 6;
		private const int IconSize = 32;

		private bool autoScroll;
		private Size autoScrollMinSize;

		/// <summary>
		/// Creates an empty list box with owner-drawn tiles.
		/// </summary>
		public MessageListBox()
		{
			DrawMode = DrawMode.OwnerDrawFixed;
			// Room for the title and two lines of description
			ItemHeight = 2 * TilePadding + 3 * Font.Height + 2;
			IntegralHeight = false;
		}

		/// <summary>
		/// Kept for the designer: a list box always scrolls when its tiles do not fit.
		/// </summary>
		public bool AutoScroll
		{
			get {
				return autoScroll;
			}
			set {
				autoScroll = value;
			}
		}

		/// <summary>
		/// The smallest width the tiles are laid out for; narrower lists scroll sideways.
		/// </summary>
		public Size AutoScrollMinSize
		{
			get {
				return autoScrollMinSize;
			}
			set {
				autoScrollMinSize = value;
				HorizontalExtent = value.Width;
				HorizontalScrollbar = value.Width > 0;
			}
		}

		/// <summary>
		/// Draws a tile: icon left, bold title with the version right of it, description below.
		/// Disabled tiles are drawn greyed.
		/// </summary>
		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			if (e.Index < 0 || e.Index >= Items.Count)
				return;
			TileBoxItem Item = (TileBoxItem)Items[e.Index];
			Rectangle Bounds = e.Bounds;
			if (Bounds.Width < autoScrollMinSize.Width)
				Bounds.Width = autoScrollMinSize.Width;
			bool Selected = (e.State & DrawItemState.Selected) != 0;

			Color Back = Selected ? SystemColors.Highlight : BackColor;
			Color Fore;
			if (!Item.Enabled)
				Fore = Selected ? SystemColors.ControlLight : SystemColors.GrayText;
			else if (Selected)
				Fore = SystemColors.HighlightText;
			else
				Fore = ForeColor;

			Graphics g = e.Graphics;
			using (SolidBrush BackBrush = new SolidBrush(Back))
				g.FillRectangle(BackBrush, Bounds);
			using (Pen Line = new Pen(SystemColors.ControlLight))
				g.DrawLine(Line, Bounds.Left, Bounds.Bottom - 1, Bounds.Right, Bounds.Bottom - 1);

			if (Item.Icon != null)
			{
				Rectangle IconRect = new Rectangle(Bounds.Left + TilePadding,
					Bounds.Top + (Bounds.Height - IconSize) / 2, IconSize, IconSize);
				if (Item.Enabled)
					g.DrawImage(Item.Icon, IconRect);
				else
					using (Bitmap Small = new Bitmap(Item.Icon, IconSize, IconSize))
						ControlPaint.DrawImageDisabled(g, Small, IconRect.X, IconRect.Y, Back);
			}

			int TextLeft = Bounds.Left + 2 * TilePadding + IconSize;
			int TextWidth = Bounds.Right - TilePadding - TextLeft;
			using (Font TitleFont = new Font(Font, FontStyle.Bold))
			using (SolidBrush TextBrush = new SolidBrush(Fore))
			{
				int TitleHeight = TitleFont.Height;
				StringFormat Right = new StringFormat();
				Right.Alignment = StringAlignment.Far;
				Right.Trimming = StringTrimming.EllipsisCharacter;
				Right.FormatFlags = StringFormatFlags.NoWrap;
				g.DrawString(Item.Version, Font, TextBrush,
					new RectangleF(TextLeft, Bounds.Top + TilePadding, TextWidth, TitleHeight), Right);

				StringFormat Left = new StringFormat();
				Left.Trimming = StringTrimming.EllipsisCharacter;
				Left.FormatFlags = StringFormatFlags.NoWrap;
				int VersionWidth = (int)g.MeasureString(Item.Version + " ", Font).Width;
				g.DrawString(Item.Title, TitleFont, TextBrush,
					new RectangleF(TextLeft, Bounds.Top + TilePadding, TextWidth - VersionWidth, TitleHeight), Left);

				StringFormat Wrap = new StringFormat();
				Wrap.Trimming = StringTrimming.EllipsisWord;
				g.DrawString(Item.Description, Font, TextBrush,
					new RectangleF(TextLeft, Bounds.Top + TilePadding + TitleHeight,
					TextWidth, Bounds.Bottom - TilePadding - Bounds.Top - TilePadding - TitleHeight), Wrap);
			}
			if ((e.State & DrawItemState.Focus) != 0)
				ControlPaint.DrawFocusRectangle(g, Bounds);
		}
	}
}

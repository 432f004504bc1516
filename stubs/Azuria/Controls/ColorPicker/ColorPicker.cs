// Stand-in for the Azuria ColorPicker control: a combo box of the known colours, each drawn with a
// swatch, with the chosen colour in SelectedColor.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Azuria.Controls.ColorPicker
{
	/// <summary>
	/// A combo box listing the known colours.
	/// </summary>
	public class ColorPicker : ComboBox
	{
		/// <summary>
		/// Fills the list: the named colours first, then the system colours.
		/// </summary>
		public ColorPicker()
		{
			this.DrawMode = DrawMode.OwnerDrawFixed;
			this.DropDownStyle = ComboBoxStyle.DropDownList;

			foreach (KnownColor k in Enum.GetValues(typeof(KnownColor)))
				if (!Color.FromKnownColor(k).IsSystemColor)
					this.Items.Add(Color.FromKnownColor(k));
			foreach (KnownColor k in Enum.GetValues(typeof(KnownColor)))
				if (Color.FromKnownColor(k).IsSystemColor)
					this.Items.Add(Color.FromKnownColor(k));
		}

		/// <summary>
		/// The chosen colour, or Color.Empty when none is chosen. Setting a colour that is not in
		/// the list clears the choice.
		/// </summary>
		public Color SelectedColor
		{
			get
			{
				if (this.SelectedItem == null)
					return Color.Empty;
				return (Color)this.SelectedItem;
			}
			set
			{
				// Matched by name, so a colour made by Color.FromName finds its list entry.
				for (int i = 0; i < this.Items.Count; i++)
				{
					if (((Color)this.Items[i]).Name == value.Name)
					{
						this.SelectedIndex = i;
						return;
					}
				}
				this.SelectedIndex = -1;
			}
		}

		/// <summary>
		/// Draws a colour swatch and the colour's name.
		/// </summary>
		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();
			if (e.Index >= 0)
			{
				Color c = (Color)this.Items[e.Index];
				Rectangle swatch = new Rectangle(e.Bounds.X + 2, e.Bounds.Y + 2, 20, e.Bounds.Height - 5);
				SolidBrush fill = new SolidBrush(c);
				e.Graphics.FillRectangle(fill, swatch);
				fill.Dispose();
				e.Graphics.DrawRectangle(Pens.Black, swatch);

				SolidBrush text = new SolidBrush(e.ForeColor);
				e.Graphics.DrawString(c.Name, e.Font, text, e.Bounds.X + 26, e.Bounds.Y + 1);
				text.Dispose();
			}
			e.DrawFocusRectangle();
			base.OnDrawItem(e);
		}
	}
}

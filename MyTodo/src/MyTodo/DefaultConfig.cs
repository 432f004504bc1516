using System;
using System.Drawing;

namespace MyTodo
{
	/// <summary>
	/// The default values of the settings, used when mytodo.ini holds none.
	/// </summary>
	public class DefaultConfig
	{
		public static Font DefaultFont = new Font("Microsoft Sans Serif", 8.25f);

		/// <summary>
		/// One colour and font for each PriorityType, none to immediate.
		/// </summary>
		public static Color[] PriorityColors = {Color.Black, Color.Gray, Color.Black, Color.DarkOrange, Color.Red, Color.DarkRed};
		public static Font[] PriorityFonts = {
			new Font(DefaultFont, FontStyle.Regular), new Font(DefaultFont, FontStyle.Regular),
			new Font(DefaultFont, FontStyle.Regular), new Font(DefaultFont, FontStyle.Bold),
			new Font(DefaultFont, FontStyle.Bold), new Font(DefaultFont, FontStyle.Bold | FontStyle.Italic)};

		/// <summary>
		/// One colour and font for each TodoStatus but "not done": done, won't be done, in progress, pending.
		/// </summary>
		public static Color[] StatusColors = {Color.Green, Color.Blue, Color.Turquoise, Color.Gray};
		public static Font[] StatusFonts = {
			new Font(DefaultFont, FontStyle.Strikeout), new Font(DefaultFont, FontStyle.Strikeout),
			new Font(DefaultFont, FontStyle.Italic), new Font(DefaultFont, FontStyle.Regular)};
	}
}

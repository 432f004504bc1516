namespace System.Windows.Forms.ColorPicker
{
	/// <summary>
	/// Sort order for colors.
	/// </summary>
	public enum ColorsSortOrder
	{
		/// <summary>
		/// Values are fixed explicitly, so stored or compared numbers stay stable if members are
		/// reordered.
		/// </summary>
		HSB=0,
		Alphabetical=1,
		None=2
	}
}

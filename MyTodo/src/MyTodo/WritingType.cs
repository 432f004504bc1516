namespace MyTodo
{
	/// <summary>
	/// Writing operation types
	/// </summary>
	public enum WritingType
	{
		/// <summary>
		/// Save
		/// </summary>
		Save,
		/// <summary>
		/// SaveAs
		/// </summary>
		SaveAs,
		/// <summary>
		/// Export
		/// </summary>
		Export,
	}
}

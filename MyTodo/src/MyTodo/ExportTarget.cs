namespace MyTodo
{
	/// <summary>
	/// Printer or File
	/// </summary>
	public enum ExportTarget
	{
		/// <summary>
		/// Printer
		/// </summary>
		Printer,
		/// <summary>
		/// File
		/// </summary>
		File,
	}
}

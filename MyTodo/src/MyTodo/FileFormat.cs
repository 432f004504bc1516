namespace MyTodo
{
	/// <summary>
	/// Todo file format
	/// </summary>
	public enum FileFormat
	{
		/// <summary>
		/// Todo storage file
		/// </summary>
		Todo,
		/// <summary>
		/// Textfile with Comma value seperation
		/// </summary>
		CSV,
	}
}

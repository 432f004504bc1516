namespace MyTodo
{
	/// <summary>
	/// Zip append operation status
	/// </summary>
	public enum AppendStatus
	{
		/// <summary>
		/// Create
		/// </summary>
		Create,
		/// <summary>
		/// CreateAfter
		/// </summary>
		CreateAfter,
		/// <summary>
		/// AddInZip
		/// </summary>
		AddInZip,
	}

}

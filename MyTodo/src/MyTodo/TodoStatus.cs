namespace MyTodo
{
	/// <summary>
	/// Statuses for items
	/// </summary>
	public enum TodoStatus
	{
		/// <summary>
		/// Undone tasks. Default.
		/// </summary>
		NotDone,
		/// <summary>
		/// Done tasks.
		/// </summary>
		Done,
		/// <summary>
		/// Tasks that will not be done.
		/// </summary>
		WontBeDone,
		/// <summary>
		/// Tasks currently being worked on.
		/// </summary>
		InProgress,
		/// <summary>
		/// Pending tasks.
		/// </summary>
		Pending,
	}
}

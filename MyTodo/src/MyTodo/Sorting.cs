namespace MyTodo
{
	/// <summary>
	/// Sorting order for items
	/// </summary>
	public enum Sorting
	{
		/// <summary>
		/// Sort items by their name
		/// </summary>
		ByName,
		/// <summary>
		/// Sort items by their reminder items
		/// </summary>
		ByReminder,
		/// <summary>
		/// Sort items by their priority
		/// </summary>
		ByPriority,
	}
}

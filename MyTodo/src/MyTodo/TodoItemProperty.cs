namespace MyTodo
{
	/// <summary>
	/// Todo item properties.
	/// </summary>
	public enum TodoItemProperty
	{
		/// <summary>
		/// The name
		/// </summary>
		Name,
		/// <summary>
		/// The status
		/// </summary>
		Status,
		/// <summary>
		/// The description
		/// </summary>
		Description,
		/// <summary>
		/// The reminder
		/// </summary>
		Reminder,
		/// <summary>
		/// The priority
		/// </summary>
		Priority,
		/// <summary>
		/// The date this was added
		/// </summary>
		Date,
		/// <summary>
		/// The parent item
		/// </summary>
		Parent,
		/// <summary>
		/// All properties at once
		/// </summary>
		all,
	}
}

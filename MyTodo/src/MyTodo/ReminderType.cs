namespace MyTodo
{
	/// <summary>
	/// Reminder types
	/// </summary>
	public enum ReminderType
	{
		/// <summary>
		/// None
		/// </summary>
		NoReminder,
		/// <summary>
		/// Do it at a defined timestamp
		/// </summary>
		AtTime,
		/// <summary>
		/// Do it every day
		/// </summary>
		Daily,
		/// <summary>
		/// Do it every week
		/// </summary>
		Weekly,
		/// <summary>
		/// Do it every month
		/// </summary>
		Monthly,
		/// <summary>
		/// Do it every year
		/// </summary>
		Yearly,
	}
}

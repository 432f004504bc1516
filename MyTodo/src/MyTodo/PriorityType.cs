namespace MyTodo
{
	/// <summary>
	/// Priorities for Todo items. in ascending execution order.
	/// </summary>
	public enum PriorityType
	{
		/// <summary>
		/// No priority, no need to do this.
		/// </summary>
		None,
		/// <summary>
		/// To be done some time but no rush.
		/// </summary>
		Low,
		/// <summary>
		/// (Default) To do. Fits most of the items.
		/// </summary>
		Normal,
		/// <summary>
		/// To do, quite important.
		/// </summary>
		High,
		/// <summary>
		/// Do this asap
		/// </summary>
		Urgent,
		/// <summary>
		/// Do this immediately
		/// </summary>
		Immediate,
	}
}

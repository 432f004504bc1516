namespace MyTodo
{
	/// <summary>
	/// Changetype for Exceptions
	/// </summary>
	public enum ChangeType
	{
		/// <summary>
		/// Insert
		/// </summary>
		Insert,
		/// <summary>
		/// Remove
		/// </summary>
		Remove,
		/// <summary>
		/// Set
		/// </summary>
		Set,
		/// <summary>
		/// Validate
		/// </summary>
		Validate,
	}

}

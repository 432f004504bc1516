namespace MyTodo
{
	/// <summary>
	/// The different compression levels
	/// </summary>
	public enum CompressionLevel
	{
		/// <summary>
		/// Default
		/// </summary>
		Default = -1,
		/// <summary>
		/// None
		/// </summary>
		None = 0,
		/// <summary>
		/// Fastest
		/// </summary>
		Fastest = 1,
		/// <summary>
		/// Average
		/// </summary>
		Average = 5,
		/// <summary>
		/// Smallest
		/// </summary>
		Smallest = 9,
	}
	/// <summary>
	/// The CompressionMethods
	/// </summary>
	public enum CompressionMethod
	{
		/// <summary>
		/// Stored
		/// </summary>
		Stored 		= 0,
		/// <summary>
		/// Deflated
		/// </summary>
		Deflated	= 8,
	}
}

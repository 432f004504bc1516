namespace MyTodo
{
	/// <summary>
	/// The date and time of a file added to a zip archive.
	/// </summary>
	internal struct ZipDateTimeInfo
	{
		public uint Seconds;
		public uint Minutes;
		public uint Hours;
		public uint Day;
		public uint Month;
		public uint Year;
	}
}

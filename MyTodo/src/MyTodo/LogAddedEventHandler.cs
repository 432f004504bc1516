namespace MyTodo
{
	/// <summary>
	/// Event Hanlder for <see cref="LogEventArgs"/>
	/// </summary>
	public delegate void LogAddedEventHandler(object sender, LogEventArgs e);
}

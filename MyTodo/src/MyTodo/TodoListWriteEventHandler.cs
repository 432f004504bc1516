namespace MyTodo
{
	/// <summary>
	/// Event Hanlder for <see cref="DataWriteEventArgs"/>
	/// </summary>
	public delegate void TodoListWriteEventHandler(object sender, DataWriteEventArgs e);
}

namespace MyTodo
{
	/// <summary>
	/// Event Hanlder for <see cref="DataReadEventArgs"/>
	/// </summary>
	public delegate void TodoListReadEventHandler(object sender, DataReadEventArgs e);
}

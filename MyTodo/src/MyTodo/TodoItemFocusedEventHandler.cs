namespace MyTodo
{
	/// <summary>
	/// Event Hanlder for <see cref="TodoEventArgs"/>
	/// </summary>
	public delegate void TodoItemFocusedEventHandler(object sender, TodoEventArgs e);
}

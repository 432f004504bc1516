namespace MyTodo
{
	/// <summary>
	/// Event Hanlder for <see cref="TodoItemChangedEventArgs"/>
	/// </summary>
	public delegate void TodoItemChangedEventHandler(object sender, TodoItemChangedEventArgs e);
}

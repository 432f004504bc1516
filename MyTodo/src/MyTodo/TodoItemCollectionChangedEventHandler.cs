namespace MyTodo
{
	/// <summary>
	/// Event Hanlder for <see cref="TodoItemCollectionEventArgs"/>
	/// </summary>
	public delegate void TodoItemCollectionChangedEventHandler(object sender, TodoItemCollectionEventArgs e);
}

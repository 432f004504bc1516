namespace MyTodo
{
	/// <summary>
	/// Handler for <see cref="TodoEventArgs"/>
	/// </summary>
	public delegate void SelectedItemChangedEventHandler(object sender, TodoEventArgs e);
}

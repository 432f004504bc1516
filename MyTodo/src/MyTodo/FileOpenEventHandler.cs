namespace MyTodo
{
	/// <summary>
	/// Event Hanlder for <see cref="FileOpenEventArgs"/>
	/// </summary>
	public delegate void FileOpenEventHandler(object sender, FileOpenEventArgs e);
}

using System;

namespace MyTodo
{
	/// <summary>
	/// Handler for <see cref="EventArgs"/>
	/// </summary>
	public delegate void TodoListChangedEventHandler(object sender, EventArgs e);
}

using System;

namespace MyTodo
{
	/// <summary>
	/// Event Hanlder for <see cref="EventArgs"/>
	/// </summary>
	public delegate void TodoDataWriteEventHandler(object sender, EventArgs e);
}

using System;

namespace MyTodo
{
	/// <summary>
	/// Event Hanlder for <see cref="EventArgs"/>
	/// </summary>
	public delegate void TodoDataReadEventHandler(object sender, EventArgs e);
}

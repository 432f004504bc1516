namespace MyTodo
{
	/// <summary>
	/// Event Hanlder for <see cref="ControlsCheckEventArgs"/>
	/// </summary>
	public delegate void ControlsCheckEventHandler(object sender, ControlsCheckEventArgs e);
}

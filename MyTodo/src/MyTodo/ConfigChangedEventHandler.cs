namespace MyTodo
{
	/// <summary>
	/// Event Hanlder for <see cref="ConfigEventArgs"/>
	/// </summary>
	public delegate void ConfigChangedEventHandler(object sender, ConfigEventArgs e);
}

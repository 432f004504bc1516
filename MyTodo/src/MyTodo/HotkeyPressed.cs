using System;
using System.Windows.Forms;

namespace MyTodo
{
	/// <summary>
	/// Delegate for hotkeys
	/// </summary>
	public delegate void HotkeyPressed(Keys keyCode);
}

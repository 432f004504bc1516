using System.Windows.Forms;

namespace MyTodo
{
	/// <summary>
	/// The tree of the main window and of the colour and font picker.
	/// </summary>
	public class TreeViewEx : TreeView
	{
	}
}

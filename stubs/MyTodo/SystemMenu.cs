// Stand-in for the Win32 system-menu wrapper SystemMenu: Mono's forms have no system menu, so the
// items go into the form's right-click menu, and choosing one sends the form WM_SYSCOMMAND with the
// item's id, as Windows does.
using System;
using System.Reflection;
using System.Windows.Forms;

namespace MyTodo
{
	/// <summary>
	/// The extra system-menu items of a form.
	/// </summary>
	public class SystemMenu
	{
		private const int WM_SYSCOMMAND = 0x0112;

		private Form m_Form;
		private ContextMenu m_Menu;

		private SystemMenu(Form form, ContextMenu menu)
		{
			m_Form = form;
			m_Menu = menu;
		}

		/// <summary>
		/// Gets the system menu of the form, making it the form's right-click menu if needed.
		/// </summary>
		public static SystemMenu FromForm(Form Frm)
		{
			ContextMenu menu = Frm.ContextMenu as SystemContextMenu;
			if (menu == null)
			{
				menu = new SystemContextMenu();
				Frm.ContextMenu = menu;
			}
			return new SystemMenu(Frm, menu);
		}

		/// <summary>
		/// Removes every item added to the form's system menu.
		/// </summary>
		public static void ResetSystemMenu(Form Frm)
		{
			ContextMenu menu = Frm.ContextMenu as SystemContextMenu;
			if (menu != null)
				menu.MenuItems.Clear();
		}

		/// <summary>
		/// Inserts a separator at the given position.
		/// </summary>
		public void InsertSeparator(int Pos)
		{
			m_Menu.MenuItems.Add(Pos, new MenuItem("-"));
		}

		/// <summary>
		/// Inserts an item at the given position; choosing it sends the form WM_SYSCOMMAND with
		/// ID as WParam.
		/// </summary>
		public void InsertMenu(int Pos, int ID, string Item)
		{
			m_Menu.MenuItems.Add(Pos, new SystemMenuItem(m_Form, ID, Item));
		}

		/// <summary>
		/// Marks the right-click menus made by <see cref="SystemMenu"/>.
		/// </summary>
		private class SystemContextMenu : ContextMenu
		{
		}

		/// <summary>
		/// A system-menu item that posts its command to the form.
		/// </summary>
		private class SystemMenuItem : MenuItem
		{
			private Form m_Form;
			private int m_ID;

			public SystemMenuItem(Form form, int id, string text) : base(text)
			{
				m_Form = form;
				m_ID = id;
			}

			protected override void OnClick(EventArgs e)
			{
				base.OnClick(e);
				// Posted, like Windows does, so the form may rebuild the menu after it has closed.
				m_Form.BeginInvoke(new MethodInvoker(SendCommand));
			}

			private void SendCommand()
			{
				// WndProc is protected, and Mono offers no SendMessage, so the form's own WndProc
				// override is called through reflection.
				Message m = Message.Create(m_Form.Handle, WM_SYSCOMMAND, new IntPtr(m_ID), IntPtr.Zero);
				MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(Message).MakeByRefType() }, null);
				wndProc.Invoke(m_Form, new object[] { m });
			}
		}
	}
}

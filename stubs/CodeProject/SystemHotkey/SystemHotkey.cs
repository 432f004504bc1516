// Stand-in for the CodeProject SystemHotkey component, a global hot key registered with Win32: X11
// has no global hot keys here, so it catches the key while the program has focus, through an
// IMessageFilter on the key-down messages.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace CodeProject.SystemHotkey
{
	/// <summary>
	/// A hot key that raises <see cref="Pressed"/>.
	/// </summary>
	public class SystemHotkey : Component, IMessageFilter
	{
		private const int WM_KEYDOWN = 0x0100;
		private const int WM_SYSKEYDOWN = 0x0104;

		private Keys m_Shortcut = Keys.None;
		private bool m_Registered = false;

		/// <summary>
		/// Raised when the hot key is pressed.
		/// </summary>
		public event EventHandler Pressed;

		/// <summary>
		/// Creates the hot key and adds it to the container.
		/// </summary>
		public SystemHotkey(IContainer container)
		{
			container.Add(this);
		}

		/// <summary>
		/// The key with its Control, Shift and Alt modifiers. Keys.None unregisters the hot key.
		/// </summary>
		public Keys Shortcut
		{
			get { return m_Shortcut; }
			set
			{
				m_Shortcut = value;
				if (value != Keys.None && !m_Registered)
				{
					Application.AddMessageFilter(this);
					m_Registered = true;
				}
				else if (value == Keys.None && m_Registered)
				{
					Application.RemoveMessageFilter(this);
					m_Registered = false;
				}
			}
		}

		/// <summary>
		/// Whether a hot key is set.
		/// </summary>
		public bool IsRegistered
		{
			get { return m_Registered; }
		}

		/// <summary>
		/// Raises <see cref="Pressed"/> and swallows the key when it matches the hot key.
		/// </summary>
		public bool PreFilterMessage(ref Message m)
		{
			if (m.Msg != WM_KEYDOWN && m.Msg != WM_SYSKEYDOWN)
				return false;

			Keys key = (Keys)(m.WParam.ToInt32() & (int)Keys.KeyCode) | Control.ModifierKeys;
			if (key != m_Shortcut)
				return false;

			if (Pressed != null)
				Pressed(this, EventArgs.Empty);
			return true;
		}

		/// <summary>
		/// Unregisters the hot key.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (m_Registered)
			{
				Application.RemoveMessageFilter(this);
				m_Registered = false;
			}
			base.Dispose(disposing);
		}
	}
}

// Stand-in for FormGlue, which sticks a window to the desktop with Win32 calls: here the form is
// kept at the bottom of the z-order and not on top until it is released. ShowInTaskbar is left
// alone, because changing it recreates the window under Mono.
using System;
using System.Windows.Forms;

namespace MyTodo
{
	/// <summary>
	/// Sticks a form to the desktop and releases it again.
	/// </summary>
	public class FormGlue
	{
		private Form m_Form;
		private bool m_Sticks = false;
		private bool m_OldTopMost;

		/// <summary>
		/// Glue for the form with the given window handle.
		/// </summary>
		public FormGlue(IntPtr handle)
		{
			m_Form = (Form)Control.FromHandle(handle);
		}

		/// <summary>
		/// Whether the form is stuck to the desktop.
		/// </summary>
		public bool SticksToDesktop
		{
			get { return m_Sticks; }
		}

		/// <summary>
		/// Sends the form to the back and keeps it there, not on top.
		/// </summary>
		public void StickToDesktop()
		{
			if (m_Sticks)
				return;

			m_OldTopMost = m_Form.TopMost;
			m_Form.TopMost = false;
			m_Form.Activated += new EventHandler(Form_Activated);
			m_Form.SendToBack();
			m_Sticks = true;
		}

		/// <summary>
		/// Gives the form back its former TopMost setting.
		/// </summary>
		public void ReleaseFromDesktop()
		{
			if (!m_Sticks)
				return;

			m_Form.Activated -= new EventHandler(Form_Activated);
			m_Form.TopMost = m_OldTopMost;
			m_Sticks = false;
		}

		private void Form_Activated(object sender, EventArgs e)
		{
			// A form on the desktop stays behind the other windows even when clicked.
			m_Form.SendToBack();
		}
	}
}

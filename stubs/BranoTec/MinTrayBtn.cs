// Stand-in for the BranoTec MinTrayBtn control, the extra "minimise to tray" caption button: X11
// has no such button, so it raises MinTrayBtnClicked when its form is minimised.
using System;
using System.Windows.Forms;

namespace BranoTec
{
	/// <summary>
	/// Raises <see cref="MinTrayBtnClicked"/> each time its form becomes minimised.
	/// </summary>
	public class MinTrayBtn
	{
		private Form m_Form;
		private FormWindowState m_LastState;

		/// <summary>
		/// Raised when the form is minimised.
		/// </summary>
		public event MinTrayBtnClickedEventHandler MinTrayBtnClicked;

		/// <summary>
		/// Watches the given form.
		/// </summary>
		public MinTrayBtn(Form form)
		{
			m_Form = form;
			m_LastState = form.WindowState;
			m_Form.Resize += new EventHandler(Form_Resize);
		}

		private void Form_Resize(object sender, EventArgs e)
		{
			FormWindowState state = m_Form.WindowState;
			bool minimised = state == FormWindowState.Minimized && m_LastState != FormWindowState.Minimized;

			// Stored before the event, since a handler that hides or restores the form resizes it
			// again.
			m_LastState = state;

			if (minimised && MinTrayBtnClicked != null)
				MinTrayBtnClicked(this, EventArgs.Empty);
		}
	}
}

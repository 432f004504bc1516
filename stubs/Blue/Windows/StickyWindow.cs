// Stand-in for the Blue.Windows.StickyWindow helper: snaps its form to the edges of the screen's
// working area when the form is moved near them, with managed Windows Forms calls only.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Blue.Windows
{
	/// <summary>
	/// Makes a form stick to the screen edges.
	/// </summary>
	public class StickyWindow
	{
		/// <summary>
		/// Distance in pixels at which the form snaps to an edge.
		/// </summary>
		private const int StickGap = 20;

		private Form m_Form;
		private bool m_StickToScreen = true;
		private bool m_Moving = false;

		/// <summary>
		/// Watches the moves of the given form.
		/// </summary>
		public StickyWindow(Form form)
		{
			m_Form = form;
			m_Form.Move += new EventHandler(Form_Move);
		}

		/// <summary>
		/// Whether the form snaps to the screen edges.
		/// </summary>
		public bool StickToScreen
		{
			get { return m_StickToScreen; }
			set { m_StickToScreen = value; }
		}

		private void Form_Move(object sender, EventArgs e)
		{
			// m_Moving skips the Move raised by the snap itself.
			if (!m_StickToScreen || m_Moving || m_Form.WindowState != FormWindowState.Normal)
				return;

			Rectangle bounds = m_Form.Bounds;
			Rectangle area = Screen.FromRectangle(bounds).WorkingArea;
			int x = bounds.X;
			int y = bounds.Y;

			if (Math.Abs(bounds.Left - area.Left) <= StickGap)
				x = area.Left;
			else if (Math.Abs(bounds.Right - area.Right) <= StickGap)
				x = area.Right - bounds.Width;

			if (Math.Abs(bounds.Top - area.Top) <= StickGap)
				y = area.Top;
			else if (Math.Abs(bounds.Bottom - area.Bottom) <= StickGap)
				y = area.Bottom - bounds.Height;

			if (x != bounds.X || y != bounds.Y)
			{
				m_Moving = true;
				m_Form.Location = new Point(x, y);
				m_Moving = false;
			}
		}
	}
}

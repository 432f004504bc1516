// Stand-in for PerPixelAlphaForm, a borderless layered window that shows a bitmap through Win32
// UpdateLayeredWindow: here a borderless form of the bitmap's size paints the bitmap itself.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MyTodo
{
	/// <summary>
	/// A borderless form that shows a bitmap.
	/// </summary>
	public class PerPixelAlphaForm : Form
	{
		private Bitmap m_Bitmap;

		/// <summary>
		/// Creates the borderless form.
		/// </summary>
		public PerPixelAlphaForm()
		{
			this.FormBorderStyle = FormBorderStyle.None;
			this.DoubleBuffered = true;
			// the form is as big as its bitmap and stays where it is put
			this.AutoScale = false;
			this.StartPosition = FormStartPosition.Manual;
		}

		/// <summary>
		/// Shows the bitmap, fully opaque, and sizes the form to it.
		/// </summary>
		public void SetBitmap(Bitmap bitmap)
		{
			SetBitmap(bitmap, 255);
		}

		/// <summary>
		/// Shows the bitmap with the given opacity (0 to 255) and sizes the form to it.
		/// </summary>
		public void SetBitmap(Bitmap bitmap, byte opacity)
		{
			// A copy is kept, as the layered window keeps its own pixels, so the caller may
			// dispose or reuse the bitmap.
			Bitmap old = m_Bitmap;
			m_Bitmap = new Bitmap(bitmap);
			if (old != null)
				old.Dispose();

			this.Size = m_Bitmap.Size;
			double o = opacity / 255.0;
			if (this.Opacity != o)
				this.Opacity = o;
			this.Invalidate();
		}

		/// <summary>
		/// Paints the bitmap.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			if (m_Bitmap != null)
				e.Graphics.DrawImage(m_Bitmap, 0, 0, m_Bitmap.Width, m_Bitmap.Height);
			base.OnPaint(e);
		}

		/// <summary>
		/// Frees the bitmap copy.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && m_Bitmap != null)
			{
				m_Bitmap.Dispose();
				m_Bitmap = null;
			}
			base.Dispose(disposing);
		}
	}
}

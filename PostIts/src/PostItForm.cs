using System;
using System.Drawing;
using System.Windows.Forms;

namespace MyTodo
{
    public partial class PostItForm
    {
        /// <summary>
        /// Margin in pixels between the edge of the note bitmap and its text.
        /// </summary>
        private const int TextMargin = 10;

        /// <summary>
        /// Redraws the note: takes a copy of the bitmap of PostItSize (for Automatic the smallest
        /// whose text area holds name and description) and draws the item's text on it.
        /// </summary>
        public void RefreshText()
        {
            Bitmap shared;
            switch (this.PostItSize)
            {
                case GraphicsSize.Small:
                    shared = PostItManager.Small;
                    break;
                case GraphicsSize.Medium:
                    shared = PostItManager.Medium;
                    break;
                case GraphicsSize.Big:
                    shared = PostItManager.Big;
                    break;
                default:
                    // Big is kept when not even the biggest holds the whole text.
                    shared = PostItManager.Big;
                    Bitmap[] sizes = new Bitmap[] { PostItManager.Small, PostItManager.Medium };
                    foreach (Bitmap b in sizes)
                    {
                        if (this.TextFits(b))
                        {
                            shared = b;
                            break;
                        }
                    }
                    break;
            }

            // The shared bitmap is never drawn on; every note gets its own copy.
            Bitmap old = this.MyBitmap;
            this.MyBitmap = new Bitmap(shared);
            this.BitmapDrawingArea = TextArea(this.MyBitmap);
            this.SetPerPixelBitmap(this.MyBitmap);
            if (old != null)
                old.Dispose();

            this.SetChecked();
        }

        /// <summary>
        /// The area of a note bitmap that holds the text.
        /// </summary>
        private static Rectangle TextArea(Bitmap b)
        {
            return new Rectangle(TextMargin, TextMargin, b.Width - 2 * TextMargin, b.Height - 2 * TextMargin);
        }

        /// <summary>
        /// Whether the one-line title and the wrapped description fit in the text area of b.
        /// </summary>
        private bool TextFits(Bitmap b)
        {
            Rectangle r = TextArea(b);
            Graphics g = this.CreateGraphics();
            SizeF body = g.MeasureString(TodoNote.Description, PostItManager.PostItFontBody, r.Width);
            g.Dispose();
            return PostItManager.PostItFontTitle.Height + body.Height <= r.Height;
        }

        /// <summary>
        /// Keeps the distance from the grabbed point to the note's corner for WinForm_MouseMove.
        /// </summary>
        private void WinForm_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.mouse_offset = new Point(-e.X, -e.Y);
        }
    }
}

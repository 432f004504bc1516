using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using MyTodo;

namespace MyTodo
{
    public class PostIt
    {
        public PostItForm MyForm;
        private TodoList MyList;
        /// <summary>
        /// Raised from Dispose at most once per PostIt, only while the form is still attached; it
        /// is static, so one subscriber hears about every note.
        /// </summary>
        public static event EventHandler ItemDisposed;

        //Used to determine the smallest and largest multi-monitor bounds.
        public static Screen SmallestX;
        public static Screen SmallestY;
        public static Screen BiggestX;
        public static Screen BiggestY;

        private TodoItemChangedEventHandler ItemChanged = null;

        #region Constructors and Destructors

        /// <summary>
        /// Creates a new postit.
        /// </summary>
        /// <param name="item"></param>
        public PostIt(TodoItem item)
        {
            this.MyList = item.ParentTodoList;
            this.MyForm = new PostItForm();
            this.MyForm.Note = item;

            // Closing the form and disposing the item both end in Dispose, so the note can be torn
            // down from either side.
            this.MyForm.Closed += this.Form_Disposed;
            this.MyForm.Note.ItemDisposed += this.Note_Disposed;

            this.MyForm.Tag = item.Index;

            // The assignment stores the handler and subscribes it in one expression.
            TodoItem.ItemChanged += this.ItemChanged = this.TodoItem_Changed;

            // Runs before Show so the window first appears on a monitor; here the location is
            // still the form's default.
            this.CheckBounds();

            this.MyForm.Show();
        }

        /// <summary>
        /// Creates a  new postit.
        /// </summary>
        /// <param name="MyList">The todo list with which this postit is associated.</param>
        /// <param name="Tag">The index of the item.</param>
        /// <param name="Position">Its position on the screen.</param>
        /// <param name="Settings">Its settings.</param>
        /// <param name="PostItSize">Its size.</param>
        public PostIt(TodoList MyList, int Tag, Point Position, int Settings, GraphicsSize PostItSize)
        {
            this.MyForm = new PostItForm();
            this.MyList = MyList;
            // Tag is the item index used to look the note up in the list.
            this.MyForm.Note = MyList.Items.GetItemByIndex(Tag);

            this.MyForm.Note.ItemDisposed += this.Note_Disposed;
            this.MyForm.Closed += this.Form_Disposed;

            this.MyForm.Tag = Tag;
            this.MyForm.Location = Position;

            this.MyForm.PostItSize = PostItSize;

            //Topmost setting
            if ((Settings & 1) > 0)
            {
                // Settings is a bit mask: bit value 1 makes the note topmost and hides it from the
                // taskbar, bit value 2 sticks it to the desktop, and 3 applies both in that order.
                this.MyForm.TopMost = true;
                this.MyForm.ShowInTaskbar = false;
            }

            //On desktop setting
            if ((Settings & 2) > 0)
            {
                this.MyForm.Sticker.StickToDesktop();
            }

            this.MyForm.PostItSize = PostItSize;

            TodoItem.ItemChanged += this.ItemChanged = this.TodoItem_Changed;

            this.CheckBounds();

            this.MyForm.Show();
        }

        /// <summary>
        /// Gets called when a note changes text.
        /// </summary>
        private void TodoItem_Changed(object sender, TodoItemChangedEventArgs e)
        {
            // MyForm is null once this PostIt has been disposed, so there is nothing left to
            // redraw.
            if (this.MyForm == null)
                return;

            if ((TodoItem)sender == this.MyForm.Note)
                this.MyForm.RefreshText();
        }

        /// <summary>
        /// Refreshes the note text.
        /// </summary>
        public void Refresh()
        {
            // Must not be called after Dispose, because MyForm is then null.
            this.MyForm.RefreshText();
        }

        public void Show()
        {
            this.MyForm.Show();
        }

        /// <summary>
        /// Called when the PostIt is garbage collected.
        /// </summary>
        ~PostIt()
        {
            this.Dispose();
        }

        /// <summary>
        /// Disposes the PostIt and closes its form.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Disposes the PostIt.
        /// </summary>
        /// <param name="CloseForm">Whether or not to close the PostIt form.</param>
        public void Dispose(bool CloseForm)
        {
            // Runs on every call, repeated ones included; removing a handler that is not attached
            // does nothing.
            TodoItem.ItemChanged -= this.ItemChanged;

            if (this.MyForm != null)
            {
                PostItForm form = this.MyForm;
                // Cleared first: Close raises Closed, which re-enters Dispose(false) through
                // Form_Disposed before this call returns, and a later Dispose finds nothing to do.
                this.MyForm = null;

                //If note active, close it
                if (CloseForm)
                {
                    // Logged only when this call closes the form itself, not when the form's own
                    // closing started the disposal.
                    Logger.Add("Disposing PostIt for item " + form.Note.Name);
                    form.Close();
                }

                //Trigger event if there are consumers, once for this PostIt
                if (PostIt.ItemDisposed != null)
                    ItemDisposed(this, new EventArgs());
            }
        }

        /// <summary>
        /// Disposes the postit when the todo item is disposed.
        /// </summary>
        void Note_Disposed(object sender, EventArgs e)
        {
            // Disposal of the item closes the note window as well.
            this.Dispose();
        }

        /// <summary>
        /// Called when the form is disposed (i.e. closed).
        /// </summary>
        void Form_Disposed(object sender, EventArgs e)
        {
            // The form is already closing, so false avoids calling Close a second time.
            this.Dispose(false);
        }

        /// <summary>
        /// Checks whether the PostIt is in a bound and, if not, binds it to the nearest one.
        /// </summary>
        public void CheckBounds()
        {
            // Only the window's top-left corner is tested: it is in bound if it lies inside any
            // screen's Bounds.
            Boolean inBound = false;

            //If its not yet intialized, do so.
            if (SmallestX == null)
            {
                // On the first call all four start at the primary screen and are replaced while
                // scanning; they then stay fixed for every later call and every PostIt.
                PostIt.SmallestX = Screen.PrimaryScreen;
                PostIt.SmallestY = Screen.PrimaryScreen;
                PostIt.BiggestX = Screen.PrimaryScreen;
                PostIt.BiggestY = Screen.PrimaryScreen;

                //Get the actual screens
                foreach (Screen s in Screen.AllScreens)
                {
                    if (s.Bounds.Contains(this.MyForm.Location))
                        inBound = true;


                    if (s.Bounds.X < PostIt.SmallestX.Bounds.X)
                        PostIt.SmallestX = s;
                    if (s.Bounds.Y < PostIt.SmallestY.Bounds.Y)
                        PostIt.SmallestY = s;

                    // BiggestX and BiggestY are chosen by the left and top edges of the screens,
                    // not by their right and bottom edges.
                    if (s.Bounds.X > PostIt.BiggestX.Bounds.X)
                        PostIt.BiggestX = s;
                    if (s.Bounds.Y > PostIt.BiggestY.Bounds.Y)
                        PostIt.BiggestY = s;
                }
            }
            else
            {
                //Get the actual screens
                foreach (Screen s in Screen.AllScreens)
                {
                    if (s.Bounds.Contains(this.MyForm.Location))
                        inBound = true;

                }
            }


            //Nope, out of bounds. Now try to move it into a bound
            if (!inBound)
            {
                Point p = this.MyForm.Location;

                // X is tested before Y and the first match wins. Example with two 1920-wide
                // screens at X 0 and 1920: location (4000, 50) is in neither, and 4000 > 1920 +
                // 1920, so the note is bound to BiggestX. A point that falls in a gap between
                // screens, yet within the overall range, stays where it is.
                if (p.X < SmallestX.Bounds.X)
                {
                    this.BindTo(PostIt.SmallestX);
                    return;
                }
                else if (p.X > BiggestX.Bounds.X + BiggestX.Bounds.Width)
                {
                    this.BindTo(PostIt.BiggestX);
                    return;
                }

                if (p.Y < SmallestY.Bounds.Y)
                {
                    this.BindTo(PostIt.SmallestY);
                    return;
                }
                else if (p.Y > BiggestY.Bounds.Y + BiggestY.Bounds.Height)
                {
                    this.BindTo(PostIt.BiggestY);
                    return;
                }
            }
        }

        private void BindTo(Screen s)
        {
            Point p = this.MyForm.Location;

            // Clamps so that the whole bitmap fits on the screen. Example: screen X 1920, width
            // 1920, bitmap 200 wide gives the range 1920..3640, so p.X 4000 becomes 3640. MyBitmap
            // must already exist.
            int x = BoundBy(p.X, s.Bounds.X, s.Bounds.X + s.Bounds.Width - this.MyForm.MyBitmap.Size.Width);
            int y = BoundBy(p.Y, s.Bounds.Y, s.Bounds.Y + s.Bounds.Height - this.MyForm.MyBitmap.Size.Height);

            p = new Point(x, y);

            Logger.Add(
                "Postit for item " +
                MyForm.Tag +
                " bound to pos " + p, Logger.Verbosity.MEDIUM);

            this.MyForm.Location = p;
        }

        /// <summary>
        /// Checks min first, then max; for example 150 bounded by 0..100 gives 100, and 50 is
        /// returned unchanged.
        /// </summary>
        private static int BoundBy(int num, int min, int max)
        {
            if (num < min)
                return min;
            else if (num > max)
                return max;
            else
                return num;
        }
        #endregion
    }

    public partial class PostItForm : PerPixelAlphaForm
    {
        private MenuItem ctx_pstit_big;
        private MenuItem ctx_desktop;
        private MenuItem ctx_size;
        private MenuItem ctx_pstit_aut;
        private MenuItem ctx_pstit_sma;
        private ContextMenu contextMenu1;
        private MenuItem ctx_close;
        private MenuItem ctx_topmost;
        private MenuItem ctx_showtodo;
        private MenuItem ctx_pstit_med;
        private MenuItem ctx_refresh;
        private MenuItem ctx_seperator1;
        private MenuItem ctx_seperator2;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Area inside the bitmap where SetPerPixelBitmap writes the title and, below it, the
        /// description.
        /// </summary>
        private Rectangle BitmapDrawingArea;
        private GraphicsSize postitsize = GraphicsSize.Automatic;
        /// <summary>
        /// Added to the screen cursor position in WinForm_MouseMove to get the window's new
        /// location while it is dragged.
        /// </summary>
        public Point mouse_offset;
        private TodoItem TodoNote;

        /// <summary>
        /// Created in the constructor from this form's window handle; used to stick the window to
        /// the desktop and to release it.
        /// </summary>
        public FormGlue Sticker;

        public GraphicsSize PostItSize
        {
            get { return this.postitsize; }
            // Every assignment redraws at once, including a value equal to the current one.
            set { this.postitsize = value; RefreshText(); }
        }

        public TodoItem Note
        {
            get { return TodoNote; }
            // Also copies the item index into Tag and redraws, so the value must not be null.
            set { TodoNote = value; this.Tag = TodoNote.Index; RefreshText(); }
        }


        public Bitmap MyBitmap;

        public PostItForm()
        {
            InitializeComponent();

            // Reading Handle creates the native window if it does not exist yet, so FormGlue gets
            // a real handle.
            Sticker = new FormGlue(this.Handle);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the check boxes in the context menu to matching options.
        /// </summary>
        public void SetChecked()
        {
            // All four are cleared first; a size outside the four cases leaves none checked.
            ctx_pstit_sma.Checked = false;
            ctx_pstit_med.Checked = false;
            ctx_pstit_big.Checked = false;
            ctx_pstit_aut.Checked = false;

            switch (this.PostItSize)
            {
                case GraphicsSize.Small:
                    ctx_pstit_sma.Checked = true;
                    break;
                case GraphicsSize.Medium:
                    ctx_pstit_med.Checked = true;
                    break;
                case GraphicsSize.Big:
                    ctx_pstit_big.Checked = true;
                    break;
                case GraphicsSize.Automatic:
                    ctx_pstit_aut.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// Gets called when the PostIt is double-clicked.
        /// </summary>
        private void TodoForm_DoubleClicked(object sender, EventArgs e)
        {
            Note.ParentTodoList.FocusItem(Note);
        }

        private void SetPerPixelBitmap(Bitmap b)
        {
            try
            {
                // Draws onto b in place: the name is cut to one line with an ellipsis, and the
                // description wraps in the area below the title font's height. The result is then
                // handed to SetBitmap.
                Graphics g = Graphics.FromImage(b);

                Font MyHeadFont = PostItManager.PostItFontTitle;
                Font BodyFont = PostItManager.PostItFontBody;
                Brush MyStringBrush = new SolidBrush(Color.Black);

                Rectangle r = this.BitmapDrawingArea;
                g.DrawString(this.TruncateString(TodoNote.Name, MyHeadFont, g, r.Width), MyHeadFont, MyStringBrush, r.X, r.Y);
                g.DrawString(TodoNote.Description, BodyFont, MyStringBrush, new RectangleF(r.X, r.Y + MyHeadFont.Height, r.Width, r.Height - MyHeadFont.Height));
                g.DrawImage(b, 0, 0);
                MyStringBrush.Dispose();
                g.Dispose();

                SetBitmap(b);
            }
            catch (ApplicationException ae)
            {
                // An ApplicationException shows only its message; any other exception shows its
                // full text.
                MessageBox.Show(this, ae.Message, "Error with bitmap.", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception e)
            {
                MessageBox.Show(this, e.ToString(), "Could not open image file.", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Truncates the text with "..." when text is too wide for the area.
        /// </summary>
        private string TruncateString(string str, Font font, Graphics g, int width)
        {
            // Removes one character at a time and measures again until the text plus "..." fits.
            // Example: width 100, text 130 and "..." 12 wide, so trimming goes on until the text
            // is at most 88 wide.
            int strw = StringHelper.MeasureDisplayStringWidth(g, str, font);
            int fontw = StringHelper.MeasureDisplayStringWidth(g, "...", font);

            if (strw > width)
            {
                while (strw + fontw > width)
                {
                    str = str.Substring(0, str.Length - 1);
                    strw = StringHelper.MeasureDisplayStringWidth(g, str, font);
                }
                str += "...";
            }

            return str;
        }

        #region Initialization
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
            this.ctx_seperator2 = new System.Windows.Forms.MenuItem();
            this.ctx_seperator1 = new System.Windows.Forms.MenuItem();
            this.ctx_refresh = new System.Windows.Forms.MenuItem();
            this.ctx_pstit_med = new System.Windows.Forms.MenuItem();
            this.ctx_showtodo = new System.Windows.Forms.MenuItem();
            this.ctx_topmost = new System.Windows.Forms.MenuItem();
            this.ctx_close = new System.Windows.Forms.MenuItem();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.ctx_pstit_sma = new System.Windows.Forms.MenuItem();
            this.ctx_pstit_aut = new System.Windows.Forms.MenuItem();
            this.ctx_size = new System.Windows.Forms.MenuItem();
            this.ctx_desktop = new System.Windows.Forms.MenuItem();
            this.ctx_pstit_big = new System.Windows.Forms.MenuItem();
            // 
            // ctx_seperator2
            // 
            this.ctx_seperator2.Index = 5;
            this.ctx_seperator2.Text = "-";
            // 
            // ctx_seperator1
            // 
            this.ctx_seperator1.Index = 1;
            this.ctx_seperator1.Text = "-";
            // 
            // ctx_refresh
            // 
            this.ctx_refresh.Index = 6;
            this.ctx_refresh.Text = "Refresh";
            this.ctx_refresh.Click += new System.EventHandler(this.ctx_refresh_Click);
            // 
            // ctx_pstit_med
            // 
            this.ctx_pstit_med.Index = 2;
            this.ctx_pstit_med.Text = "Medium";
            this.ctx_pstit_med.Click += new System.EventHandler(this.ctx_pstit_med_Click);
            // 
            // ctx_showtodo
            // 
            this.ctx_showtodo.Index = 0;
            this.ctx_showtodo.Text = "Show Todo";
            this.ctx_showtodo.Click += new System.EventHandler(this.ctx_showtodo_Click);
            // 
            // ctx_topmost
            // 
            this.ctx_topmost.Index = 2;
            this.ctx_topmost.Text = "Always on Top";
            this.ctx_topmost.Click += new System.EventHandler(this.ctx_topmost_Click);
            // 
            // ctx_close
            // 
            this.ctx_close.Index = 7;
            this.ctx_close.Text = "Close";
            this.ctx_close.Click += new System.EventHandler(this.ctx_close_Click);
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.ctx_showtodo,
            this.ctx_seperator1,
            this.ctx_topmost,
            this.ctx_desktop,
            this.ctx_size,
            this.ctx_seperator2,
            this.ctx_refresh,
            this.ctx_close});
            this.contextMenu1.Popup += new System.EventHandler(this.TodoForm_ContextMenuPopup);
            // 
            // ctx_pstit_sma
            // 
            this.ctx_pstit_sma.Index = 3;
            this.ctx_pstit_sma.Text = "Small";
            this.ctx_pstit_sma.Click += new System.EventHandler(this.ctx_pstit_sma_Click);
            // 
            // ctx_pstit_aut
            // 
            this.ctx_pstit_aut.Index = 0;
            this.ctx_pstit_aut.Text = "Auto";
            this.ctx_pstit_aut.Click += new System.EventHandler(this.ctx_pstit_aut_Click);
            // 
            // ctx_size
            // 
            this.ctx_size.Index = 4;
            this.ctx_size.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.ctx_pstit_aut,
            this.ctx_pstit_big,
            this.ctx_pstit_med,
            this.ctx_pstit_sma});
            this.ctx_size.Text = "Size";
            // 
            // ctx_desktop
            // 
            this.ctx_desktop.Index = 3;
            this.ctx_desktop.Text = "Stick to Desktop";
            this.ctx_desktop.Click += new System.EventHandler(this.ctx_desktop_Click);
            // 
            // ctx_pstit_big
            // 
            this.ctx_pstit_big.Index = 1;
            this.ctx_pstit_big.Text = "Big";
            this.ctx_pstit_big.Click += new System.EventHandler(this.ctx_pstit_big_Click);
            // 
            // PostItForm
            // 
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.ContextMenu = this.contextMenu1;
            this.Name = "PostItForm";
            this.Text = "TodoForm";
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.WinForm_MouseDown);
            this.DoubleClick += new System.EventHandler(this.TodoForm_DoubleClicked);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.WinForm_MouseMove);

        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// The PostItSize setter redraws, and SetChecked then moves the check mark to the new size.
        /// </summary>
        private void ctx_pstit_aut_Click(object sender, EventArgs e)
        {
            this.PostItSize = GraphicsSize.Automatic;
            this.SetChecked();
        }

        private void ctx_pstit_big_Click(object sender, EventArgs e)
        {
            this.PostItSize = GraphicsSize.Big;
            this.SetChecked();
        }

        private void ctx_pstit_med_Click(object sender, EventArgs e)
        {
            this.PostItSize = GraphicsSize.Medium;
            this.SetChecked();
        }

        private void ctx_pstit_sma_Click(object sender, EventArgs e)
        {
            this.PostItSize = GraphicsSize.Small;
            this.SetChecked();
        }

        private void ctx_showtodo_Click(object sender, EventArgs e)
        {
            Note.ParentTodoList.FocusItem(Note);
        }

        private void ctx_refresh_Click(object sender, EventArgs e)
        {
            this.RefreshText();
        }

        private void ctx_close_Click(object sender, EventArgs e)
        {
            // Closing raises Closed, which the owning PostIt handles by disposing itself through
            // Form_Disposed.
            this.Close();
        }

        private void ctx_topmost_Click(object sender, EventArgs e)
        {
            // Always on top and desktop sticking exclude each other: toggling topmost releases the
            // desktop sticking if it was checked. A topmost note is hidden from the taskbar.
            this.ctx_topmost.Checked = !this.ctx_topmost.Checked;
            if (this.ctx_desktop.Checked)
            {
                this.ctx_desktop.Checked = false;
                this.Sticker.ReleaseFromDesktop();
            }
            this.ShowInTaskbar = !this.ctx_topmost.Checked;
            this.TopMost = this.ctx_topmost.Checked;
            RefreshText();
        }

        private void ctx_desktop_Click(object sender, EventArgs e)
        {
            // Sticking clears topmost but leaves ShowInTaskbar as it was.
            this.ctx_desktop.Checked = !this.ctx_desktop.Checked;
            if (this.ctx_desktop.Checked)
            {

                if (this.ctx_topmost.Checked)
                {
                    this.ctx_topmost.Checked = false;
                    this.TopMost = false;
                }

                this.Sticker.StickToDesktop();
            }
            else
            {
                this.Sticker.ReleaseFromDesktop();
            }
        }

        private void TodoForm_ContextMenuPopup(object sender, EventArgs e)
        {
            // The checks are read back from the real window state each time, since the PostIt
            // constructor can set topmost and desktop sticking without touching these menu items.
            this.ctx_desktop.Checked = Sticker.SticksToDesktop;
            this.ctx_topmost.Checked = this.TopMost;
        }

        private void WinForm_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // MousePosition is in screen coordinates. Every move with the left button held
                // repositions the window and marks the running list as changed.
                Point p = System.Windows.Forms.Control.MousePosition;
                p.Offset(this.mouse_offset.X, this.mouse_offset.Y);

                this.Location = p;

                RunningConfig.CurrentList.HasChanged = true;
            }
        }
        #endregion
    }
}

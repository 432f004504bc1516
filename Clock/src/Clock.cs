/*
 * Puts a clock label near the top-right of the main form and refreshes it once a second from a
 * timer. The constructor sizes the label to fit the full date-and-time text and stores that width
 * in wdt. On each resize, the free space to the right of the last toolbar button picks a display
 * mode. The timer then reads that mode to choose a shorter format or leave the text alone.
 */
using System;
using MyTodo;
using System.Windows.Forms;
using System.Drawing;

namespace MyTodo
{
    public class Clock:PluginBase
    {

        private Label LabClock;
        public override string Version
        {
            get { return ""; }
        }

        private Timer timer;
        /// <summary>
        /// 0 is full date and time, 1 long time, 2 short time, 3 blank.
        /// </summary>
        private int mode;
        int wdt;

        public Clock(MainController Main)
        {
            mode = 0;
            try
            {
                LabClock = new Label();

                LabClock.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                //測量字串
                Graphics g = LabClock.CreateGraphics();
                // Measured once from the current full date-and-time string, plus 9 pixels of
                // padding; resizing compares against this width.
                wdt = StringHelper.MeasureDisplayStringWidth(g, DateTime.Now.ToString(), LabClock.Font) + 9;
                g.Dispose();
                //設定大小
                LabClock.Size = new Size(wdt, 16);
                //設定位置
                LabClock.Location = new Point(Main.MyForm.Width - LabClock.Width - 15, 8);

                LabClock.TextAlign = ContentAlignment.TopRight;
                LabClock.TabIndex = 22;
                LabClock.Text = DateTime.Now.ToString();
                Main.MyForm.AddControl(LabClock, 0);

                Main.MyForm.SizeChanged += new EventHandler(MyForm_SizeChanged);

                timer = new Timer();
                timer.Interval = 1000;
                timer.Tick += new EventHandler(timer_Tick);
                timer.Enabled = true;
            }
            catch (Exception e)
            {
                // Setup errors are shown in a message box instead of being thrown to the caller.
                MessageBox.Show(e.ToString());
            }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Case 3 never writes the text, so the empty text set on resize stays empty.
            switch (mode)
            {
                default: break;
                case 0:
                    LabClock.Text = DateTime.Now.ToString();
                    break;
                case 1:
                    LabClock.Text = DateTime.Now.ToLongTimeString();
                    break;
                case 2:
                    LabClock.Text = DateTime.Now.ToShortTimeString();
                    break;
                case 3:
                    break;
            }
        }

        private void MyForm_SizeChanged(object sender, EventArgs e)
        {
            MainForm form = (MainForm)sender;
            // The gap from this button's right edge to the form's right edge is the room left for
            // the clock.
            Rectangle lastbuttonrect = form.toolbar.Buttons[form.toolbar.Buttons.Count - 1].Rectangle;
            // Later checks override earlier ones: with wdt 120, a gap of 133 or more gives mode 0,
            // under 133 mode 1, under 90 mode 2, under 80 mode 3.
            if (form.Width - lastbuttonrect.X - lastbuttonrect.Width < wdt + 13)
            {
                LabClock.Text = DateTime.Now.ToLongTimeString();
                // The label shrinks to the gap minus 15 so it does not cover the toolbar.
                LabClock.Width = form.Width - lastbuttonrect.X - lastbuttonrect.Width - 15;
                LabClock.Location = new Point(form.Width - LabClock.Width - 15, LabClock.Location.Y);
                mode = 1;
            }
            else
            {
                mode = 0;
                LabClock.Width = wdt;
                LabClock.Location = new Point(form.Width - LabClock.Width - 15, LabClock.Location.Y);
                LabClock.Text = DateTime.Now.ToString();
            }
            if (form.Width - lastbuttonrect.X - lastbuttonrect.Width < wdt - 30)
            {
                LabClock.Text = DateTime.Now.ToShortTimeString();
                mode = 2;
            }
            if (form.Width - lastbuttonrect.X - lastbuttonrect.Width < wdt - 40)
            {
                LabClock.Text = "";
                mode = 3;
            }
        }
    }
}

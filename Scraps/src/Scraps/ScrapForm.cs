using System;
using System.Drawing;
using System.Windows.Forms;

namespace Scraps
{
    /// <summary>
    /// This form is shown by the ScrapManager if the hotkey is pressed and fires
    /// its button event back to the ScrapManager, which then handles the
    /// given String
    /// </summary>
    public class ScrapForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// This Event is Fired if one of the buttons has been pressed
        /// </summary>
        public event System.EventHandler OnButonPress;
        /// <summary>
        /// Gets or sets the text in the scraptextbox
        /// </summary>
        public string ScrapText
        {
            get
            {
                return this.txtbx_scrap.Text;
            }
            set
            {
                this.txtbx_scrap.Text = value;
                // Puts the caret at the end so typing continues after restored text.
                this.txtbx_scrap.Select(this.txtbx_scrap.Text.Length, 0);
            }
        }
        private System.Windows.Forms.Button btn_additem;
        private System.Windows.Forms.Button btn_addscrap;
        private System.Windows.Forms.TextBox txtbx_scrap;
        private System.Windows.Forms.Button btn_leave;
        /// <summary>
        /// Gets the Selection Code:
        /// 0 if none
        /// 1 if item as scrap
        /// 2 if item as todoitem
        /// </summary>
        public int Selection = 0;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ScrapForm"/> class.
        /// </summary>
        public ScrapForm()
        {
            // The box is empty here, so both add buttons start disabled. Setting ScrapText later
            // re-enables them through TextChanged.
            InitializeComponent();

            //dirty...
            this.btn_additem.Enabled = this.txtbx_scrap.Text.Length > 0;
            this.btn_addscrap.Enabled = this.txtbx_scrap.Text.Length > 0;
        }


        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ScrapForm));
            this.btn_leave = new System.Windows.Forms.Button();
            this.txtbx_scrap = new System.Windows.Forms.TextBox();
            this.btn_addscrap = new System.Windows.Forms.Button();
            this.btn_additem = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // btn_leave
            //
            this.btn_leave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_leave.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_leave.Location = new System.Drawing.Point(214, 266);
            this.btn_leave.Name = "btn_leave";
            this.btn_leave.Size = new System.Drawing.Size(72, 24);
            this.btn_leave.TabIndex = 3;
            this.btn_leave.Text = "Leave";
            this.btn_leave.Click += new System.EventHandler(this.Btn_leaveClick);
            //
            // txtbx_scrap
            //
            this.txtbx_scrap.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            this.txtbx_scrap.Location = new System.Drawing.Point(0, 0);
            this.txtbx_scrap.Multiline = true;
            this.txtbx_scrap.Name = "txtbx_scrap";
            this.txtbx_scrap.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtbx_scrap.Size = new System.Drawing.Size(288, 258);
            this.txtbx_scrap.TabIndex = 0;
            this.txtbx_scrap.Text = "";
            this.txtbx_scrap.TextChanged += new System.EventHandler(this.txtbx_scrap_TextChanged);
            //
            // btn_addscrap
            //
            this.btn_addscrap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btn_addscrap.Location = new System.Drawing.Point(0, 266);
            this.btn_addscrap.Name = "btn_addscrap";
            this.btn_addscrap.Size = new System.Drawing.Size(88, 24);
            this.btn_addscrap.TabIndex = 1;
            this.btn_addscrap.Text = "Add as scrap";
            this.btn_addscrap.Click += new System.EventHandler(this.Btn_addscrapClick);
            //
            // btn_additem
            //
            this.btn_additem.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btn_additem.Location = new System.Drawing.Point(94, 266);
            this.btn_additem.Name = "btn_additem";
            this.btn_additem.Size = new System.Drawing.Size(104, 24);
            this.btn_additem.TabIndex = 2;
            this.btn_additem.Text = "Add as todo item";
            this.btn_additem.Click += new System.EventHandler(this.Btn_additemClick);
            //
            // ScrapForm
            //
            this.AutoScale = false;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btn_leave;
            this.ClientSize = new System.Drawing.Size(288, 293);
            this.Controls.Add(this.btn_leave);
            this.Controls.Add(this.btn_additem);
            this.Controls.Add(this.btn_addscrap);
            this.Controls.Add(this.txtbx_scrap);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ScrapForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Scrap";
            this.Resize += new System.EventHandler(this.ScrapForm_Resize);
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Handles the item Button clicked event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Btn_additemClick(object sender, System.EventArgs e)
        {
            // Selection must be set before the event fires, because the handler reads it from the
            // sender. The event args are always null.
            Selection = 2;
            if (this.OnButonPress != null)
            {
                OnButonPress(this, null);
            }

            //dirty...
            this.btn_additem.Enabled = this.txtbx_scrap.Text.Length > 0;
            // The handler may have cleared the text, so button state is worked out again.
            this.btn_addscrap.Enabled = this.txtbx_scrap.Text.Length > 0;
        }
        /// <summary>
        /// Handles the Scrap button clicked event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Btn_addscrapClick(object sender, System.EventArgs e)
        {
            // Code 1 files the text under the shared notes item.
            Selection = 1;
            if (this.OnButonPress != null)
            {
                OnButonPress(this, null);
            }

            //dirty...
            this.btn_additem.Enabled = this.txtbx_scrap.Text.Length > 0;
            this.btn_addscrap.Enabled = this.txtbx_scrap.Text.Length > 0;
        }
        /// <summary>
        /// Handles the leave button clicked events
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Btn_leaveClick(object sender, System.EventArgs e)
        {
            // Closing raises Closed, where the manager saves the text, position and size.
            this.Close();
        }

        /// <summary>
        /// Handles the TextChanged Event of the ScrapTextbox. Disables or Enables
        /// The Buttons if the Textbox contains Text or not
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void txtbx_scrap_TextChanged(object sender, System.EventArgs e)
        {
            this.btn_additem.Enabled = this.txtbx_scrap.Text.Length > 0;
            this.btn_addscrap.Enabled = this.txtbx_scrap.Text.Length > 0;
        }
        /// <summary>
        /// Hides buttons that no longer fit. At widths 290–291 and 174–175 neither branch runs, so
        /// visibility stays as it was and does not flicker near the limit.
        /// </summary>
        void ScrapForm_Resize(object sender, System.EventArgs e)
        {
            if (this.Width < 290)
                this.btn_additem.Visible = false;
            if (this.Width > 291)
                this.btn_additem.Visible = true;
            if (this.Width < 174)
                this.btn_addscrap.Visible = false;
            if (this.Width > 175)
                this.btn_addscrap.Visible = true;
        }
    }
}

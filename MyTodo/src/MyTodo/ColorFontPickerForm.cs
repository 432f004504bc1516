using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MyTodo
{
	/// <summary>
	/// This is the form where you can change the text colors. G'wan, peek into it if you don't believe in its existance ;)
	/// </summary>
	public class ColorFontPickerForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.GroupBox groupBox2;
		private TreeViewEx treeView1;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.ListBox listBox1;
		private System.Windows.Forms.Button btn_ok;
		private System.Windows.Forms.Button btn_setdefault;
		private System.Windows.Forms.TextBox txtbx_blue;
		private System.Windows.Forms.TextBox txtbx_green;
		private System.Windows.Forms.TextBox txtbx_red;
		private System.Windows.Forms.CheckBox chbx_cstm_color;
		private Azuria.Controls.ColorPicker.ColorPicker colorpicker;
		private System.Windows.Forms.CheckBox chbx_bold;
		private System.Windows.Forms.CheckBox chbx_italic;
		private System.Windows.Forms.CheckBox chbx_strike;

		/// <summary>
		/// Returns the Form's internal array of priority colors.
		/// Use it when you want to apply your changes.
		/// </summary>
		public Color[] PriorityColors
		{
			// Returns the internal array itself, so changes made by the caller also change what
			// this form edits and previews.
			get
			{
				return this._PriorityColors;
			}
		}

		/// <summary>
		/// Returns the Form's internal array of status colors.
		/// Use it when you want to apply your changes.
		/// </summary>
		public Color[] StatusColors
		{
			get
			{
				return this._StatusColors;
			}
		}

		/// <summary>
		/// Returns the Form's internal array of priority fonts.
		/// Use it when you want to apply your changes.
		/// </summary>
		public Font[] PriorityFonts
		{
			get
			{
				return this._PriorityFonts;
			}
		}
		
		/// <summary>
		/// Returns the Form's internal array of status fonts.
		/// Use it when you want to apply your changes.
		/// </summary>
		public Font[] StatusFonts
		{
			get
			{
				return this._StatusFonts;
			}
		}

		private Color[] _PriorityColors;
		private Color[] _StatusColors;
		private Font[] _PriorityFonts;
		private Font[] _StatusFonts;
		private System.ComponentModel.Container components = null;
		ArrayList nodes = new ArrayList(10);
		bool SuppressUpdates = false;
		bool DoClose = false;

		#region Constructors & Destructors

		/// <summary>
		/// Initiates a new ColorFontPickerForm which will edit the current values. 
		/// Don't forget to apply your changes after you've closed it, by using the PriorityColors/StatusColors/PriorityFonts/StatusFonts properties
		/// </summary>
		public ColorFontPickerForm()
		{
			this.InitializeComponent();
			// Each array is copied so that edits in this form leave RunningConfig's arrays
			// unchanged until the caller reads them back through the properties.
			this._PriorityColors = (Color[])RunningConfig.PriorityColors.Clone();
			this._PriorityFonts = (Font[])RunningConfig.PriorityFonts.Clone();
			this._StatusColors = (Color[])RunningConfig.StatusColors.Clone();
			this._StatusFonts = (Font[])RunningConfig.StatusFonts.Clone();
			this.RefillTree();
			// Selecting item 0 raises SelectedIndexChanged, which loads the style controls. It
			// also gives UpdateCurrentNode a valid index from the start.
			this.listBox1.SelectedItem = this.listBox1.Items[0];
		}

		/// <summary>
		/// Refills the nodes of the TreeView
		/// </summary>
		public void RefillTree()
		{
			//Add all the nodes
			this.nodes.Clear();
			this.treeView1.Nodes.Clear();
			TreeNode undone = new TreeNode("Not done");
			this.nodes.Add(undone);
			this.nodes.AddRange( new TreeNode[] {
													new TreeNode("Low priority"),
													new TreeNode("Normal priority"),
													new TreeNode("High priority"),
													new TreeNode("Urgent"),
													new TreeNode("Immediate")
												}
			 );
			// nodes must stay in the same order as listBox1's items: 0 is "Not done", 1 to 5 are
			// its priority children, and 6 to 9 are the statuses. The list index, the nodes index
			// and the array slot are all derived from each other on that basis.
			undone.Nodes.AddRange((TreeNode[])this.nodes.GetRange(1,5).ToArray(typeof(TreeNode)));
			this.treeView1.Nodes.Add(undone);
			this.nodes.AddRange( new TreeNode[] {
													new TreeNode("Done"),
													new TreeNode("Won't be done"),
													new TreeNode("In progress"),
													new TreeNode("Pending")
												}
			 );
			// The four status nodes are added as top-level roots beside "Not done", not as its
			// children.
			this.treeView1.Nodes.AddRange((TreeNode[])this.nodes.GetRange(6,4).ToArray(typeof(TreeNode)));
			this.treeView1.ExpandAll();

			//Update the nodes
			this.UpdateNodes();
			
		}
		#endregion

		#region Methods & shared resources

		/// <summary>
		/// Closes the form.
		/// </summary>
		public void CloseForm()
		{
			// The flag makes OnClosing let this close proceed instead of turning it into a hide.
			this.DoClose = true;
			this.Close();
		}
		#endregion
		
		#region Overridden methods

		/// <summary>
		/// Overridden. You don't want to close the form, but to hide it.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnClosing(CancelEventArgs e)
		{
			//If user wants to close it
			if (!this.DoClose)
			{//make it hide instead
				// Hiding keeps this instance and its edited arrays alive for the next time it is
				// shown. Only CloseForm lets the close go through.
				this.Hide();
				e.Cancel = true;
			}
			base.OnClosing (e);
		}


		/// <summary>
		/// Overridden. Expands the nodes when shown.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnVisibleChanged(EventArgs e)
		{
			if (this.Visible)
			{
				// RefillTree expands the tree too, but the preview is expanded again each time the
				// form becomes visible.
				this.treeView1.ExpandAll();
			}

			base.OnVisibleChanged (e);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		#endregion

		/// <summary>
		/// Required method for Visual Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.chbx_strike = new System.Windows.Forms.CheckBox();
			this.chbx_italic = new System.Windows.Forms.CheckBox();
			this.chbx_bold = new System.Windows.Forms.CheckBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.txtbx_blue = new System.Windows.Forms.TextBox();
			this.txtbx_green = new System.Windows.Forms.TextBox();
			this.txtbx_red = new System.Windows.Forms.TextBox();
			this.chbx_cstm_color = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.colorpicker = new Azuria.Controls.ColorPicker.ColorPicker();
			this.btn_ok = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.treeView1 = new TreeViewEx();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.btn_setdefault = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.chbx_strike);
			this.groupBox1.Controls.Add(this.chbx_italic);
			this.groupBox1.Controls.Add(this.chbx_bold);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.txtbx_blue);
			this.groupBox1.Controls.Add(this.txtbx_green);
			this.groupBox1.Controls.Add(this.txtbx_red);
			this.groupBox1.Controls.Add(this.chbx_cstm_color);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.colorpicker);
			this.groupBox1.Location = new System.Drawing.Point(120, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(224, 192);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Style";
			// 
			// chbx_strike
			// 
			this.chbx_strike.Location = new System.Drawing.Point(120, 168);
			this.chbx_strike.Name = "chbx_strike";
			this.chbx_strike.Size = new System.Drawing.Size(96, 16);
			this.chbx_strike.TabIndex = 14;
			this.chbx_strike.Text = "Strikethrough";
			this.chbx_strike.CheckedChanged += new System.EventHandler(this.chbx_strike_CheckedChanged);
			// 
			// chbx_italic
			// 
			this.chbx_italic.Location = new System.Drawing.Point(64, 168);
			this.chbx_italic.Name = "chbx_italic";
			this.chbx_italic.Size = new System.Drawing.Size(56, 16);
			this.chbx_italic.TabIndex = 13;
			this.chbx_italic.Text = "Italic";
			this.chbx_italic.CheckedChanged += new System.EventHandler(this.chbx_italic_CheckedChanged);
			// 
			// chbx_bold
			// 
			this.chbx_bold.Location = new System.Drawing.Point(8, 168);
			this.chbx_bold.Name = "chbx_bold";
			this.chbx_bold.Size = new System.Drawing.Size(56, 16);
			this.chbx_bold.TabIndex = 12;
			this.chbx_bold.Text = "Bold";
			this.chbx_bold.CheckedChanged += new System.EventHandler(this.chbx_bold_CheckedChanged);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(24, 104);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(40, 21);
			this.label4.TabIndex = 9;
			this.label4.Text = "Green";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(24, 128);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(40, 21);
			this.label3.TabIndex = 8;
			this.label3.Text = "Blue";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(24, 80);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(40, 21);
			this.label2.TabIndex = 7;
			this.label2.Text = "Red";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtbx_blue
			// 
			this.txtbx_blue.Location = new System.Drawing.Point(72, 128);
			this.txtbx_blue.Name = "txtbx_blue";
			this.txtbx_blue.Size = new System.Drawing.Size(56, 20);
			this.txtbx_blue.TabIndex = 6;
			this.txtbx_blue.Text = "";
			this.txtbx_blue.TextChanged += new System.EventHandler(this.txtbx_blue_TextChanged);
			// 
			// txtbx_green
			// 
			this.txtbx_green.Location = new System.Drawing.Point(72, 104);
			this.txtbx_green.Name = "txtbx_green";
			this.txtbx_green.Size = new System.Drawing.Size(56, 20);
			this.txtbx_green.TabIndex = 5;
			this.txtbx_green.Text = "";
			this.txtbx_green.TextChanged += new System.EventHandler(this.txtbx_green_TextChanged);
			// 
			// txtbx_red
			// 
			this.txtbx_red.Location = new System.Drawing.Point(72, 80);
			this.txtbx_red.Name = "txtbx_red";
			this.txtbx_red.Size = new System.Drawing.Size(56, 20);
			this.txtbx_red.TabIndex = 4;
			this.txtbx_red.Text = "";
			this.txtbx_red.TextChanged += new System.EventHandler(this.txtbx_red_TextChanged);
			// 
			// chbx_cstm_color
			// 
			this.chbx_cstm_color.Location = new System.Drawing.Point(8, 64);
			this.chbx_cstm_color.Name = "chbx_cstm_color";
			this.chbx_cstm_color.Size = new System.Drawing.Size(152, 16);
			this.chbx_cstm_color.TabIndex = 3;
			this.chbx_cstm_color.Text = "or define a custom one";
			this.chbx_cstm_color.CheckedChanged += new System.EventHandler(this.chbx_cstm_color_CheckedChanged);
			// 
			// label1
			// 
			this.label1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.label1.Location = new System.Drawing.Point(8, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 16);
			this.label1.TabIndex = 2;
			this.label1.Text = "Pick a color";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// colorpicker
			// 
			this.colorpicker.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.colorpicker.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.colorpicker.Location = new System.Drawing.Point(8, 36);
			this.colorpicker.Name = "colorpicker";
			this.colorpicker.Size = new System.Drawing.Size(176, 21);
			this.colorpicker.TabIndex = 1;
			this.colorpicker.SelectedIndexChanged += new System.EventHandler(this.colorpicker_SelectedIndexChanged);
			// 
			// btn_ok
			// 
			this.btn_ok.Anchor = (System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom);
			this.btn_ok.Location = new System.Drawing.Point(8, 197);
			this.btn_ok.Name = "btn_ok";
			this.btn_ok.Size = new System.Drawing.Size(96, 24);
			this.btn_ok.TabIndex = 5;
			this.btn_ok.Text = "Close";
			this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.treeView1);
			this.groupBox2.Location = new System.Drawing.Point(352, 0);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(152, 192);
			this.groupBox2.TabIndex = 4;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Preview";
			// 
			// treeView1
			// 
			this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeView1.ImageIndex = -1;
			this.treeView1.Location = new System.Drawing.Point(3, 16);
			this.treeView1.Name = "treeView1";
			this.treeView1.SelectedImageIndex = -1;
			this.treeView1.Size = new System.Drawing.Size(146, 173);
			this.treeView1.TabIndex = 0;
			this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.listBox1);
			this.groupBox3.Location = new System.Drawing.Point(0, 0);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(112, 192);
			this.groupBox3.TabIndex = 7;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Status";
			// 
			// listBox1
			// 
			this.listBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listBox1.Items.AddRange(new object[] {
															  "Not done",
															  "- Priority Low ",
															  "- Priority Normal ",
															  "- Priority High",
															  "- Priority Urgent",
															  "- Priority Immediate",
															  "Done",
															  "Won\'t be done",
															  "In progress",
															  "Pending"});
			this.listBox1.Location = new System.Drawing.Point(3, 16);
			this.listBox1.Name = "listBox1";
			this.listBox1.Size = new System.Drawing.Size(106, 173);
			this.listBox1.TabIndex = 4;
			this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
			// 
			// btn_setdefault
			// 
			this.btn_setdefault.Anchor = (System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom);
			this.btn_setdefault.Location = new System.Drawing.Point(386, 197);
			this.btn_setdefault.Name = "btn_setdefault";
			this.btn_setdefault.Size = new System.Drawing.Size(112, 24);
			this.btn_setdefault.TabIndex = 8;
			this.btn_setdefault.Text = "Set default values";
			this.btn_setdefault.Click += new System.EventHandler(this.btn_setdefault_Click);
			// 
			// ColorFontPickerForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(506, 226);
			this.Controls.Add(this.btn_setdefault);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.btn_ok);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "ColorFontPickerForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Edit priority and status font colors";
			this.Load += new System.EventHandler(this.ColorFontPickerForm_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Hides the form.
		/// </summary>
		private void btn_ok_Click(object sender, System.EventArgs e)
		{
			this.Hide();
		}

		/// <summary>
		/// Refills the colors and fonts back to the original defaults.
		/// </summary>
		private void btn_setdefault_Click(object sender, System.EventArgs e)
		{
			// Copied for the same reason as in the constructor, so edits never reach
			// DefaultConfig's arrays.
			this._PriorityColors = (Color[])DefaultConfig.PriorityColors.Clone();
			this._PriorityFonts = (Font[])DefaultConfig.PriorityFonts.Clone();
			this._StatusColors = (Color[])DefaultConfig.StatusColors.Clone();
			this._StatusFonts = (Font[])DefaultConfig.StatusFonts.Clone();
			this.RefillTree();
			// the style controls show the defaults of the selected item, so a later change starts from them
			this.listBox1_SelectedIndexChanged(sender, e);
		}

		/// <summary>
		/// Updates the data (colorpicker, textboxes, checkboxes) to match the currently selected index in the list.
		/// </summary>
		private void listBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int SelectedItem = this.listBox1.SelectedIndex;

			Color[] Colors;
			Font[] Fonts;

			#region Prepare data
			//Priorities are the first 6 items (0, 1, 2, 3, 4, 5)
			if (SelectedItem < 6)
			{
				Colors = this._PriorityColors;
				Fonts = this._PriorityFonts;
			}
			else
			{//status are the next 4 items (6, 7, 8, 9)
				Colors = this._StatusColors;
				Fonts = this._StatusFonts;
				SelectedItem -= 6; //6->0, 7->1, 8->2, 9->3
			}
			#endregion


			#region Update list

			//of course not to trigger the events now, so we won't have the textboxes saving the changes accidentaly
			this.SuppressUpdates = true;

			// IsKnownColor decides the mode. Named colours from the picker go to the picker, and
			// FromArgb colours go to the red, green and blue boxes.
			if (Colors[SelectedItem].IsKnownColor)
			{
				//Update the Colorpicker
				this.colorpicker.SelectedColor = Colors[SelectedItem];
				this.colorpicker.Enabled = true;
				this.colorpicker.Enabled = true;

				//And textboxes
				this.txtbx_blue.Clear();
				this.txtbx_blue.Enabled = false;
				this.txtbx_green.Clear();
				this.txtbx_green.Enabled = false;
				this.txtbx_red.Clear();
				this.txtbx_red.Enabled = false;

				//And the checkbox
				this.chbx_cstm_color.Checked = false;
			}
			else
			{//Color is custom
				//Update the colorpicker
				this.colorpicker.Enabled = false;

				//And textboxes
				this.txtbx_blue.Enabled = true;
				this.txtbx_green.Enabled = true;
				this.txtbx_red.Enabled = true;
				
				//And the checkbox
				this.chbx_cstm_color.Checked = true;

				//And the values of the textboxes themselves
				this.txtbx_blue.Text = "" + Convert.ToInt32(Colors[SelectedItem].B);
				this.txtbx_red.Text = "" + Convert.ToInt32(Colors[SelectedItem].R);
				this.txtbx_green.Text = "" + Convert.ToInt32(Colors[SelectedItem].G);
			}
			#endregion

			#region Update checkboxes
			//Update strikethrough
			if (Fonts[SelectedItem].Strikeout)
			{
				this.chbx_strike.Checked = true;
			}
			else
			{
				this.chbx_strike.Checked = false;
			}

			//Bold
			if (Fonts[SelectedItem].Bold)
			{
				this.chbx_bold.Checked = true;
			}
			else
			{
				this.chbx_bold.Checked = false;
			}

			//Italics
			if (Fonts[SelectedItem].Italic)
			{
				this.chbx_italic.Checked = true;
			}
			else
			{
				this.chbx_italic.Checked = false;
			}
			#endregion

			// Re-enabling and then calling UpdateCurrentNode writes the loaded values back. The
			// font for this slot is rebuilt from RunningConfig.DefaultFont with the loaded style.
			this.SuppressUpdates = false; //Done, OnValueChange events will be triggered again.
			this.UpdateCurrentNode();
		}

		/// <summary>
		/// Sets the colorpicker & textboxes to enable/disable based on whether checkbox is checked.
		/// </summary>
		private void chbx_cstm_color_CheckedChanged(object sender, System.EventArgs e)
		{
			//If we want a custom color
			if (this.chbx_cstm_color.Checked)
			{
				//Disable the colorpicker
				this.colorpicker.Enabled = false;

				//Enable the textboxes
				this.txtbx_blue.Enabled = true;
				this.txtbx_green.Enabled = true;
				this.txtbx_red.Enabled = true;
			}
			else //if we would like one predefined
			{
				//Enable the colorpicker
				this.colorpicker.Enabled = true;

				//Disable + erase the textboxes
				this.txtbx_blue.Clear();
				this.txtbx_blue.Enabled = false;
				this.txtbx_green.Clear();
				this.txtbx_green.Enabled = false;
				this.txtbx_red.Clear();
				this.txtbx_red.Enabled = false;
			}
		}

		/// <summary>
		/// Literally. Updates the currently selected node's color.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void colorpicker_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.UpdateCurrentNode();
		}

		/// <summary>
		/// Called when user changes red value.
		/// Updates the current node.
		/// </summary>
		private void txtbx_red_TextChanged(object sender, System.EventArgs e)
		{
			//Don't wanna update
			if (this.SuppressUpdates)
				return;

			// Only the first flawed box in red, green, blue order is reported. A later box is
			// marked only once the earlier ones are valid.
			int flawed = this.FlawedColor();

			//If the error was in the red
			if (flawed != 1)
			{
				//and the color of the textbox is red
				if (this.txtbx_red.BackColor == Color.LightCoral)
				{
					this.txtbx_red.BackColor = SystemColors.Window; //make it normal
				}
			}


			if (flawed == 0) //if the inputs are valid
			{
				this.UpdateCurrentNode();
			}

			if (flawed == 1) //If there's an error in red
			{//Mark it in red
				this.txtbx_red.BackColor = Color.LightCoral;
			}
		}
		
		/// <summary>
		/// Called when user changes green value.
		/// Updates the current node.
		/// </summary>
		private void txtbx_green_TextChanged(object sender, System.EventArgs e)
		{
			//Don't wanna update
			if (this.SuppressUpdates)
				return;

			int flawed = this.FlawedColor();


			//If there's no error in here but the color would be red
			if (flawed != 2)
			{
				if (this.txtbx_green.BackColor == Color.LightCoral)
				{
					this.txtbx_green.BackColor = SystemColors.Window; //make it normal
				}
			}

			if (flawed == 0) //If there's no error
			{
				this.UpdateCurrentNode();
			}

			if (flawed == 2) //if so
			{
				this.txtbx_green.BackColor = Color.LightCoral;
			}
		}

		/// <summary>
		/// Called when user changes blue value.
		/// Updates the current node.
		/// </summary>
		private void txtbx_blue_TextChanged(object sender, System.EventArgs e)
		{
			//Don't wanna update
			if (this.SuppressUpdates)
				return;

			int flawed = this.FlawedColor();

			//If there's no error in here but the color would be red
			if (flawed != 3)
			{
				if (this.txtbx_blue.BackColor == Color.LightCoral)
				{
					this.txtbx_blue.BackColor = SystemColors.Window; //make it normal
				}
			}


			if (flawed == 0) //If there's no error
			{
				this.UpdateCurrentNode();
			}

			if (flawed == 3) //if ther's an error in the blue textbox
			{
				this.txtbx_blue.BackColor = Color.LightCoral;
			}
		}

		/// <summary>
		/// Called when user checks if text should be bold.
		/// Updates the current node.
		/// </summary>
		private void chbx_bold_CheckedChanged(object sender, System.EventArgs e)
		{
			this.UpdateCurrentNode();
		}

		/// <summary>
		/// Called when user checks if text should be italic.
		/// Updates the current node.
		/// </summary>
		private void chbx_italic_CheckedChanged(object sender, System.EventArgs e)
		{
			this.UpdateCurrentNode();
		}

		/// <summary>
		/// Called when user checks if text should be with strike-through.
		/// Updates the current node.
		/// </summary>
		private void chbx_strike_CheckedChanged(object sender, System.EventArgs e)
		{
			this.UpdateCurrentNode();
		}

		/// <summary>
		/// Checks whether any of the textboxes holds something other than up to three digits.
		/// </summary>
		/// <returns>0 if none of the inputs are flawed, 1 if the value in the red textbox is flawed, 2 if the value in the green textbox is flawed, 3 if the value in the blue textbox is flawed.</returns>
		private int FlawedColor()
		{
			// Accepts zero to three digits. Empty text passes and later counts as 0. Input like
			// "12a" or "1000" fails, which keeps Convert.ToInt32 in UpdateCurrentNode from
			// throwing.
			if (!System.Text.RegularExpressions.Regex.Match( this.txtbx_red.Text, "^[0-9]{0,3}$").Success)
				return 1;

			if (!System.Text.RegularExpressions.Regex.Match( this.txtbx_green.Text, "^[0-9]{0,3}$").Success)
				return 2;

			if (!System.Text.RegularExpressions.Regex.Match( this.txtbx_blue.Text, "^[0-9]{0,3}$").Success)
				return 3;

			return 0;
		}


		/// <summary>
		/// Updates the nodes in the TreeView to resemble the newly created changes. Only executed from RefillTree().
		/// </summary>
		private void UpdateNodes()
		{
			//Update everything
			for (int i = 0; i < this.nodes.Count; ++i)
			{
				Font f;
				Color c;
				//The first 6 is priority, second 4 is status
				if (i<6)
				{
					c = this._PriorityColors[i];
					f = this._PriorityFonts[i];
				}
				else
				{
					c = this._StatusColors[i-6];
					f = this._StatusFonts[i-6];
				}

				TreeNode thisnode = (TreeNode)this.nodes[i];
				string s = thisnode.Text;
				// Text is cleared before the style change and restored after it. Keep that order
				// around ForeColor and NodeFont.
				thisnode.Text = ""; //Workaroun ... believe it or not, the only working one.
				thisnode.ForeColor = c;
				thisnode.NodeFont = f;
				thisnode.Text = s;
			}
		}


		/// <summary>
		/// Updates the currently selected node in TreeView.
		/// </summary>
		private void UpdateCurrentNode()
		{
			// FlawedColor also runs in named-colour mode. There the boxes are cleared, and empty
			// text passes the check.
			if (this.SuppressUpdates || this.FlawedColor() != 0)
				return;


			int SelectedIndex = this.listBox1.SelectedIndex; //Remember the index
			Color newcolor;
			Font newfont;

			//If it's a user color
			if (this.chbx_cstm_color.Checked)
			{
				//We need some ints
				int r = 0;
				int g = 0;
				int b = 0;
				
				//prevent updates, if any is out of bounds, we will change its number, and it will call the OnTextChange event, which would thus result in double calling.
				this.SuppressUpdates = true;

				//Check red
				if (this.txtbx_red.Text.Length != 0)
				{
					// Three digits allow at most 999, so only the upper bound can actually be
					// exceeded.
					r = Convert.ToInt32(this.txtbx_red.Text);
					if (r > 255 || r < 0)
					{
						// Writing Text raises TextChanged, which returns early because
						// SuppressUpdates is set. For example, 300 becomes 255 in both the box and
						// the colour.
						this.txtbx_red.Text = "" + (r = this.BoundBy(r, 0, 255));
					}
				}

				//Check green
				if (this.txtbx_green.Text.Length != 0)
				{
					g = Convert.ToInt32(this.txtbx_green.Text);
					if (g > 255 || g < 0)
					{
						this.txtbx_green.Text = "" + (g = this.BoundBy(g, 0, 255));
					}
				}
				
				//Check blue
				if (this.txtbx_blue.Text.Length != 0)
				{
					b = Convert.ToInt32(this.txtbx_blue.Text);
					if (b > 255 || b < 0)
					{
						this.txtbx_blue.Text = "" + (b = this.BoundBy(b, 0, 255));
					}
				}

				this.SuppressUpdates = false; //Done.

				// FromArgb gives alpha 255 and a colour whose IsKnownColor is false, even when the
				// values match a named colour. Reselecting this item therefore opens it in custom
				// mode.
				newcolor = Color.FromArgb( r, g, b );
			}
			else //if it's predefined
			{
				//Update the colorpicker
				newcolor = this.colorpicker.SelectedColor;
			}

			#region Update tresordloses Fonts
			FontStyle fs = FontStyle.Regular;
			if (this.chbx_bold.Checked)
			{
				fs = fs | FontStyle.Bold; //must be even bolder ;P
			}
			if (this.chbx_italic.Checked)
			{
				fs = fs | FontStyle.Italic; //hm, maybe if I combine it with bold?
			}
			if (this.chbx_strike.Checked)
			{
				fs = fs | FontStyle.Strikeout; //yee-haw
			}

			// Only the style comes from the checkboxes. Family and size always come from
			// RunningConfig.DefaultFont.
			newfont = new Font(RunningConfig.DefaultFont, fs);
			#endregion

			//Save them.
			if (SelectedIndex < 6)
			{
				this._PriorityColors[SelectedIndex] = newcolor;
				this._PriorityFonts[SelectedIndex] = newfont;;
			}
			else
			{
				this._StatusColors[SelectedIndex-6] = newcolor;
				this._StatusFonts[SelectedIndex-6] = newfont;
			}

			//Get the selected node
			string s;
			TreeNode tn = (TreeNode)this.nodes[SelectedIndex];
			s = tn.Text;
			// Same ordering as in UpdateNodes: blank the text, apply colour and font, then restore
			// the text.
			tn.Text = ""; //Workaround -_-
			tn.ForeColor = newcolor;
			tn.NodeFont = newfont;
			tn.Text = s;
		}

		/// <summary>
		/// Lets x stay in range of min-max (if it's out of range, it sets it to the edge).
		/// </summary>
		/// <param name="x"></param>
		/// <param name="min"></param>
		/// <param name="max"></param>
		/// <returns></returns>
		private int BoundBy(int x, int min, int max)
		{
			// For example, BoundBy(300, 0, 255) returns 255, and BoundBy(-4, 0, 255) returns 0.
			return Math.Max(Math.Min(x, max), min);
		}

		/// <summary>
		/// When user selects something in treeview, this method makes the changes in the listbox.
		/// </summary>
		private void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// The index in nodes equals the list index, so selecting a preview node selects the
			// matching list item and loads its style.
			this.listBox1.SelectedIndex = this.nodes.IndexOf(e.Node);
		}

		/// <summary>
		/// filler.
		/// </summary>
		private void ColorFontPickerForm_Load(object sender, System.EventArgs e)
		{
		
		}
	}
}

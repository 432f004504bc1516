/*
 * Collects print or RTF-export options from the user and turns them into a
 * PrintHelper.RichTextMaker. Every action goes through Prepare, which reads the radio buttons,
 * check boxes and title at the moment of the click, so the output follows the current control
 * state. The target given to the constructor decides whether OK prints directly or asks for a file
 * and saves RTF there. Preview is reachable only for the printer target.
 */
namespace MyTodo
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.IO;

	/// <summary>
	/// Dialog for printing or exporting the todo list as RTF.
	/// </summary>
	public class RTFExportForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btn_ok;
		private System.Windows.Forms.Button btn_cncl;
		private System.Windows.Forms.RadioButton rad_printall;
		private System.Windows.Forms.RadioButton rad_printtree;
		private System.Windows.Forms.RadioButton rad_printvis;
		private System.Windows.Forms.CheckBox chbx_colors;
		private System.Windows.Forms.CheckBox chbx_desc;
		private System.Windows.Forms.TextBox txtbx_title;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btn_preview;
		private System.Windows.Forms.CheckBox chbx_status;
		private System.Windows.Forms.CheckBox chbx_date;
		private System.Windows.Forms.GroupBox grp_what;
		private System.Windows.Forms.GroupBox grp_with;
		/// <summary>
		/// Set once in the constructor; btn_ok_Click branches on it to print or to save.
		/// </summary>
		private ExportTarget target;
		private TodoList list;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public RTFExportForm(TodoList list, ExportTarget target)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.list = list;
			this.target = target;
			// Only the file target relabels the dialog; the printer target keeps the designer's
			// print wording. Preview is hidden here because it only prints.
			if(target == ExportTarget.File)
			{
				this.Text = "Export Todolist as RTF";
				grp_what.Text = "Export what";
				grp_with.Text = "Export with";
				this.btn_preview.Visible = false;
				this.btn_ok.Text = "Save RTF";
				rad_printvis.Text = "Export all currently expanded Todos";
				rad_printtree.Text = "Export whole selected Tree";
				rad_printall.Text = "Export whole List";
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are released only on an explicit dispose, not from the finalizer
			// path.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btn_ok = new System.Windows.Forms.Button();
			this.btn_cncl = new System.Windows.Forms.Button();
			this.grp_what = new System.Windows.Forms.GroupBox();
			this.rad_printall = new System.Windows.Forms.RadioButton();
			this.rad_printtree = new System.Windows.Forms.RadioButton();
			this.rad_printvis = new System.Windows.Forms.RadioButton();
			this.grp_with = new System.Windows.Forms.GroupBox();
			this.chbx_status = new System.Windows.Forms.CheckBox();
			this.chbx_date = new System.Windows.Forms.CheckBox();
			this.txtbx_title = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.chbx_desc = new System.Windows.Forms.CheckBox();
			this.chbx_colors = new System.Windows.Forms.CheckBox();
			this.btn_preview = new System.Windows.Forms.Button();
			this.grp_what.SuspendLayout();
			this.grp_with.SuspendLayout();
			this.SuspendLayout();
			// 
			// btn_ok
			// 
			this.btn_ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btn_ok.Location = new System.Drawing.Point(0, 160);
			this.btn_ok.Name = "btn_ok";
			this.btn_ok.Size = new System.Drawing.Size(64, 23);
			this.btn_ok.TabIndex = 0;
			this.btn_ok.Text = "Print";
			this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
			// 
			// btn_cncl
			// 
			this.btn_cncl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btn_cncl.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btn_cncl.Location = new System.Drawing.Point(176, 160);
			this.btn_cncl.Name = "btn_cncl";
			this.btn_cncl.Size = new System.Drawing.Size(64, 23);
			this.btn_cncl.TabIndex = 1;
			this.btn_cncl.Text = "Cancel";
			this.btn_cncl.Click += new System.EventHandler(this.btn_cncl_Click);
			// 
			// grp_what
			// 
			this.grp_what.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.grp_what.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.rad_printall,
																				   this.rad_printtree,
																				   this.rad_printvis});
			this.grp_what.Location = new System.Drawing.Point(0, 0);
			this.grp_what.Name = "grp_what";
			this.grp_what.Size = new System.Drawing.Size(240, 72);
			this.grp_what.TabIndex = 10;
			this.grp_what.TabStop = false;
			this.grp_what.Text = "Print what";
			// 
			// rad_printall
			// 
			this.rad_printall.Location = new System.Drawing.Point(8, 48);
			this.rad_printall.Name = "rad_printall";
			this.rad_printall.Size = new System.Drawing.Size(144, 16);
			this.rad_printall.TabIndex = 12;
			this.rad_printall.Text = "Print whole List";
			// 
			// rad_printtree
			// 
			this.rad_printtree.Location = new System.Drawing.Point(8, 32);
			this.rad_printtree.Name = "rad_printtree";
			this.rad_printtree.Size = new System.Drawing.Size(176, 16);
			this.rad_printtree.TabIndex = 11;
			this.rad_printtree.Text = "Print whole selected Tree";
			// 
			// rad_printvis
			// 
			this.rad_printvis.Checked = true;
			this.rad_printvis.Location = new System.Drawing.Point(8, 16);
			this.rad_printvis.Name = "rad_printvis";
			this.rad_printvis.Size = new System.Drawing.Size(224, 16);
			this.rad_printvis.TabIndex = 10;
			this.rad_printvis.TabStop = true;
			this.rad_printvis.Text = "Print all currently expanded Todos";
			// 
			// grp_with
			// 
			this.grp_with.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.grp_with.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.chbx_status,
																				   this.chbx_date,
																				   this.txtbx_title,
																				   this.label1,
																				   this.chbx_desc,
																				   this.chbx_colors});
			this.grp_with.Location = new System.Drawing.Point(0, 72);
			this.grp_with.Name = "grp_with";
			this.grp_with.Size = new System.Drawing.Size(240, 82);
			this.grp_with.TabIndex = 11;
			this.grp_with.TabStop = false;
			this.grp_with.Text = "Print with";
			// 
			// chbx_status
			// 
			this.chbx_status.Location = new System.Drawing.Point(112, 34);
			this.chbx_status.Name = "chbx_status";
			this.chbx_status.Size = new System.Drawing.Size(88, 16);
			this.chbx_status.TabIndex = 12;
			this.chbx_status.Text = "Status";
			// 
			// chbx_date
			// 
			this.chbx_date.Location = new System.Drawing.Point(112, 16);
			this.chbx_date.Name = "chbx_date";
			this.chbx_date.Size = new System.Drawing.Size(96, 16);
			this.chbx_date.TabIndex = 11;
			this.chbx_date.Text = "Date";
			// 
			// txtbx_title
			// 
			this.txtbx_title.Location = new System.Drawing.Point(40, 56);
			this.txtbx_title.Name = "txtbx_title";
			this.txtbx_title.Size = new System.Drawing.Size(120, 20);
			this.txtbx_title.TabIndex = 9;
			this.txtbx_title.Text = "My todo";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 56);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(32, 20);
			this.label1.TabIndex = 10;
			this.label1.Text = "Title:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// chbx_desc
			// 
			this.chbx_desc.Checked = true;
			this.chbx_desc.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chbx_desc.Location = new System.Drawing.Point(8, 34);
			this.chbx_desc.Name = "chbx_desc";
			this.chbx_desc.Size = new System.Drawing.Size(88, 16);
			this.chbx_desc.TabIndex = 8;
			this.chbx_desc.Text = "Description";
			// 
			// chbx_colors
			// 
			this.chbx_colors.Location = new System.Drawing.Point(8, 16);
			this.chbx_colors.Name = "chbx_colors";
			this.chbx_colors.Size = new System.Drawing.Size(96, 16);
			this.chbx_colors.TabIndex = 7;
			this.chbx_colors.Text = "Priority colors";
			// 
			// btn_preview
			// 
			this.btn_preview.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btn_preview.Location = new System.Drawing.Point(72, 160);
			this.btn_preview.Name = "btn_preview";
			this.btn_preview.Size = new System.Drawing.Size(64, 23);
			this.btn_preview.TabIndex = 12;
			this.btn_preview.Text = "Preview";
			this.btn_preview.Click += new System.EventHandler(this.btn_preview_Click);
			// 
			// RTFExportForm
			// 
			this.AcceptButton = this.btn_ok;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btn_cncl;
			this.ClientSize = new System.Drawing.Size(242, 186);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		   this.btn_preview,
																		   this.grp_with,
																		   this.grp_what,
																		   this.btn_cncl,
																		   this.btn_ok});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "RTFExportForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Print Todolist";
			this.grp_what.ResumeLayout(false);
			this.grp_with.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The dialog closes after printing, after saving, and also when the save dialog is
		/// cancelled.
		/// </summary>
		private void btn_ok_Click(object sender, System.EventArgs e)
		{
			// Pressing Enter also lands here, because btn_ok is the form's AcceptButton.
			if(target == ExportTarget.Printer)
				Prepare().Print();
			else
			{
				SaveFileDialog dlg = new SaveFileDialog();
				// The save dialog starts in the process's current directory, not a remembered
				// folder.
				dlg.InitialDirectory = System.IO.Directory.GetCurrentDirectory();
				// With a single filter entry, the dialog lists only .rtf files.
				dlg.Filter = "Rich text|*.rtf";
				DialogResult rslt = dlg.ShowDialog();
				if(rslt == DialogResult.OK)
				{
					// On this path the text is built with CreateRTF before it is read with GetRTF.
					// Print and PrintPreview are called without that step.
					PrintHelper.RichTextMaker maker = this.Prepare();
					maker.CreateRTF();
					RichTextBox rtb = maker.GetRTF();
					// The RichText stream type writes the formatted RTF rather than plain text.
					rtb.SaveFile(dlg.FileName, System.Windows.Forms.RichTextBoxStreamType.RichText);
				}
				// Reached after both the OK and the cancelled result of the save dialog, so the
				// dialog is always disposed.
				dlg.Dispose();
			}
			this.Close();
		}

		/// <summary>
		/// Escape also reaches this, because btn_cncl is the form's CancelButton and carries
		/// DialogResult.Cancel.
		/// </summary>
		private void btn_cncl_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void btn_preview_Click(object sender, System.EventArgs e)
		{
			// Preview leaves the dialog open, so options can be changed and previewed again.
			this.Prepare().PrintPreview();
		}

		/// <summary>
		/// Creates a new maker on every call, so each print, preview or save uses the options as
		/// they stand then.
		/// </summary>
		private PrintHelper.RichTextMaker Prepare()
		{
			// All is used when neither of the other radio buttons is checked.
			PrintHelper.PrintType type = PrintHelper.PrintType.All;
			if(this.rad_printtree.Checked)
				type = PrintHelper.PrintType.SelectedTree;
			// The three radio buttons share grp_what, so at most one is checked and these tests
			// cannot conflict.
			if(this.rad_printvis.Checked)
				type = PrintHelper.PrintType.ExpandedOnes;
			// The items come from RunningConfig.CurrentList at click time.
			PrintHelper.RichTextMaker raw = new PrintHelper.RichTextMaker(RunningConfig.CurrentList, type);
			raw.Date = this.chbx_date.Checked;
			raw.Description = this.chbx_desc.Checked;
			raw.Priority = this.chbx_colors.Checked;
			raw.Status = this.chbx_status.Checked;
			// The title is passed exactly as typed, so an empty box gives an empty title.
			raw.Title = this.txtbx_title.Text;
			return raw;
		}
	}
}

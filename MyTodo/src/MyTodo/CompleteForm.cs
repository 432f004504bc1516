using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MyTodo
{
	/// <summary>
	/// Lets the user pick the status of an item.
	/// </summary>
	public class CompleteForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox grp_status;
		private System.Windows.Forms.RadioButton rad_notdone;
		private System.Windows.Forms.RadioButton rad_done;
		private System.Windows.Forms.RadioButton rad_wontbedone;
		private System.Windows.Forms.RadioButton rad_inprogress;
		private System.Windows.Forms.RadioButton rad_pending;
		private System.Windows.Forms.Button btn_ok;
		private System.Windows.Forms.Button btn_cancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private TodoItem Item;
		/// <summary>
		/// The radio buttons, indexed by TodoStatus.
		/// </summary>
		private RadioButton[] StatusButtons;

		public CompleteForm(TodoItem Item)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.Item = Item;
			this.Text = "Set status - " + Item.Name;
			StatusButtons = new RadioButton[] {rad_notdone, rad_done, rad_wontbedone, rad_inprogress, rad_pending};
			// A status whose numeric value is outside 0 to 4 throws IndexOutOfRangeException here.
			// Checking one button unchecks the others in grp_status.
			StatusButtons[(int) Item.Status].Checked = true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			this.grp_status = new System.Windows.Forms.GroupBox();
			this.rad_notdone = new System.Windows.Forms.RadioButton();
			this.rad_done = new System.Windows.Forms.RadioButton();
			this.rad_wontbedone = new System.Windows.Forms.RadioButton();
			this.rad_inprogress = new System.Windows.Forms.RadioButton();
			this.rad_pending = new System.Windows.Forms.RadioButton();
			this.btn_ok = new System.Windows.Forms.Button();
			this.btn_cancel = new System.Windows.Forms.Button();
			this.grp_status.SuspendLayout();
			this.SuspendLayout();
			// 
			// grp_status
			// 
			this.grp_status.Controls.Add(this.rad_pending);
			this.grp_status.Controls.Add(this.rad_inprogress);
			this.grp_status.Controls.Add(this.rad_wontbedone);
			this.grp_status.Controls.Add(this.rad_done);
			this.grp_status.Controls.Add(this.rad_notdone);
			this.grp_status.Location = new System.Drawing.Point(8, 8);
			this.grp_status.Name = "grp_status";
			this.grp_status.Size = new System.Drawing.Size(168, 128);
			this.grp_status.TabIndex = 0;
			this.grp_status.TabStop = false;
			this.grp_status.Text = "Status";
			// 
			// rad_notdone
			// 
			this.rad_notdone.Location = new System.Drawing.Point(8, 16);
			this.rad_notdone.Name = "rad_notdone";
			this.rad_notdone.Size = new System.Drawing.Size(152, 20);
			this.rad_notdone.TabIndex = 0;
			this.rad_notdone.Text = "not done";
			// 
			// rad_done
			// 
			this.rad_done.Location = new System.Drawing.Point(8, 38);
			this.rad_done.Name = "rad_done";
			this.rad_done.Size = new System.Drawing.Size(152, 20);
			this.rad_done.TabIndex = 1;
			this.rad_done.Text = "done";
			// 
			// rad_wontbedone
			// 
			this.rad_wontbedone.Location = new System.Drawing.Point(8, 60);
			this.rad_wontbedone.Name = "rad_wontbedone";
			this.rad_wontbedone.Size = new System.Drawing.Size(152, 20);
			this.rad_wontbedone.TabIndex = 2;
			this.rad_wontbedone.Text = "won\'t be done";
			// 
			// rad_inprogress
			// 
			this.rad_inprogress.Location = new System.Drawing.Point(8, 82);
			this.rad_inprogress.Name = "rad_inprogress";
			this.rad_inprogress.Size = new System.Drawing.Size(152, 20);
			this.rad_inprogress.TabIndex = 3;
			this.rad_inprogress.Text = "in progress";
			// 
			// rad_pending
			// 
			this.rad_pending.Location = new System.Drawing.Point(8, 104);
			this.rad_pending.Name = "rad_pending";
			this.rad_pending.Size = new System.Drawing.Size(152, 20);
			this.rad_pending.TabIndex = 4;
			this.rad_pending.Text = "pending";
			// 
			// btn_ok
			// 
			this.btn_ok.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btn_ok.Location = new System.Drawing.Point(8, 144);
			this.btn_ok.Name = "btn_ok";
			this.btn_ok.Size = new System.Drawing.Size(80, 23);
			this.btn_ok.TabIndex = 1;
			this.btn_ok.Text = "OK";
			this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
			// 
			// btn_cancel
			// 
			this.btn_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btn_cancel.Location = new System.Drawing.Point(96, 144);
			this.btn_cancel.Name = "btn_cancel";
			this.btn_cancel.Size = new System.Drawing.Size(80, 23);
			this.btn_cancel.TabIndex = 2;
			this.btn_cancel.Text = "Cancel";
			// 
			// CompleteForm
			// 
			this.AcceptButton = this.btn_ok;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btn_cancel;
			this.ClientSize = new System.Drawing.Size(184, 176);
			this.Controls.Add(this.btn_cancel);
			this.Controls.Add(this.btn_ok);
			this.Controls.Add(this.grp_status);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CompleteForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Set status";
			this.grp_status.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void btn_ok_Click(object sender, System.EventArgs e)
		{
			// The buttons share one group, so at most one is checked. If none is checked,
			// Item.Status keeps its old value.
			for (int i = 0; i < StatusButtons.Length; i++)
				if (StatusButtons[i].Checked)
					Item.Status = (TodoStatus) i;
		}
	}
}

/*
 * Shows an item's next due time and reminder type in a dialog, and writes the user's choice back
 * to that item. The constructor fills the pickers from NextDate, which moves a past date forward
 * by whole recurrence periods. btn_ok_Click joins the date picker's day with the time picker's
 * time of day. The item is changed in place and only on OK; Cancel closes without touching it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MyTodo
{
	/// <summary>
	/// Lets the user pick a new date, time and reminder type for an item.
	/// </summary>
	public class RescheduleForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lab_date;
		private System.Windows.Forms.Label lab_time;
		private System.Windows.Forms.Label lab_reminder;
		private System.Windows.Forms.DateTimePicker dtp_date;
		private System.Windows.Forms.DateTimePicker dtp_time;
		private System.Windows.Forms.ComboBox cmbx_reminder;
		private System.Windows.Forms.Button btn_ok;
		private System.Windows.Forms.Button btn_cancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Edited in place by btn_ok_Click, so the caller sees the change through its own
		/// reference.
		/// </summary>
		private TodoItem Item;

		public RescheduleForm(TodoItem Item)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.Item = Item;
			this.Text = "Reschedule - " + Item.Name;
			// The combo entries run in the order of ReminderType.
			cmbx_reminder.SelectedIndex = (int) Item.Reminder;
			DateTime date = NextDate(Item.Date, Item.Reminder, DateTime.Now);
			// The date picker gets midnight of the day and the time picker the full value, since
			// each shows only its own part.
			dtp_date.Value = date.Date;
			dtp_time.Value = date;
		}

		/// <summary>
		/// The first time of a recurring reminder after Now; Date itself when it lies ahead or
		/// the reminder does not recur. Months and years keep the day of Date, or the month's
		/// last day when that day does not exist.
		/// </summary>
		public static DateTime NextDate(DateTime Date, ReminderType Reminder, DateTime Now)
		{
			if (Date > Now)
				return Date;

			DateTime next;
			switch (Reminder)
			{
				case ReminderType.Daily:
					// With Date on the 1st at 09:00 and Now on the 3rd at 10:00 there are 2 whole
					// days, plus one gives the 4th at 09:00; with Now on the 3rd at 08:00 there is
					// 1, giving the 3rd at 09:00.
					return Date.AddDays((Now - Date).Days + 1);
				case ReminderType.Weekly:
					return Date.AddDays(((Now - Date).Days / 7 + 1) * 7);
				case ReminderType.Monthly:
					// Months are always added to Date, never to an earlier result, so a clamp in a
					// short month does not carry over: Jan 31 plus 2 months is Mar 31.
					next = Date.AddMonths((Now.Year - Date.Year) * 12 + Now.Month - Date.Month);
					if (next <= Now)
						next = Date.AddMonths((Now.Year - Date.Year) * 12 + Now.Month - Date.Month + 1);
					return next;
				case ReminderType.Yearly:
					next = Date.AddYears(Now.Year - Date.Year);
					if (next <= Now)
						next = Date.AddYears(Now.Year - Date.Year + 1);
					return next;
				default:
					return Date;
			}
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
			this.lab_date = new System.Windows.Forms.Label();
			this.lab_time = new System.Windows.Forms.Label();
			this.lab_reminder = new System.Windows.Forms.Label();
			this.dtp_date = new System.Windows.Forms.DateTimePicker();
			this.dtp_time = new System.Windows.Forms.DateTimePicker();
			this.cmbx_reminder = new System.Windows.Forms.ComboBox();
			this.btn_ok = new System.Windows.Forms.Button();
			this.btn_cancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lab_date
			// 
			this.lab_date.Location = new System.Drawing.Point(8, 8);
			this.lab_date.Name = "lab_date";
			this.lab_date.Size = new System.Drawing.Size(64, 21);
			this.lab_date.TabIndex = 0;
			this.lab_date.Text = "Date";
			this.lab_date.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// dtp_date
			// 
			this.dtp_date.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtp_date.Location = new System.Drawing.Point(80, 8);
			this.dtp_date.Name = "dtp_date";
			this.dtp_date.Size = new System.Drawing.Size(136, 20);
			this.dtp_date.TabIndex = 1;
			// 
			// lab_time
			// 
			this.lab_time.Location = new System.Drawing.Point(8, 36);
			this.lab_time.Name = "lab_time";
			this.lab_time.Size = new System.Drawing.Size(64, 21);
			this.lab_time.TabIndex = 2;
			this.lab_time.Text = "Time";
			this.lab_time.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// dtp_time
			// 
			this.dtp_time.CustomFormat = "HH:mm:ss";
			this.dtp_time.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtp_time.Location = new System.Drawing.Point(80, 36);
			this.dtp_time.Name = "dtp_time";
			this.dtp_time.ShowUpDown = true;
			this.dtp_time.Size = new System.Drawing.Size(136, 20);
			this.dtp_time.TabIndex = 3;
			// 
			// lab_reminder
			// 
			this.lab_reminder.Location = new System.Drawing.Point(8, 64);
			this.lab_reminder.Name = "lab_reminder";
			this.lab_reminder.Size = new System.Drawing.Size(64, 21);
			this.lab_reminder.TabIndex = 4;
			this.lab_reminder.Text = "Reminder";
			this.lab_reminder.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cmbx_reminder
			// 
			this.cmbx_reminder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbx_reminder.Items.AddRange(new object[] {
																											 "No reminder",
																											 "At the time specified",
																											 "Daily",
																											 "Weekly",
																											 "Monthly",
																											 "Yearly"});
			this.cmbx_reminder.Location = new System.Drawing.Point(80, 64);
			this.cmbx_reminder.Name = "cmbx_reminder";
			this.cmbx_reminder.Size = new System.Drawing.Size(136, 21);
			this.cmbx_reminder.TabIndex = 5;
			// 
			// btn_ok
			// 
			this.btn_ok.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btn_ok.Location = new System.Drawing.Point(48, 96);
			this.btn_ok.Name = "btn_ok";
			this.btn_ok.Size = new System.Drawing.Size(80, 23);
			this.btn_ok.TabIndex = 6;
			this.btn_ok.Text = "OK";
			this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
			// 
			// btn_cancel
			// 
			this.btn_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btn_cancel.Location = new System.Drawing.Point(136, 96);
			this.btn_cancel.Name = "btn_cancel";
			this.btn_cancel.Size = new System.Drawing.Size(80, 23);
			this.btn_cancel.TabIndex = 7;
			this.btn_cancel.Text = "Cancel";
			// 
			// RescheduleForm
			// 
			this.AcceptButton = this.btn_ok;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btn_cancel;
			this.ClientSize = new System.Drawing.Size(226, 128);
			this.Controls.Add(this.btn_cancel);
			this.Controls.Add(this.btn_ok);
			this.Controls.Add(this.cmbx_reminder);
			this.Controls.Add(this.lab_reminder);
			this.Controls.Add(this.dtp_time);
			this.Controls.Add(this.lab_time);
			this.Controls.Add(this.dtp_date);
			this.Controls.Add(this.lab_date);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RescheduleForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Reschedule";
			this.ResumeLayout(false);

		}
		#endregion

		private void btn_ok_Click(object sender, System.EventArgs e)
		{
			Item.Reminder = (ReminderType) cmbx_reminder.SelectedIndex;
			// The time picker's date part is dropped, so only its clock time counts.
			Item.Date = dtp_date.Value.Date + dtp_time.Value.TimeOfDay;
		}
	}
}

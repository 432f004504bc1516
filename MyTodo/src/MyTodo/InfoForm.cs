/*
 * An About dialog whose three labels are filled at construction from the assembly's own metadata:
 * its title attribute, its version and a release type attribute. The window caption reuses the
 * title label. The single OK button is both the accept and the cancel button, so Enter and Escape
 * both close the dialog.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace MyTodo
{
	/// <summary>
	/// The About box: the program's name, version and release type.
	/// </summary>
	public class InfoForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lab_name;
		private System.Windows.Forms.Label lab_version;
		private System.Windows.Forms.Label lab_release;
		private System.Windows.Forms.Button btn_ok;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public InfoForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			Assembly assembly = typeof(InfoForm).Assembly;
			// Both attribute lookups need the attribute on the assembly. GetCustomAttribute
			// returns null when it is missing, and reading Title or ReleaseType then throws.
			lab_name.Text = ((AssemblyTitleAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyTitleAttribute))).Title;
			lab_version.Text = "Version " + assembly.GetName().Version.ToString();
			lab_release.Text = "Release type: " + ((AssemblyReleaseTypeAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyReleaseTypeAttribute))).ReleaseType;
			// This must come after lab_name is filled, because the caption is built from that
			// label's text.
			this.Text = "About " + lab_name.Text;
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
			this.lab_name = new System.Windows.Forms.Label();
			this.lab_version = new System.Windows.Forms.Label();
			this.lab_release = new System.Windows.Forms.Label();
			this.btn_ok = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lab_name
			// 
			this.lab_name.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold);
			this.lab_name.Location = new System.Drawing.Point(8, 8);
			this.lab_name.Name = "lab_name";
			this.lab_name.Size = new System.Drawing.Size(224, 28);
			this.lab_name.TabIndex = 0;
			this.lab_name.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lab_version
			// 
			this.lab_version.Location = new System.Drawing.Point(8, 40);
			this.lab_version.Name = "lab_version";
			this.lab_version.Size = new System.Drawing.Size(224, 18);
			this.lab_version.TabIndex = 1;
			this.lab_version.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lab_release
			// 
			this.lab_release.Location = new System.Drawing.Point(8, 60);
			this.lab_release.Name = "lab_release";
			this.lab_release.Size = new System.Drawing.Size(224, 18);
			this.lab_release.TabIndex = 2;
			this.lab_release.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// btn_ok
			// 
			this.btn_ok.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btn_ok.Location = new System.Drawing.Point(80, 88);
			this.btn_ok.Name = "btn_ok";
			this.btn_ok.Size = new System.Drawing.Size(80, 23);
			this.btn_ok.TabIndex = 3;
			this.btn_ok.Text = "OK";
			// 
			// InfoForm
			// 
			this.AcceptButton = this.btn_ok;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btn_ok;
			this.ClientSize = new System.Drawing.Size(240, 120);
			this.Controls.Add(this.btn_ok);
			this.Controls.Add(this.lab_release);
			this.Controls.Add(this.lab_version);
			this.Controls.Add(this.lab_name);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "InfoForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About";
			this.ResumeLayout(false);

		}
		#endregion
	}
}

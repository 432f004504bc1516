/*
 * Edits the NetSync server URL and an optional proxy with its login, which are held in the
 * "NetSync" config section and in NetSyncManager.proxy. The constructor reads the URL from
 * RunningConfig but fills the proxy fields from the live NetSyncManager.proxy object. btn_ok_Click
 * builds a WebProxy from the address and port, replaces NetSyncManager.proxy, writes every proxy
 * entry and saves the section once. An address that is not a valid URI shows an error and returns
 * before the save. The two checkbox handlers keep the proxy fields enabled only while Use Proxy is
 * checked, and the login fields only while both boxes are.
 */
namespace MyTodo
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	
	/// <summary>
	/// Set Config
	/// </summary>
	public class NetSyncConfig : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox txtbx_url;
		private System.Windows.Forms.Button btn_ok;
		private System.Windows.Forms.Button btn_cancel;
		private System.Windows.Forms.Label lab_domain;
		private System.Windows.Forms.TextBox txtbx_domain;
		private System.Windows.Forms.TextBox txtbx_pwd;
		private System.Windows.Forms.Label lab_pwd;
		private System.Windows.Forms.TextBox txtbx_user;
		private System.Windows.Forms.Label lab_user;
		private System.Windows.Forms.CheckBox chbx_needsauth;
		private System.Windows.Forms.Label lab_port;
		private System.Windows.Forms.TextBox txtbx_port;
		private System.Windows.Forms.Label lab_adress;
		private System.Windows.Forms.TextBox txtbx_adress;
		private System.Windows.Forms.CheckBox chbx_proxy;
		private System.ComponentModel.Container components = null;

		#region Construct and Destruct
		public NetSyncConfig()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			txtbx_url.Text = (string)RunningConfig.GetConfig("NetSync", "server.url");

			if(NetSyncManager.proxy != null) {
				// Setting Checked raises chbx_proxy_CheckedChanged, which enables the proxy
				// fields.
				chbx_proxy.Checked = true;
				txtbx_adress.Text = NetSyncManager.proxy.Address.Host;
				txtbx_port.Text = ""+NetSyncManager.proxy.Address.Port;
				
				// A null Credentials casts to null, so a proxy without login leaves the
				// authentication box unchecked.
				System.Net.NetworkCredential nwcred = 
					(System.Net.NetworkCredential)NetSyncManager.proxy.Credentials;
				if(nwcred != null)
				{
					// Raises chbx_needsauth_CheckedChanged, which enables the login fields; the
					// proxy box is already checked at this point.
					chbx_needsauth.Checked = true;
					txtbx_user.Text = nwcred.UserName;
					txtbx_pwd.Text = nwcred.Password;
					txtbx_domain.Text = nwcred.Domain;
				}
			} else {
				// Pre-fills the login with the current Windows account; the fields stay disabled
				// until authentication is checked.
				txtbx_user.Text = Environment.UserName;
				txtbx_domain.Text = Environment.UserDomainName;
			}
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
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(NetSyncConfig));
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.txtbx_url = new System.Windows.Forms.TextBox();
			this.btn_ok = new System.Windows.Forms.Button();
			this.btn_cancel = new System.Windows.Forms.Button();
			this.lab_domain = new System.Windows.Forms.Label();
			this.txtbx_domain = new System.Windows.Forms.TextBox();
			this.txtbx_pwd = new System.Windows.Forms.TextBox();
			this.lab_pwd = new System.Windows.Forms.Label();
			this.txtbx_user = new System.Windows.Forms.TextBox();
			this.lab_user = new System.Windows.Forms.Label();
			this.chbx_needsauth = new System.Windows.Forms.CheckBox();
			this.lab_port = new System.Windows.Forms.Label();
			this.txtbx_port = new System.Windows.Forms.TextBox();
			this.lab_adress = new System.Windows.Forms.Label();
			this.txtbx_adress = new System.Windows.Forms.TextBox();
			this.chbx_proxy = new System.Windows.Forms.CheckBox();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(104, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "URL to server";
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.groupBox1.Controls.Add(this.lab_domain);
			this.groupBox1.Controls.Add(this.txtbx_domain);
			this.groupBox1.Controls.Add(this.txtbx_pwd);
			this.groupBox1.Controls.Add(this.lab_pwd);
			this.groupBox1.Controls.Add(this.txtbx_user);
			this.groupBox1.Controls.Add(this.lab_user);
			this.groupBox1.Controls.Add(this.chbx_needsauth);
			this.groupBox1.Controls.Add(this.lab_port);
			this.groupBox1.Controls.Add(this.txtbx_port);
			this.groupBox1.Controls.Add(this.lab_adress);
			this.groupBox1.Controls.Add(this.txtbx_adress);
			this.groupBox1.Controls.Add(this.chbx_proxy);
			this.groupBox1.Controls.Add(this.txtbx_url);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(248, 248);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Server settings";
			// 
			// txtbx_url
			// 
			this.txtbx_url.Anchor = ((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right) 
				| System.Windows.Forms.AnchorStyles.Top);
			this.txtbx_url.Location = new System.Drawing.Point(8, 32);
			this.txtbx_url.Name = "txtbx_url";
			this.txtbx_url.Size = new System.Drawing.Size(232, 20);
			this.txtbx_url.TabIndex = 1;
			this.txtbx_url.Text = "";
			// 
			// btn_ok
			// 
			this.btn_ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btn_ok.Location = new System.Drawing.Point(8, 256);
			this.btn_ok.Name = "btn_ok";
			this.btn_ok.Size = new System.Drawing.Size(64, 24);
			this.btn_ok.TabIndex = 2;
			this.btn_ok.Text = "OK";
			this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
			// 
			// btn_cancel
			// 
			this.btn_cancel.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.btn_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btn_cancel.Location = new System.Drawing.Point(168, 256);
			this.btn_cancel.Name = "btn_cancel";
			this.btn_cancel.Size = new System.Drawing.Size(72, 24);
			this.btn_cancel.TabIndex = 3;
			this.btn_cancel.Text = "Cancel";
			this.btn_cancel.Click += new System.EventHandler(this.btn_cancel_Click);
			// 
			// lab_domain
			// 
			this.lab_domain.Enabled = false;
			this.lab_domain.Location = new System.Drawing.Point(48, 216);
			this.lab_domain.Name = "lab_domain";
			this.lab_domain.Size = new System.Drawing.Size(64, 21);
			this.lab_domain.TabIndex = 35;
			this.lab_domain.Text = "Domain:";
			this.lab_domain.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtbx_domain
			// 
			this.txtbx_domain.Enabled = false;
			this.txtbx_domain.Location = new System.Drawing.Point(112, 216);
			this.txtbx_domain.Name = "txtbx_domain";
			this.txtbx_domain.TabIndex = 34;
			this.txtbx_domain.Text = "";
			// 
			// txtbx_pwd
			// 
			this.txtbx_pwd.Enabled = false;
			this.txtbx_pwd.Location = new System.Drawing.Point(112, 192);
			this.txtbx_pwd.Name = "txtbx_pwd";
			this.txtbx_pwd.PasswordChar = '*';
			this.txtbx_pwd.TabIndex = 33;
			this.txtbx_pwd.Text = "";
			// 
			// lab_pwd
			// 
			this.lab_pwd.Enabled = false;
			this.lab_pwd.Location = new System.Drawing.Point(48, 192);
			this.lab_pwd.Name = "lab_pwd";
			this.lab_pwd.Size = new System.Drawing.Size(64, 21);
			this.lab_pwd.TabIndex = 32;
			this.lab_pwd.Text = "Password:";
			this.lab_pwd.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtbx_user
			// 
			this.txtbx_user.Enabled = false;
			this.txtbx_user.Location = new System.Drawing.Point(112, 168);
			this.txtbx_user.Name = "txtbx_user";
			this.txtbx_user.TabIndex = 31;
			this.txtbx_user.Text = "";
			// 
			// lab_user
			// 
			this.lab_user.Enabled = false;
			this.lab_user.Location = new System.Drawing.Point(48, 168);
			this.lab_user.Name = "lab_user";
			this.lab_user.Size = new System.Drawing.Size(64, 21);
			this.lab_user.TabIndex = 30;
			this.lab_user.Text = "Username:";
			this.lab_user.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// chbx_needsauth
			// 
			this.chbx_needsauth.Enabled = false;
			this.chbx_needsauth.Location = new System.Drawing.Point(16, 144);
			this.chbx_needsauth.Name = "chbx_needsauth";
			this.chbx_needsauth.Size = new System.Drawing.Size(192, 16);
			this.chbx_needsauth.TabIndex = 29;
			this.chbx_needsauth.Text = "Proxy requires Authentication";
			this.chbx_needsauth.CheckedChanged += new System.EventHandler(this.chbx_needsauth_CheckedChanged);
			// 
			// lab_port
			// 
			this.lab_port.Enabled = false;
			this.lab_port.Location = new System.Drawing.Point(16, 120);
			this.lab_port.Name = "lab_port";
			this.lab_port.Size = new System.Drawing.Size(32, 21);
			this.lab_port.TabIndex = 28;
			this.lab_port.Text = "Port:";
			this.lab_port.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtbx_port
			// 
			this.txtbx_port.Enabled = false;
			this.txtbx_port.Location = new System.Drawing.Point(64, 120);
			this.txtbx_port.Name = "txtbx_port";
			this.txtbx_port.Size = new System.Drawing.Size(48, 20);
			this.txtbx_port.TabIndex = 27;
			this.txtbx_port.Text = "8080";
			// 
			// lab_adress
			// 
			this.lab_adress.Enabled = false;
			this.lab_adress.Location = new System.Drawing.Point(16, 96);
			this.lab_adress.Name = "lab_adress";
			this.lab_adress.Size = new System.Drawing.Size(48, 21);
			this.lab_adress.TabIndex = 26;
			this.lab_adress.Text = "Adress:";
			this.lab_adress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtbx_adress
			// 
			this.txtbx_adress.Enabled = false;
			this.txtbx_adress.Location = new System.Drawing.Point(64, 96);
			this.txtbx_adress.Name = "txtbx_adress";
			this.txtbx_adress.TabIndex = 25;
			this.txtbx_adress.Text = "";
			// 
			// chbx_proxy
			// 
			this.chbx_proxy.Location = new System.Drawing.Point(8, 72);
			this.chbx_proxy.Name = "chbx_proxy";
			this.chbx_proxy.Size = new System.Drawing.Size(136, 15);
			this.chbx_proxy.TabIndex = 24;
			this.chbx_proxy.Text = "Use Proxy";
			this.chbx_proxy.CheckedChanged += new System.EventHandler(this.chbx_proxy_CheckedChanged);
			// 
			// NetSyncConfig
			// 
			this.AcceptButton = this.btn_ok;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btn_cancel;
			this.ClientSize = new System.Drawing.Size(248, 290);
			this.Controls.Add(this.btn_cancel);
			this.Controls.Add(this.btn_ok);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "NetSyncConfig";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "NetSync Settings";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void btn_sync_Click(object sender, EventArgs e)
		{
			
		}

		private void btn_ok_Click(object sender, EventArgs e)
		{
			RunningConfig.SetConfig("NetSync", "server.url", txtbx_url.Text);
			
			if(chbx_proxy.Checked) {
				try {
					// Address and port are joined as text, so "proxy" and "8080" give
					// "proxy:8080". The second argument lets requests to local addresses bypass
					// the proxy.
					NetSyncManager.proxy = new System.Net.WebProxy(txtbx_adress.Text + ":" +txtbx_port.Text, true);
				} catch(UriFormatException ex) {
					// an empty address or a port that is no number: the dialog stays open to mend it
					MessageBox.Show(this, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
			} else {
				// Dropping the live proxy as well as the stored entries means that reopening the
				// dialog shows Use Proxy unchecked.
				NetSyncManager.proxy = null;
				// Delete eventually stored settings
				RunningConfig.SetConfig("NetSync", "proxy.address", "");
				RunningConfig.SetConfig("NetSync", "proxy.user", "");
				RunningConfig.SetConfig("NetSync", "proxy.password", "");
				RunningConfig.SetConfig("NetSync", "proxy.domain", "");
			}
			// Non-null here only when the proxy box is checked, since the branch above set or
			// cleared it.
			if(NetSyncManager.proxy != null) {
				// Stores the full URI with scheme, while the constructor reads Host and Port back
				// separately.
				RunningConfig.SetConfig("NetSync", "proxy.address", NetSyncManager.proxy.Address.ToString());
				if(chbx_needsauth.Checked) {
					System.Net.NetworkCredential nwc = 
						new System.Net.NetworkCredential(txtbx_user.Text, txtbx_pwd.Text, txtbx_domain.Text);
					// Set on the live proxy too, so the constructor finds it the next time the
					// dialog opens and checks the authentication box.
					NetSyncManager.proxy.Credentials = nwc;
					// User and password are encrypted with the machine key and
					// NetSyncManager.entropy; the domain is stored as plain text.
					RunningConfig.SetConfig("NetSync", "proxy.user", 
						DPAPI.Encrypt(DPAPI.KeyType.MachineKey, txtbx_user.Text, NetSyncManager.entropy, "Username"));
					RunningConfig.SetConfig("NetSync", "proxy.password", 
						DPAPI.Encrypt(DPAPI.KeyType.MachineKey, txtbx_pwd.Text, NetSyncManager.entropy, "Password"));
					RunningConfig.SetConfig("NetSync", "proxy.domain", txtbx_domain.Text);
				} else {
					// Without authentication the new WebProxy carries no credentials, and blanking
					// the stored ones keeps the config in step with it.
					RunningConfig.SetConfig("NetSync", "proxy.user", "");
					RunningConfig.SetConfig("NetSync", "proxy.password", "");
					RunningConfig.SetConfig("NetSync", "proxy.domain", "");
				}
			}

			// Written once, after every entry of the section is set.
			RunningConfig.SaveSection("NetSync");
			// btn_ok has no DialogResult, so the form closes only here, after the section is
			// saved.
			this.Close();
		}

		/// <summary>
		/// Leaves RunningConfig and NetSyncManager.proxy as they were and discards any edits in the
		/// fields.
		/// </summary>
		private void btn_cancel_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Also runs from the constructor when a proxy exists, before the authentication box is
		/// set. The login fields are therefore first disabled here and then enabled by
		/// chbx_needsauth_CheckedChanged.
		/// </summary>
		private void chbx_proxy_CheckedChanged(object sender, System.EventArgs e)
		{
			bool cb_state = chbx_proxy.Checked;
			lab_adress.Enabled = cb_state;
			txtbx_adress.Enabled = cb_state;
			lab_port.Enabled = cb_state;
			txtbx_port.Enabled = cb_state;
			chbx_needsauth.Enabled = cb_state;
			// Login fields are enabled only when both boxes are checked; the authentication box
			// keeps its state while disabled.
			bool cb_state2 = chbx_needsauth.Checked;
			lab_user.Enabled = (cb_state==true?cb_state2:false);
			txtbx_user.Enabled = (cb_state==true?cb_state2:false);
			lab_pwd.Enabled = (cb_state==true?cb_state2:false);
			txtbx_pwd.Enabled = (cb_state==true?cb_state2:false);
			lab_domain.Enabled = (cb_state==true?cb_state2:false);
			txtbx_domain.Enabled = (cb_state==true?cb_state2:false);
			
		}

		/// <summary>
		/// Needs no check of chbx_proxy, because this box can only change while Use Proxy is
		/// checked. chbx_proxy_CheckedChanged disables it otherwise, and the constructor sets it
		/// only after checking the proxy box.
		/// </summary>
		private void chbx_needsauth_CheckedChanged(object sender, System.EventArgs e)
		{
			bool cb_state = chbx_needsauth.Checked;
			lab_user.Enabled = cb_state;
			txtbx_user.Enabled = cb_state;
			lab_pwd.Enabled = cb_state;
			txtbx_pwd.Enabled = cb_state;
			lab_domain.Enabled = cb_state;
			txtbx_domain.Enabled = cb_state;
			
		}
	}
}

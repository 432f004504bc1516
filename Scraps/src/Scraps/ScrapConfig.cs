/*
 * Shows a dialog for changing the global hotkey of a ScrapManager. The constructor loads the
 * manager's current key into a HotKeyBox. OK hands the captured key back through the manager's
 * HotKey property, and Cancel re-applies the stored key.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Scraps
{
    /// <summary>
    /// Description of ScrapConfig.
    /// </summary>
    public class ScrapConfig : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.HotKeyBox txtbx_hotkey;
        
        ScrapManager manager;
        /// <summary>
        /// Initializes a new instance of the <see cref="ScrapConfig"/> class
        /// </summary>
        public ScrapConfig(ScrapManager manager)
        {
            InitializeComponent();
            this.manager = manager;
            // Must follow InitializeComponent, which creates the box and resets its key to None.
            this.txtbx_hotkey.LastKey = manager.HotKey;
        }

        private System.Windows.Forms.Button btn_cancel;
        private System.Windows.Forms.Button btn_ok;

        private void InitializeComponent()
        {
            this.btn_ok = new System.Windows.Forms.Button();
            this.btn_cancel = new System.Windows.Forms.Button();
            this.txtbx_hotkey = new System.Windows.Forms.HotKeyBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            //
            // btn_ok
            //
            this.btn_ok.Location = new System.Drawing.Point(8, 112);
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new System.Drawing.Size(64, 24);
            this.btn_ok.TabIndex = 2;
            this.btn_ok.Text = "OK";
            this.btn_ok.Click += new System.EventHandler(this.Btn_okClick);
            //
            // btn_cancel
            //
            this.btn_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_cancel.Location = new System.Drawing.Point(128, 112);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new System.Drawing.Size(72, 24);
            this.btn_cancel.TabIndex = 3;
            this.btn_cancel.Text = "Cancel";
            this.btn_cancel.Click += new System.EventHandler(this.Btn_cancelClick);
            //
            // txtbx_hotkey
            //
            this.txtbx_hotkey.LastKey = System.Windows.Forms.Keys.None;
            this.txtbx_hotkey.Location = new System.Drawing.Point(8, 24);
            this.txtbx_hotkey.Name = "txtbx_hotkey";
            this.txtbx_hotkey.Size = new System.Drawing.Size(192, 20);
            this.txtbx_hotkey.TabIndex = 0;
            this.txtbx_hotkey.Text = "";
            //
            // label1
            //
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(144, 16);
            this.label1.TabIndex = 1;
            this.label1.Text = "Hotkey";
            //
            // ScrapConfig
            //
            this.AcceptButton = this.btn_ok;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btn_cancel;
            this.ClientSize = new System.Drawing.Size(210, 146);
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.btn_ok);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtbx_hotkey);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ScrapConfig";
            this.Text = "ScrapConfig";
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Sets the Hotkey and quits the Configuration window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Btn_okClick(object sender, System.EventArgs e)
        {
            // The HotKey setter stores and applies the key only when it differs from the stored
            // one.
            manager.HotKey = this.txtbx_hotkey.LastKey;
            this.Close();
        }
        /// <summary>
        /// Cancels the configuration
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Btn_cancelClick(object sender, System.EventArgs e)
        {
            // Restores the stored key, because Configure cleared the live shortcut before opening
            // this dialog.
            manager.ApplyHotKey(manager.HotKey);
            this.Close();
        }
    }
}

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Scraps;
using MyTodo;

namespace Scraps
{
    /// <summary>
    /// A Form for selecting where to put a scrap as Todoitem
    /// </summary>
    public class PathSelectorForm : System.Windows.Forms.Form
    {
        #region private Members
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtbx_name;
        private System.Windows.Forms.Button btn_ok;
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.CheckBox chbx_asproject;
        private System.Windows.Forms.Button btn_cancel;
        #endregion private Members
        #region public Members
        /// <summary>
        /// If the user has decided to leave the Form with OK = true
        /// else false
        /// </summary>
        public bool Save = false;
        /// <summary>
        /// The node selected when OK was pressed; the tree loses its selection once the dialog closes
        /// </summary>
        private TreeNode chosen;
        /// <summary>
        /// Gets the ParentItem. The root is if AsProject is checked. Returns null
        /// if it is so. Under this there is the selected TreeNode in the treeview
        /// </summary>
        public TodoItem ParentItem
        {
            get
            {
                // Null means the item goes in at the top level. Otherwise a node must have been
                // selected at OK, since it is read without a check.
                if (chbx_asproject.Checked)
                    return null;
                else
                    return (TodoItem)chosen.Tag;
            }
        }
        /// <summary>
        /// Changes and gets the text in the naming box
        /// </summary>
        public string TodoName
        {
            get
            {
                return txtbx_name.Text;
            }
            set
            {
                this.txtbx_name.Text = value;
            }
        }
        #endregion public Members
        #region .Ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="PathSelectorForm"/> class
        /// </summary>
        /// <param name="tview">A treeview to clone</param>
        public PathSelectorForm(TreeView tview)
        {
            //
            // Windows Form-Designer Unterstützung
            //
            this.InitializeComponent();

            foreach (TreeNode node in tview.Nodes)
            {
                treeView1.Nodes.Add((TreeNode)node.Clone());
            }
        }
        #endregion .Ctor

        #region Vom Windows Form-Designer generierter Code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btn_cancel = new System.Windows.Forms.Button();
            this.chbx_asproject = new System.Windows.Forms.CheckBox();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.btn_ok = new System.Windows.Forms.Button();
            this.txtbx_name = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            //
            // btn_cancel
            //
            this.btn_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_cancel.Location = new System.Drawing.Point(120, 280);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.TabIndex = 6;
            this.btn_cancel.Text = "Cancel";
            this.btn_cancel.Click += new System.EventHandler(this.Btn_cancelClick);
            //
            // chbx_asproject
            //
            this.chbx_asproject.Location = new System.Drawing.Point(0, 216);
            this.chbx_asproject.Name = "chbx_asproject";
            this.chbx_asproject.Size = new System.Drawing.Size(192, 16);
            this.chbx_asproject.TabIndex = 2;
            this.chbx_asproject.Text = "Add it as project";
            this.chbx_asproject.CheckedChanged += new System.EventHandler(this.chbx_asproject_CheckedChanged);
            //
            // treeView1
            //
            this.treeView1.BackColor = System.Drawing.SystemColors.Window;
            this.treeView1.HideSelection = false;
            this.treeView1.ImageIndex = -1;
            this.treeView1.Location = new System.Drawing.Point(0, 16);
            this.treeView1.Name = "treeView1";
            this.treeView1.SelectedImageIndex = -1;
            this.treeView1.Size = new System.Drawing.Size(192, 200);
            this.treeView1.TabIndex = 0;
            //
            // btn_ok
            //
            this.btn_ok.Location = new System.Drawing.Point(0, 280);
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.TabIndex = 5;
            this.btn_ok.Text = "OK";
            this.btn_ok.Click += new System.EventHandler(this.Btn_okClick);
            //
            // txtbx_name
            //
            this.txtbx_name.Location = new System.Drawing.Point(0, 256);
            this.txtbx_name.Name = "txtbx_name";
            this.txtbx_name.Size = new System.Drawing.Size(192, 20);
            this.txtbx_name.TabIndex = 3;
            this.txtbx_name.Text = "";
            //
            // label1
            //
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(184, 16);
            this.label1.TabIndex = 1;
            this.label1.Text = "Please select the items destination:";
            //
            // label2
            //
            this.label2.Location = new System.Drawing.Point(0, 240);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(176, 16);
            this.label2.TabIndex = 4;
            this.label2.Text = "Name of the Todo item";
            //
            // PathSelectorForm
            //
            this.AcceptButton = this.btn_ok;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btn_cancel;
            this.ClientSize = new System.Drawing.Size(194, 306);
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.btn_ok);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtbx_name);
            this.Controls.Add(this.chbx_asproject);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.treeView1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "PathSelectorForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add scrap as todoitem";
            this.TopMost = true;
            this.ResumeLayout(false);
        }
        #endregion

        #region Handled Events
        /// <summary>
        /// Handles the OK button clicked Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Btn_okClick(object sender, System.EventArgs e)
        {
            // The OK button has no DialogResult, so this flag, not ShowDialog's result, tells OK
            // apart from cancel. It must be set before Close so the caller sees it once ShowDialog
            // returns.
            Save = true;
            chosen = treeView1.SelectedNode;
            this.Close();
        }
        /// <summary>
        /// Handles the Cancel button clicked Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Btn_cancelClick(object sender, System.EventArgs e)
        {
            // Save stays false here and when the window is closed any other way, so nothing is
            // added.
            this.Close();
        }
        /// <summary>
        /// Disables or enables the treeview depending on the check box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void chbx_asproject_CheckedChanged(object sender, System.EventArgs e)
        {
            // The tree's selection is ignored when adding as a project, so the tree is disabled.
            // The back colour shows that state.
            this.treeView1.Enabled = !chbx_asproject.Checked;
            if (!chbx_asproject.Checked)
            {
                this.treeView1.BackColor = System.Drawing.SystemColors.Window;
            }
            else
            {
                this.treeView1.BackColor = System.Drawing.SystemColors.InactiveBorder;
            }

        }
        #endregion Handled Events
    }
}

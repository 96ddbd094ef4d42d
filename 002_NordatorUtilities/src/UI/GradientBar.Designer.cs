namespace Nordator.Utilities.UI
{
    partial class GradientBar
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.chkTitle = new System.Windows.Forms.CheckBox();
            this.cmdAction = new ImageButton();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // chkTitle
            // 
            this.chkTitle.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkTitle.Dock = System.Windows.Forms.DockStyle.Left;
            this.chkTitle.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkTitle.Location = new System.Drawing.Point(0, 0);
            this.chkTitle.Margin = new System.Windows.Forms.Padding(0);
            this.chkTitle.Name = "chkTitle";
            this.chkTitle.Size = new System.Drawing.Size(23, 32);
            this.chkTitle.TabIndex = 1;
            this.chkTitle.Visible = false;
            this.chkTitle.CheckedChanged += new System.EventHandler(this.chkTitle_CheckedChanged);
            // 
            // cmdAction
            // 
            this.cmdAction.BackColor = System.Drawing.Color.Transparent;
            this.cmdAction.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmdAction.Dock = System.Windows.Forms.DockStyle.Right;
            this.cmdAction.Location = new System.Drawing.Point(232, 0);
            this.cmdAction.Margin = new System.Windows.Forms.Padding(0, 2, 2, 0);
            this.cmdAction.Name = "cmdAction";
            this.cmdAction.Size = new System.Drawing.Size(0, 32);
            this.cmdAction.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.cmdAction.TabIndex = 2;
            this.cmdAction.Visible = false;
            this.cmdAction.Click += new System.EventHandler(this.cmdAction_Click);
            // 
            // GradientBar
            // 
            this.Controls.Add(this.cmdAction);
            this.Controls.Add(this.chkTitle);
            this.Name = "GradientBar";
            this.Size = new System.Drawing.Size(232, 32);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.CheckBox chkTitle;
        private ImageButton cmdAction;
        private System.Windows.Forms.ToolTip toolTip;
    }
}

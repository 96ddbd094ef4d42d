namespace Nordator.Utilities.Images
{
	public partial class frmCaptureScreenShot : global::System.Windows.Forms.Form
	{
		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.picScreen = new global::System.Windows.Forms.PictureBox();
			this.cmdCapture = new global::System.Windows.Forms.Button();
			((global::System.ComponentModel.ISupportInitialize)(this.picScreen)).BeginInit();
			this.SuspendLayout();
			//
			//picScreen
			//
			this.picScreen.BackColor = global::System.Drawing.Color.Black;
			this.picScreen.Dock = global::System.Windows.Forms.DockStyle.Fill;
			this.picScreen.Location = new global::System.Drawing.Point(0, 0);
			this.picScreen.Margin = new global::System.Windows.Forms.Padding(0);
			this.picScreen.Name = "picScreen";
			this.picScreen.Size = new global::System.Drawing.Size(284, 134);
			this.picScreen.TabIndex = 0;
			this.picScreen.TabStop = false;
			//
			//cmdCapture
			//
			this.cmdCapture.Dock = global::System.Windows.Forms.DockStyle.Bottom;
			this.cmdCapture.Image = global::Nordator.Utilities.Properties.Resources.Camera_32x32_out;
			this.cmdCapture.Location = new global::System.Drawing.Point(0, 134);
			this.cmdCapture.Margin = new global::System.Windows.Forms.Padding(0);
			this.cmdCapture.Name = "cmdCapture";
			this.cmdCapture.Size = new global::System.Drawing.Size(284, 32);
			this.cmdCapture.TabIndex = 1;
			this.cmdCapture.UseVisualStyleBackColor = true;
			this.cmdCapture.Click += new global::System.EventHandler(this.cmdCapture_Click);
			//
			//frmCaptureScreenShot
			//
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = global::System.Drawing.Color.White;
			this.ClientSize = new global::System.Drawing.Size(284, 166);
			this.Controls.Add(this.picScreen);
			this.Controls.Add(this.cmdCapture);
			this.Font = new global::System.Drawing.Font("Verdana", 7.5F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point);
			this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Margin = new global::System.Windows.Forms.Padding(4, 3, 4, 3);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new global::System.Drawing.Size(300, 200);
			this.Name = "frmCaptureScreenShot";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = global::System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = global::System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Capture Screenshot";
			this.TopMost = true;
			this.TransparencyKey = global::System.Drawing.Color.Black;
			((global::System.ComponentModel.ISupportInitialize)(this.picScreen)).EndInit();
			this.ResumeLayout(false);
		}
		private global::System.Windows.Forms.PictureBox picScreen;
		private global::System.Windows.Forms.Button cmdCapture;
		#endregion
	}
}

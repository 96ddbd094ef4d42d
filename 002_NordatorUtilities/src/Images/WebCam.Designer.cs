namespace Nordator.Utilities.Images
{
	partial class WebCam
	{
		private global::System.ComponentModel.IContainer components;
		private global::System.Windows.Forms.Timer tmrImages;
		private global::System.Windows.Forms.Timer tmrDialog;

		private void InitializeComponent()
		{
			this.components = new global::System.ComponentModel.Container();
			this.tmrImages = new global::System.Windows.Forms.Timer(this.components);
			this.tmrDialog = new global::System.Windows.Forms.Timer(this.components);
			this.tmrImages.Tick += new global::System.EventHandler(this.tmrImages_Tick);
			this.tmrDialog.Tick += new global::System.EventHandler(this.tmrDialog_Tick);
		}
	}
}

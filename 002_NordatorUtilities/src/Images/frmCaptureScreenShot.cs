/*
 * Tool window whose black picture area shows through via TransparencyKey; the capture button
 * copies the screen under it into a bitmap, raises CaptureClick and closes the form unless
 * CloseOnCapture is false.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Nordator.Utilities.Images
{
	public partial class frmCaptureScreenShot : Form
	{
		public event BitmapEventHandler CaptureClick;
		public frmCaptureScreenShot()
		{
			InitializeComponent();
			CloseOnCapture = true;
		}

		public bool CloseOnCapture { get; set; }

		private void cmdCapture_Click(object sender, System.EventArgs e)
		{
			if (CaptureClick != null) {
				Bitmap img = new Bitmap(picScreen.Size.Width, picScreen.Size.Height);
				using (Graphics g = Graphics.FromImage(img)) {
					// PointToScreen maps the picture box location to screen coordinates, so the
					// copy covers exactly the area behind it.
					g.CopyFromScreen(PointToScreen(picScreen.Location), Point.Empty, picScreen.Size);
				}
				CaptureClick(sender, new BitmapEventArgs(img));
			}
			if (CloseOnCapture)
				Close();
		}


	}

	public class BitmapEventArgs : System.EventArgs
	{
		public Bitmap Bitmap { get; set; }

		public BitmapEventArgs(Bitmap bitmap)
		{
			Bitmap = bitmap;
		}

	}
}

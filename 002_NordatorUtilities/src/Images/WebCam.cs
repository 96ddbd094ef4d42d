/*
 * Wraps a capture window as a designer component that polls a webcam on a timer and raises
 * ImageCaptured with each frame. Start ends any earlier session, disables the container control
 * and creates a capture window as its child. It then tries up to three times to connect a driver,
 * while tmrDialog keeps pressing Enter on any dialog the process shows. Once connected, tmrImages
 * grabs a frame through the clipboard, shrinks it to CaptureSize and hands it out with a running
 * frame number. Stop and Dispose disconnect the driver, and every real Status change raises
 * StatusChanged.
 */
using System;
using System.ComponentModel;

using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Nordator.Utilities.Images
{
	[DesignerAttribute("Sytem.Windows.Forms.Design.ParentControlDesigner, System.Design", typeof(System.ComponentModel.Design.IDesigner))]
	public partial class WebCam : Component
	{
		private const uint WM_CAP_GRAB_FRAME = 1084;

		/// <summary>
		/// Handle of the capture window made by Start; IntPtr.Zero means nothing is connected, and
		/// Stop then skips the disconnect.
		/// </summary>
		private IntPtr mCapHwnd;
		private WebCamStatus status;
		public event WebCamEventHandler ImageCaptured;
		public event EventHandler StatusChanged;

		public WebCam()
		{
			InitializeComponent();
			CaptureSize = new Size(320, 240);
			FrameNumber = 0;
			TimeToCapture = 100;
		}

		/// <summary>
		/// Adding itself to the container lets the container dispose it, which runs Stop through
		/// Dispose.
		/// </summary>
		public WebCam(IContainer container) : this()
		{
			if (container != null) {
				container.Add(this);
			}
		}

		#region Public Properties

		[Category("Behaviour"), DefaultValue(100), Description("The time interval between frame captures in milliseconds")]
		public int TimeToCapture { get; set; }

		[Category("Appearance"), DefaultValue(typeof(Size), "320,240"), Description("The size of the video capture image")]
		public Size CaptureSize { get; set; }

		[Category("Behaviour"), DefaultValue(typeof(ulong), "0"), Description("The sequence number to start at for the frame number")]
		public ulong FrameNumber { get; set; }

		public ContainerControl ContainerControl { get; set; }

		private IntPtr ContainerControlHandle {
			get {
				if (ContainerControl == null) {
					return IntPtr.Zero;
				}
				return ContainerControl.Handle;
			}
		}

		/// <summary>
		/// On a design surface the root component becomes the container when it is a
		/// ContainerControl, so the capture window gets a parent without manual wiring.
		/// </summary>
		public override System.ComponentModel.ISite Site {
			get {
				return base.Site;
			}
			set {
				base.Site = value;
				if (value != null) {
					System.ComponentModel.Design.IDesignerHost host = (System.ComponentModel.Design.IDesignerHost)value.GetService(typeof(System.ComponentModel.Design.IDesignerHost));
					if (host != null && host.RootComponent is ContainerControl) {
						ContainerControl = (ContainerControl)host.RootComponent;
					}
				}

			}
		}

		public WebCamStatus Status {
			get { return status; }
			private set {
				// StatusChanged fires only on an actual change, so repeated Stop calls or the
				// Starting-to-Stopped reset in finally raise no duplicate events.
				if (status != value) {
					status = value;
					if (StatusChanged != null) {
						StatusChanged(this, EventArgs.Empty);
					}
				}
			}
		}

		public enum WebCamStatus
		{
			Stopped,
			Starting,
			Started,
		}

		#endregion


		/// <summary>
		/// Start the webcam capture
		/// </summary>
		public void Start(ulong frameNum = 0UL)
		{
			try {
				// Releases any earlier driver and stops the frame timer before a new capture
				// window replaces mCapHwnd.
				Stop();
				if (ContainerControl != null) {
					Win32.EnableWindow(ContainerControlHandle, false);
				}
				Status = WebCamStatus.Starting;

				int hwnd = Win32.capCreateCaptureWindowA("WebCap", 0, 0, 0, CaptureSize.Width, CaptureSize.Height, ContainerControlHandle.ToInt32(), 0);
				mCapHwnd = new IntPtr(hwnd);

				Application.DoEvents();
				// tmrDialog runs through the blocking connect attempts below; finally disables it
				// again if an exception skips the Stop call.
				tmrDialog.Start();

				// Select the first webcam device found
				IntPtr iOk = IntPtr.Zero;
				for (uint i = 0; i < 3 && iOk == IntPtr.Zero; i++) {
					iOk = Win32.SendMessage(mCapHwnd, Win32.WM_CAP_DRIVER_CONNECT, IntPtr.Zero, IntPtr.Zero);
				}
				tmrDialog.Stop();

				// Capture starts only when connect succeeded and a first copy also returned
				// non-zero; otherwise Status stays Starting and finally resets it to Stopped.
				if (iOk != IntPtr.Zero && Win32.SendMessage(mCapHwnd, Win32.WM_CAP_EDIT_COPY, IntPtr.Zero, IntPtr.Zero) != IntPtr.Zero) {
					FrameNumber = frameNum;
					tmrImages.Interval = TimeToCapture;
					tmrImages.Start();
					Status = WebCamStatus.Started;
				}
			} catch {
				// After this return the finally block still runs, re-enabling the container and
				// resetting Status.
				Stop();
				return;
			} finally {
				if (ContainerControl != null) {
					Win32.EnableWindow(ContainerControlHandle, true);
				}
				tmrDialog.Enabled = false;
				if (Status == WebCamStatus.Starting) {
					Status = WebCamStatus.Stopped;
				}

			}
		}

		private void tmrDialog_Tick(object sender, EventArgs e)
		{
			// Enumerates the windows of every thread in this process so EnumThreadCallback can
			// find dialogs that opened while connecting.
			foreach (ProcessThread thread in Process.GetCurrentProcess().Threads) {
				Win32.EnumThreadWindows((uint)thread.Id,
				new Win32.EnumWindowsProc(this.EnumThreadCallback),
				IntPtr.Zero);
			}
		}


		/// <summary>
		/// Returns false to end the enumeration at the first dialog found, true to keep looking;
		/// the comparison uses the class name GetClassName writes into sb.
		/// </summary>
		private bool EnumThreadCallback(IntPtr hWnd, IntPtr lParam)
		{
			StringBuilder sb = new StringBuilder(100);
			Win32.GetWindowText(hWnd, sb, sb.Capacity);
			bool rc = Win32.GetClassName(hWnd, sb, sb.Capacity) != 0;

			// "#32770" is the class Windows uses for dialog boxes; such a window is brought to the
			// front and sent Enter for its default button.
			if (rc && sb.ToString() == "#32770") {
				try {
					if (Win32.SetForegroundWindow(hWnd)) {
						SendKeys.Send("{ENTER}");
					}
				} catch {
				}
				return false;
			}
			return true;
		}


		/// <summary>
		/// Stop the webcam capture
		/// </summary>
		public void Stop()
		{
			try {
				// Status is Stopped before the DoEvents below, so a tick handled there cannot
				// restart the frame timer.
				tmrImages.Stop();
				Status = WebCamStatus.Stopped;
				if (mCapHwnd != IntPtr.Zero) {
					Application.DoEvents();
					// Disable the web cam
					Win32.SendMessage(mCapHwnd, Win32.WM_CAP_DRIVER_DISCONNECT, IntPtr.Zero, IntPtr.Zero);
					// Clear the hwnd
					mCapHwnd = IntPtr.Zero;
				}
			} catch {
			}
		}

		/// <summary>
		/// Capture an image from the webcam
		/// </summary>
		private void tmrImages_Tick(object sender, EventArgs e)
		{
			// With no subscriber the tick does nothing and no frame number is used.
			if (ImageCaptured == null) return;
			try {
				// The timer pauses while the frame is processed and restarts only if the component
				// is still Started.
				tmrImages.Stop();
				// Copy the current frame to the clipboard
				Win32.SendMessage(mCapHwnd, WM_CAP_GRAB_FRAME, IntPtr.Zero, IntPtr.Zero);
				Win32.SendMessage(mCapHwnd, Win32.WM_CAP_EDIT_COPY, IntPtr.Zero, IntPtr.Zero);

				// Get the image off the clipboard
				Image img = (Bitmap)Clipboard.GetDataObject().GetData(DataFormats.Bitmap);
				if (img != null) {
					// Create a thumbnail of the image, release the full frame and fire the event
					Image frame = img;
					// The clipboard bitmap is disposed here; the thumbnail goes to the handler and
					// is not disposed by this class.
					img = img.GetThumbnailImage(CaptureSize.Width, CaptureSize.Height, null, IntPtr.Zero);
					frame.Dispose();
					// The counter wraps before use: after frame ulong.MaxValue - 1 is sent, the
					// next tick resets it and sends 0.
					if (FrameNumber == ulong.MaxValue) {
						FrameNumber = 0;
					}
					ImageCaptured(this, new WebCamEventArgs(img, FrameNumber++));
				}
				if (Status == WebCamStatus.Started) {
					tmrImages.Start();
				}
			} catch (Exception ex) {
				// Any failure shows a message and stops capture; Stop sets Stopped, so the timer
				// is not restarted.
				MessageBox.Show("An error ocurred while capturing the video image. The video capture will now be terminated.\r\n\n" + ex.Message);
				Stop();
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Stop runs in both dispose paths, disconnecting the driver before the timers in
			// components are disposed.
			Stop();
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}

	public class WebCamEventArgs : EventArgs
	{
		public WebCamEventArgs()
		{
		}

		public WebCamEventArgs(Image image, ulong frame)
		{
			WebCamImage = image;
			FrameNumber = frame;
		}

		public Image WebCamImage { get; set; }

		public ulong FrameNumber { get; set; }
	}

}

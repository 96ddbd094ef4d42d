/*
 * Builds and shows a modal prompt that returns the text the user typed. InputBox.Show creates an
 * InputBoxDialog and then calls SetPrompt, SetInput, StartUpPosition and UseSystemPasswordChar in
 * that order. SetPrompt must come first, because SetInput reads the label and icon sizes it
 * leaves. Both methods resize the form and move the label and text box, and they rely on the
 * anchors set in InitializeComponent. If the system User32.dll can be loaded, the constructor
 * replaces the button captions with strings from it.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Nordator.Utilities;
using Nordator.Utilities.Properties;
using Nordator.Utilities.UI;

namespace System.Windows.Forms
{
	using Resources = Nordator.Utilities.Properties.Resources;
	internal class InputBoxDialog : Form
	{
		private static class NativeMethods
		{
			[System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "LoadString")]
			internal static extern int LoadString(IntPtr hInstance, uint uID, StringBuilder lpBuffer, int nBufferMax);

			[System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "LoadLibrary")]
			internal static extern IntPtr LoadLibrary(string lpFileName);
		}

		private const uint OK_CAPTION = 800u;

		private const uint CANCEL_CAPTION = 801u;

		private const uint ABORT_CAPTION = 802u;

		private const uint RETRY_CAPTION = 803u;

		private const uint IGNORE_CAPTION = 804u;

		private const uint YES_CAPTION = 805u;

		private const uint NO_CAPTION = 806u;

		private const uint CLOSE_CAPTION = 807u;

		private const uint HELP_CAPTION = 808u;

		private const uint TRYAGAIN_CAPTION = 809u;

		private const uint CONTINUE_CAPTION = 810u;

		private System.Drawing.Point startUpPos = new System.Drawing.Point(-1, -1);

		private Label lblPrompt;

		private FlatTextBox txtInput;

		private Button btnOK;

		private Button btnCancel;

		private Panel panel1;

		private PictureBox imgIcon;

		public string Title
		{
			get
			{
				return Text;
			}
			set
			{
				Text = value;
			}
		}

		public string InputText => txtInput.Text;

		public bool UseSystemPasswordChar
		{
			get
			{
				return txtInput.UseSystemPasswordChar;
			}
			set
			{
				txtInput.UseSystemPasswordChar = value;
			}
		}

		public System.Drawing.Point StartUpPosition
		{
			get
			{
				return startUpPos;
			}
			set
			{
				startUpPos = value;
				System.Drawing.Rectangle rect = Screen.GetWorkingArea(this);
				// A point is accepted only if it lies at least 100 pixels inside the working
				// area's width and height. For a 1920 by 1040 area, (300, 200) is placed manually,
				// while (1850, 200) or the default (-1, -1) falls back to centering.
				if (StartUpPosition.X >= 0 && StartUpPosition.X < rect.Width - 100 && StartUpPosition.Y >= 0 && StartUpPosition.Y < rect.Height - 100)
				{
					StartPosition = FormStartPosition.Manual;
					base.Location = StartUpPosition;
				}
				else
				{
					StartPosition = FormStartPosition.CenterScreen;
				}
			}
		}

		public InputBoxDialog()
		{
			InitializeComponent();
			StringBuilder tmp = new StringBuilder(256);
			IntPtr hInst = InputBoxDialog.NativeMethods.LoadLibrary(Environment.SystemDirectory + "\\User32.dll");
			// If User32.dll can't be loaded, the designer captions "&OK" and "&Cancel" stay, and the
			// reused buffer caps each loaded string at 256 characters.
			if (hInst != System.IntPtr.Zero)
			{
				InputBoxDialog.NativeMethods.LoadString(hInst, OK_CAPTION, tmp, tmp.Capacity);
				btnOK.Text = tmp.ToString();
				InputBoxDialog.NativeMethods.LoadString(hInst, CANCEL_CAPTION, tmp, tmp.Capacity);
				btnCancel.Text = tmp.ToString();
			}
			StartPosition = FormStartPosition.CenterScreen;
			base.ActiveControl = txtInput;
		}

		public void SetPrompt(string prompt, System.Drawing.Font font = null, MessageBoxIcon namedIcon = MessageBoxIcon.None)
		{
			System.Drawing.Bitmap image;
			// Hand, Exclamation and Asterisk also cover the Error/Stop, Warning and Information
			// aliases of MessageBoxIcon; None and any other value give no image.
			switch (namedIcon)
			{
			case MessageBoxIcon.Hand:
				image = Resources.error_64;
				break;
			case MessageBoxIcon.Exclamation:
				image = Resources.warning_64;
				break;
			case MessageBoxIcon.Asterisk:
				image = Resources.information_64;
				break;
			case MessageBoxIcon.Question:
				image = Resources.question_64;
				break;
			default:
				image = null;
				break;
			}
			SetPrompt(prompt, font, image);
		}

		public void SetPrompt(string prompt, System.Drawing.Font font = null, System.Drawing.Icon icon = null)
		{
			SetPrompt(prompt, font, icon?.ToBitmap());
		}

		public void SetPrompt(string prompt, System.Drawing.Font font = null, System.Drawing.Bitmap image = null)
		{
			imgIcon.BackgroundImage = image;
			if (image != null)
			{
				imgIcon.Size = new System.Drawing.Size(image.Size.Width, imgIcon.Height);
			}
			else
			{
				imgIcon.Size = new System.Drawing.Size(0, 0);
			}
			imgIcon.Visible = image != null;
			// The label and text box start 10 pixels past the icon's right edge, or 10 pixels from
			// the panel edge when there is no image. With a 64-pixel image and imgIcon.Left of 6,
			// both start at 80.
			lblPrompt.Left = (txtInput.Left = ((image != null) ? (image.Width + imgIcon.Left) : 0) + 10);
			lblPrompt.Width = (txtInput.Width = base.Width - 25 - lblPrompt.Left);
			lblPrompt.Font = font;
			lblPrompt.Text = prompt;
			if (!string.IsNullOrEmpty(prompt))
			{
				using (Graphics g = CreateGraphics())
				{
					System.Drawing.SizeF size = g.MeasureString(prompt, lblPrompt.Font, lblPrompt.Width);
					// The prompt is measured wrapped to the label width. If it needs more height
					// than the label has, the form grows by the difference and the top-and-bottom
					// anchored label stretches to match.
					if (size.Height > lblPrompt.Height)
					{
						Height += (int)size.Height - lblPrompt.Height;
					}
					return;
				}
			}
			// An empty or null prompt collapses the label to zero size, which SetInput reads as
			// having no prompt.
			lblPrompt.Size = new System.Drawing.Size(0, 0);
			lblPrompt.Visible = false;
		}

		public void SetInput(string inputText = "", int maxLength = 0, System.Drawing.Font font = null, eValidationType validation = eValidationType.Text, bool multiline = false, bool selectText = true)
		{
			// Both heights are zero only after SetPrompt ran with no image and an empty prompt.
			// The text box then moves up into the space the icon used.
			bool NoPrompt = imgIcon.Height == 0 && lblPrompt.Height == 0;
			if (NoPrompt)
			{
				txtInput.Top = imgIcon.Top;
			}
			txtInput.Multiline = multiline;
			txtInput.MaxLength = maxLength;
			txtInput.ValidationType = validation;
			txtInput.Font = font;
			txtInput.Text = inputText;
			if (selectText)
			{
				txtInput.SelectionStart = 0;
				txtInput.SelectionLength = txtInput.Text.Length;
			}
			else
			{
				txtInput.SelectionStart = txtInput.Text.Length;
				txtInput.SelectionLength = 0;
			}
			if (multiline)
			{
				int multilinHeight = 80;
				// With the designer height of 20, delta is 60.
				int delta = multilinHeight - txtInput.Height;
				txtInput.Height = multilinHeight;
				if (!NoPrompt)
				{
					// Growing the form stretches the label and pushes the bottom-anchored text box
					// down by delta, so both are pulled back. The net effect is a taller text box
					// that starts at its old top, and AcceptsReturn makes Enter add a line instead
					// of pressing OK.
					Height += delta;
					lblPrompt.Height -= delta;
					txtInput.Top -= delta;
				}
				txtInput.ScrollBars = ScrollBars.Both;
				txtInput.AcceptsReturn = true;
			}
			txtInput.Focus();
		}

		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated(e);
			Win32.SetForegroundWindow(Handle);
		}

		/// <summary>
		/// The panel holds the icon, label and text box, and SetPrompt and SetInput depend on the
		/// anchors set here. AcceptButton and CancelButton give Enter and Escape their OK and
		/// Cancel results.
		/// </summary>
		private void InitializeComponent()
		{
			lblPrompt = new System.Windows.Forms.Label();
			btnOK = new System.Windows.Forms.Button();
			btnCancel = new System.Windows.Forms.Button();
			panel1 = new System.Windows.Forms.Panel();
			imgIcon = new System.Windows.Forms.PictureBox();
			txtInput = new Nordator.Utilities.UI.FlatTextBox();
			panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)imgIcon).BeginInit();
			SuspendLayout();
			lblPrompt.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
			lblPrompt.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			lblPrompt.Location = new System.Drawing.Point(92, 10);
			lblPrompt.Name = "lblPrompt";
			lblPrompt.Size = new System.Drawing.Size(230, 46);
			lblPrompt.TabIndex = 3;
			lblPrompt.Text = "lblPrompt";
			lblPrompt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			btnOK.Location = new System.Drawing.Point(170, 95);
			btnOK.Name = "btnOK";
			btnOK.Size = new System.Drawing.Size(74, 24);
			btnOK.TabIndex = 1;
			btnOK.Text = "&OK";
			btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			btnCancel.Location = new System.Drawing.Point(250, 95);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new System.Drawing.Size(74, 24);
			btnCancel.TabIndex = 2;
			btnCancel.Text = "&Cancel";
			panel1.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
			panel1.BackColor = System.Drawing.Color.White;
			panel1.Controls.Add(imgIcon);
			panel1.Controls.Add(lblPrompt);
			panel1.Controls.Add(txtInput);
			panel1.Location = new System.Drawing.Point(0, 0);
			panel1.Name = "panel1";
			panel1.Size = new System.Drawing.Size(334, 88);
			panel1.TabIndex = 4;
			imgIcon.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left;
			imgIcon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			imgIcon.Location = new System.Drawing.Point(6, 6);
			imgIcon.Name = "imgIcon";
			imgIcon.Size = new System.Drawing.Size(80, 76);
			imgIcon.TabIndex = 9;
			imgIcon.TabStop = false;
			txtInput.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
			txtInput.Location = new System.Drawing.Point(92, 62);
			txtInput.Name = "txtInput";
			txtInput.Size = new System.Drawing.Size(230, 20);
			txtInput.TabIndex = 0;
			base.AcceptButton = btnOK;
			base.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			base.CancelButton = btnCancel;
			base.ClientSize = new System.Drawing.Size(334, 124);
			base.Controls.Add(panel1);
			base.Controls.Add(btnCancel);
			base.Controls.Add(btnOK);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "InputBoxDialog";
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			panel1.ResumeLayout(false);
			panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)imgIcon).EndInit();
			ResumeLayout(false);
		}
	}
	public static class InputBox
	{
		/// <summary>
		/// Returns the typed text only when the dialog closes with OK. Any other close returns
		/// defaultText when defaultTextOnCancel is true, and null otherwise. A null title uses
		/// Application.ProductName, and the default xPos and yPos of -1 center the dialog.
		/// </summary>
		public static string Show(string prompt, string title = null, string defaultText = null, int xPos = -1, int yPos = -1, int maxLength = 0, eValidationType validationType = eValidationType.Text, System.Drawing.Font promptFont = null, System.Drawing.Font inputFont = null, MessageBoxIcon messageBoxIcon = MessageBoxIcon.None, bool useSystemPasswordChar = false, bool defaultTextOnCancel = false, bool multiline = false, bool selectText = true)
		{
			using (InputBoxDialog input = new InputBoxDialog())
			{
				input.Title = title ?? Application.ProductName;
				input.SetPrompt(prompt, promptFont, messageBoxIcon);
				input.SetInput(defaultText, maxLength, inputFont, validationType, multiline, selectText);
				input.StartUpPosition = new System.Drawing.Point(xPos, yPos);
				input.UseSystemPasswordChar = useSystemPasswordChar;
				if (input.ShowDialog() == DialogResult.OK)
				{
					return input.InputText;
				}
				if (defaultTextOnCancel)
				{
					return defaultText;
				}
				return null;
			}
		}
	}
}

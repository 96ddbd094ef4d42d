/*
 * Builds a button that is drawn entirely by an inner PictureBox, which shows one of four images
 * according to the button's state. Mouse events on the picture set State, whose setter picks the
 * out, hover, click or disabled image and repaints at once. Clicks and mouse events on the picture
 * are raised again as the control's own events. SizeMode and ImageAlign size and place the picture
 * inside the client area, and RefreshPicture applies both again, together with State, whenever one
 * of the four images is replaced. While the control is disabled it always shows the disabled
 * image, whatever state is asked for.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Nordator.Utilities.UI
{
	/// <summary>
	/// Control to handle button images
	/// </summary>
	[DefaultEvent("Click")]
	public class ImageButton : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Holds the tooltip that Tooltip creates, so Dispose releases it together with the
		/// control.
		/// </summary>
		private IContainer components;
		private PictureBox picButton;
		private ToolTip toolTip1;

		#region Localized definitions
		// Default values
		private ContentAlignment _imageAlign = ContentAlignment.MiddleCenter; // Relative position of the image in the control
		/// <summary>
		/// Starts as Normal, the zero value of the enumeration, until SizeMode is set.
		/// </summary>
		private PictureBoxSizeMode _sizeMode;	// Image size mode in the control
		// Images of the control
		private Image imgOff;		// Image for OUT state
		private Image imgHover;		// Image for HOVER state
		private Image imgDisabled;	// Image for DISABLED state
		private Image imgClick;		// Image for CLICK state
		// Current state
		private eButtonState state = eButtonState.OUT;	//Current state
		private string sTooltip="";
		#endregion

		public ImageButton()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		#region Methods
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose (disposing);
		}

		#region Overrides of the parent class
		protected override void OnBackColorChanged(EventArgs e)
		{
			// Copying the colour to the picture keeps any area that the image does not cover
			// matching the control.
			picButton.BackColor = this.BackColor;
			base.OnBackColorChanged(e);
		}
		#endregion
		#endregion

		#region Properties

		#region Match with the parent class properties
		/// <summary>
		/// Específica a posição da imagem no control em 9 posições distintas
		/// (esta informação só tem significado se o SizeMode = Normal)
		/// </summary>
		[Category("Appearance")]
		[Browsable(true)]
		[DefaultValue(ContentAlignment.MiddleCenter)]
		[Description("Alinhamento da imagem"+"\n"+"ATENÇÃO: Só é considerado se o SizeMode = Normal")]
		public ContentAlignment ImageAlign
		{
			get { return _imageAlign; }
			// The value is dropped, not stored, unless SizeMode is Normal. The picture moves only
			// on an axis where it is smaller than the client area; otherwise that offset stays 0,
			// and Top and Left alignments also keep 0. For example, a 100 by 40 client area with a
			// 32 by 32 image and BottomRight alignment gives y = 40 - 32 = 8 and x = 100 - 32 =
			// 68. MiddleCenter gives y = 20 - 16 = 4 and x = 50 - 16 = 34.
			set
			{
				// Só tem efeito se o modo for Normal
				if (_sizeMode != PictureBoxSizeMode.Normal) return;

				// Reference variables
				int x=0, y=0;

				_imageAlign = value;

				//determina a cordenada vertical do sprite no control
				if (_imageAlign == ContentAlignment.BottomLeft
					|| _imageAlign == ContentAlignment.BottomCenter
					|| _imageAlign == ContentAlignment.BottomRight)
				{
					if (picButton.Height < ClientSize.Height)
						// Só muda se o sprite for mais pequeno...
						y = ClientSize.Height - picButton.Height;	// no fim
				}
				
				if (_imageAlign == ContentAlignment.MiddleLeft
					|| _imageAlign == ContentAlignment.MiddleCenter 
					|| _imageAlign == ContentAlignment.MiddleRight)
				{
					if (picButton.Height < ClientSize.Height)
						y = ClientSize.Height/2 - picButton.Height/2;	// centrado
				}

				//determina a cordenada horizontal do sprite no control
				if (_imageAlign == ContentAlignment.TopCenter
					|| _imageAlign == ContentAlignment.MiddleCenter
					|| _imageAlign == ContentAlignment.BottomCenter)
				{
					if (picButton.Width < ClientSize.Width)
						x = ClientSize.Width/2 - picButton.Width/2;	// centrado
				}
				if (_imageAlign == ContentAlignment.TopRight
					|| _imageAlign == ContentAlignment.MiddleRight
					|| _imageAlign == ContentAlignment.BottomRight)
				{
					if (picButton.Width < ClientSize.Width)
						x = ClientSize.Width - picButton.Width;	// no ponta
				}

				picButton.Left = x;
				picButton.Top = y;
			}
		}

		/// <summary>
		/// Define o modo de escalonamento da imagem no control
		/// </summary>
		[Category("Appearance")]
		[Browsable(true)]
		[DefaultValue(PictureBoxSizeMode.Normal)]
		[Description("Modo de escalonamento da imagem")]
		public PictureBoxSizeMode SizeMode
		{
			get { return _sizeMode; }
			set
			{
				_sizeMode = value;
				// Nothing happens until the picture holds an image, so a mode set earlier only
				// takes effect on a later call, for example from RefreshPicture or OnResize.
				if (picButton.Image!=null)
				{
					//Caso o control não seja redimensionado para o caso de Non Normal
					if (_sizeMode == PictureBoxSizeMode.Normal)
					{
						// In Normal mode the picture keeps the image's own size, and the alignment
						// is worked out again for that size.
						picButton.Size = picButton.Image.Size;
						ImageAlign = _imageAlign;
					}
					else
					{
						// define o tamanho da imagem para o tamnho do control
						picButton.Left = 0;
						// Other modes place the picture at the origin and make it fill the client
						// area, so the PictureBox scales the image itself. In AutoSize mode the
						// control is then resized to the image. That raises OnResize, which calls
						// this setter again; the second pass sets the same size, so it goes no
						// further.
						picButton.Top = 0;
						picButton.Size = ClientSize;
					}
					// força o tamanho do control para o caso de o SizeMode ser Autosize
					if (_sizeMode==PictureBoxSizeMode.AutoSize)
						ClientSize = picButton.Image.Size;

					// aplica o sizemode à imagem
					picButton.SizeMode = _sizeMode;
				}
			}
		}

		#endregion

		#region Specific properties for this control
		/// <summary>
		/// Determina a imagem a apresentar no state = OUT
		/// </summary>
		[Category("Appearance"), Browsable(true), DefaultValue(null)]
		[Description("Define a imagem que aparece para State=OUT")]
		public Image PictureOut
		{
			get { return imgOff; }
			set
			{
				imgOff = value;
				// Each image setter ends in RefreshPicture, so replacing the image for the current
				// state shows at once.
				RefreshPicture();
			}
		}

		/// <summary>
		/// Determina a imagem a apresentar no state = HOVER
		/// </summary>
		[Category("Appearance"), Browsable(true), DefaultValue(null)]
		[Description("Define a imagem que aparece para State=HOVER")]
		public Image PictureHover
		{
			get { return imgHover; }
			set
			{
				imgHover = value;
				RefreshPicture();
			}
		}

		/// <summary>
		/// Determina a imagem a apresentar no state = DISABLED
		/// </summary>
		[Category("Appearance"), Browsable(true), DefaultValue(null)]
		[Description("Define a imagem que aparece para State=DISABLED")]
		public Image PictureDisabled
		{
			get { return imgDisabled; }
			set
			{
				imgDisabled = value;
				RefreshPicture();
			}
		}

		/// <summary>
		/// Determina a imagem a apresentar no state = CLICK
		/// </summary>
		[Category("Appearance"), Browsable(true), DefaultValue(null)]
		[Description("Define a imagem que aparece para State=CLICK")]
		public Image PictureClick
		{
			get { return imgClick; }
			set
			{
				imgClick = value;
				RefreshPicture();
			}
		}

		/// <summary>
		/// Estado em que o botão se encontra
		/// </summary>
		[Category("Behaviour"), Browsable(true), DefaultValue(eButtonState.OUT)]
		[Description("Define o estado actual do botão")]
		public eButtonState State
		{
			get { return state; }
			set
			{
				// When the control is enabled, the requested state is stored and its image is
				// shown. When it is disabled, the stored state is left as it was and the disabled
				// image is shown. A state whose image is null leaves the picture blank.
				if (this.Enabled)
				{
					state = value;
					switch (state)
					{
						case eButtonState.OUT:
							picButton.Image = imgOff;
							break;
						case eButtonState.HOVER:
							picButton.Image = imgHover;
							break;
						case eButtonState.DISABLED:
							picButton.Image = imgDisabled;
							break;
						case eButtonState.CLICK:
							picButton.Image = imgClick;
							break;
					}
				}
				else
					// Se estiver disable força o estado a disable sempre.
					picButton.Image = imgDisabled;

				// Refresh repaints straight away, which lets PerformClick show the click image
				// before it restores the earlier state.
				picButton.Refresh();
			}
		}

		/// <summary>
		/// Tooltip que sera apresentado quando o rato passar por cima do botão
		/// </summary>
		[Category("Behaviour"), Browsable(true), DefaultValue("")]
		[Description("Tooltip do controlo")]
		public string Tooltip
		{
			get { return sTooltip; }
			set
			{
				sTooltip = value;
				// A non-empty text creates one ToolTip inside components on first use and sets it
				// on the control and on every child control. A ToolTip shows only for the control
				// under the mouse, and the picture covers most of this one. An empty or null text
				// disposes the ToolTip, so no tooltip shows.
				if (!string.IsNullOrEmpty(this.sTooltip))
				{
					// Atribui um tooltip ao control
					if (toolTip1 == null)
						toolTip1 = new ToolTip(this.components);
					toolTip1.SetToolTip(this, this.sTooltip);
					// Atribui o mesmo tooltip a todos os controls em cima
					foreach (Control c in Controls)
						toolTip1.SetToolTip(c, this.sTooltip);
				}
				else
				{
					// Caso contrário não activa o tooltip
					if (toolTip1!=null)
					{
						toolTip1.Dispose();
						toolTip1 = null;
					}
				}
			}
		}
		#endregion

		#region Graphic Controls
		/// <summary>
		/// Initializes graphic controls
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.picButton = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.picButton)).BeginInit();
			this.SuspendLayout();
			// 
			// picButton
			// 
			this.picButton.Location = new System.Drawing.Point(0, 0);
			this.picButton.Name = "picButton";
			this.picButton.Size = new System.Drawing.Size(16, 16);
			this.picButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picButton.TabIndex = 0;
			this.picButton.TabStop = false;
			this.picButton.DoubleClick += new System.EventHandler(this.picButton_DoubleClick);
			this.picButton.Click += new System.EventHandler(this.picButton_Click);
			this.picButton.MouseEnter += new System.EventHandler(this.picButton_MouseEnter);
			this.picButton.MouseLeave += new System.EventHandler(this.picButton_MouseLeave);
			this.picButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picButton_MouseUp);
			this.picButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picButton_MouseDown);
			this.picButton.MouseHover += new System.EventHandler(this.picButton_MouseHover);
			// 
			// ImageButton
			// 
			this.Controls.Add(this.picButton);
			this.Name = "ImageButton";
			this.Size = new System.Drawing.Size(28, 29);
			((System.ComponentModel.ISupportInitialize)(this.picButton)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
			
		#endregion
		#endregion

		#region Private Methods

		#region RefreshPicture
		/// <summary>
		/// Aplica a imagem ao control, consoante os tamanhos e formatos atribuídos
		/// </summary>
		private void RefreshPicture()
		{
			// Applies the state, size mode and alignment again, in that order. State puts the image
			// for the current state into the picture, which SizeMode needs, and the alignment reads
			// the picture size that SizeMode sets.
			State = this.state;
			SizeMode = _sizeMode;
			ImageAlign = _imageAlign;
			this.Invalidate();
		}
		#endregion
		#endregion

		#region Event Handlers
		#region Picture event handlers

		#region MouseEnterm Leve, Click, Doublick
		private void picButton_MouseEnter(object sender, System.EventArgs e)
		{
			// Hover and out follow the pointer entering and leaving the picture, not any margin
			// around it that the picture does not cover.
			State = eButtonState.HOVER;
		}

		private void picButton_MouseLeave(object sender, System.EventArgs e)
		{
			State = eButtonState.OUT;
		}

		private void picButton_Click(object sender, System.EventArgs e)
		{
			State = eButtonState.CLICK;
			// The user clicks the picture, not the control, so the control's own Click is raised
			// here with the picture's event arguments; this lets handlers attached to ImageButton
			// run.
			base.OnClick(e);
		}

		private void picButton_DoubleClick(object sender, System.EventArgs e)
		{
			State = eButtonState.CLICK;
			base.OnDoubleClick(e);
		}
		#endregion

		#region EnabledChanged, Resize
		/// <summary>
		/// To force redraw when parent realizes it
		/// </summary>
		/// <param name="e">Arguments</param>
		protected override void OnEnabledChanged(EventArgs e)
		{
			// Enabling the control returns it to OUT. Disabling it goes through the disabled
			// branch of the State setter, so the stored state stays as it was.
			State = Enabled ? eButtonState.OUT : eButtonState.DISABLED;
			base.OnEnabledChanged(e);
		}

		/// <summary>
		/// Force new position of the picture
		/// </summary>
		/// <param name="e">Parameters to Resize</param>
		protected override void OnResize(EventArgs e)
		{
			// The base call comes first so that ClientSize already holds the new size when the
			// alignment and size mode are worked out again.
			base.OnResize(e);
			ImageAlign = _imageAlign;
			SizeMode = _sizeMode;
		}
		#endregion

		#region Click, MouseDown, MouseUp, MouseHover
		private void picButton_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Pressing shows the click image. MouseUp below does not change it, so the image stays
			// until the pointer leaves and MouseLeave sets OUT.
			State = eButtonState.CLICK;
			base.OnMouseDown(e);
		}

		private void picButton_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseUp(e);
		}

		private void picButton_MouseHover(object sender, System.EventArgs e)
		{
			base.OnMouseHover(e);
		}
		#endregion

		#endregion
		#endregion

		#region Realce do botão por programa
		public void PerformClick()
		{
			// Saves the current state, shows the click image, raises Click and then restores the
			// saved state, so a click made from code shows the pressed image briefly without
			// leaving it in place.
			eButtonState savedState = State;
			State = eButtonState.CLICK;
			base.OnClick(EventArgs.Empty);
			State = savedState;
		}
		#endregion
	}
}

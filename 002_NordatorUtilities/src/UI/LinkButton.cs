/*
 * Combines an ImageButton and a Label into one link-like control whose visual state is kept in
 * State. Mouse enter and leave on either child set State to HOVER or OUT. The State setter
 * recolours the label and passes the state on to the image button, unless the control is disabled
 * or ReadOnly, in which case only the label turns to the disabled colour. Clicks on either child
 * raise this control's Click, and IButtonControl lets a form trigger it through PerformClick.
 * Every colour setter and the Enabled change re-apply the stored state, so a new colour shows at
 * once.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Nordator.Utilities.UI
{
	#region LinkButton
	[DefaultEvent("Click")]
	public class LinkButton : System.Windows.Forms.UserControl, IButtonControl
	{
		private System.ComponentModel.Container components;
		private ImageButton imgButton;
		private System.Windows.Forms.Label lblText;
		private System.Windows.Forms.ToolTip toolTip1;
		
		#region Variaveis privadas
		private Color outColor = Color.Black;
		private Color hoverColor = Color.Blue;
		private Color disabledColor = Color.Gray;
		/// <summary>
		/// Empty by default, so the CLICK state sets the label's ForeColor to Empty unless a colour
		/// is assigned.
		/// </summary>
		private Color activeColor = Color.Empty;
		private string sTooltip = "";
		private eButtonState state;
		private bool readOnly = false;
		private DialogResult dialogResult = System.Windows.Forms.DialogResult.None;
		#endregion
		
		#region Inicialização e libertação

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.imgButton = new ImageButton();
			this.lblText = new System.Windows.Forms.Label();
			this.SuspendLayout();
			//
			// imgButton
			//
			this.imgButton.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.imgButton.Location = new System.Drawing.Point(1, 2);
			this.imgButton.Name = "imgButton";
			this.imgButton.Size = new System.Drawing.Size(16, 16);
			this.imgButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
			this.imgButton.TabIndex = 1;
			this.imgButton.Click += new EventHandler(imgButton_Click);
			this.imgButton.MouseEnter += new EventHandler(imgButton_MouseEnter);
			this.imgButton.MouseLeave += new EventHandler(imgButton_MouseLeave);
			//
			// lblText
			//
			this.lblText.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.lblText.Location = new System.Drawing.Point(17, 0);
			this.lblText.Name = "lblText";
			this.lblText.Size = new System.Drawing.Size(133, 21);
			this.lblText.TabIndex = 2;
			this.lblText.Text = "[Label Text]";
			this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblText.Click += new EventHandler(lblText_Click);
			this.lblText.MouseEnter += new EventHandler(lblText_MouseEnter);
			this.lblText.MouseLeave += new EventHandler(lblText_MouseLeave);
			//
			// LinkButton
			//
			this.Controls.Add(this.lblText);
			this.Controls.Add(this.imgButton);
			this.Cursor = System.Windows.Forms.Cursors.Hand;
			this.Name = "LinkButton";
			this.Size = new System.Drawing.Size(150, 21);
			this.ResumeLayout(false);

		}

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
		/// <summary>
		/// Construtor
		/// </summary>
		public LinkButton()
		{
			InitializeComponent();
			
			//inicialização
			State = eButtonState.OUT;
		}

		#region Propriedades
		[DefaultValue(false)]
		public bool ReadOnly
		{
		    get {return readOnly;}
		    set
		    {
		        // State is re-applied before the image button is disabled, so turning ReadOnly on
		        // greys the label and turning it off restores the colour of the stored state.
		        readOnly = value;
		        State = state;
		        imgButton.Enabled = !value;
		    }
		}
		
		[DefaultValue(eButtonState.OUT)]
		public eButtonState State
		{
			get
			{
				return state;
			}
			set
			{
				// When disabled or read-only the requested state is dropped and the image button
				// keeps its previous state; only the label colour changes.
				if(this.Enabled && !ReadOnly) state = value;
				else
				{
					lblText.ForeColor = disabledColor;
					return;
				}
				imgButton.State = state;
				
				switch(state)
				{
					case eButtonState.OUT:
						lblText.ForeColor = outColor;
						break;
					case eButtonState.HOVER:
						lblText.ForeColor = hoverColor;
						break;
					case eButtonState.DISABLED:
						lblText.ForeColor = disabledColor;
						break;						
					case eButtonState.CLICK:
						lblText.ForeColor = activeColor;
						break;
				}

			}
		}
		
		[Category("Behaviour"),
		Browsable(true),
		DefaultValue(""),
		Description("Tooltip do controlo")]
		public string Tooltip
		{
			get
			{
				return sTooltip;
			}
			set
			{
				sTooltip = value;
				// The ToolTip is created on first use inside components, so Dispose frees it along
				// with the rest; an empty value disposes it, sets the field back to null and clears
				// the image button's tooltip too.
				if(!string.IsNullOrEmpty(sTooltip))
				{
					if(toolTip1 == null)
					{
						toolTip1 = new System.Windows.Forms.ToolTip(this.components);
					}
					toolTip1.SetToolTip(this, sTooltip);
					toolTip1.SetToolTip(lblText, sTooltip);
					imgButton.Tooltip = sTooltip;
				}
				else
				{
					if(toolTip1 != null)
					{
						toolTip1.Dispose();
						toolTip1 = null;
					}
					imgButton.Tooltip = sTooltip;
				}
			}
		}
		#endregion
		
		#region Eventos de classe
		
		void imgButton_Click(object sender, EventArgs e)
		{
			// Both children forward their clicks to OnClick, so a click anywhere on the control
			// raises one Click event.
			this.OnClick(e);
		}
		
		void lblText_Click(object sender, EventArgs e)
		{
			this.OnClick(e);
		}
		void imgButton_MouseEnter(object sender, EventArgs e)
		{
			State = eButtonState.HOVER;
		}
		
		void imgButton_MouseLeave(object sender, EventArgs e)
		{
			State = eButtonState.OUT;
		}

		void lblText_MouseEnter(object sender, EventArgs e)
		{
			State = eButtonState.HOVER;
		}
		
		void lblText_MouseLeave(object sender, EventArgs e)
		{
			State = eButtonState.OUT;
		}
		#endregion
		#region Propriedades de apresentação
		
		[DefaultValue(null),
		Category("Appearance")]
		public Image PictureOut
		{
			get
			{
				return imgButton.PictureOut;
			}
			set
			{
				imgButton.PictureOut = value;
			}
		}
		
		[DefaultValue(null),
		Category("Appearance")]
		public Image PictureHover
		{
			get
			{
				return imgButton.PictureHover;
			}
			set
			{
				imgButton.PictureHover = value;
			}
		}
		
		[DefaultValue(null),
		Category("Appearance")]
		public Image PictureDisabled
		{
			get
			{
				return imgButton.PictureDisabled;
			}
			set
			{
				imgButton.PictureDisabled = value;
			}
		}
		
		[DefaultValue(null),
		Category("Appearance")]
		public Image PictureClick
		{
			get
			{
				return imgButton.PictureClick;
			}
			set
			{
				imgButton.PictureClick = value;
			}
		}
		
		[DefaultValue(typeof(Color), "Blue"),
		Category("Appearance")]
		public Color HoverLinkColor
		{
			get
			{
				return hoverColor;
			}
			set
			{
				hoverColor = value;
				State = state;
			}
		}
		
		[DefaultValue(typeof(Color), ""),
		Category("Appearance")]
		public Color ActiveLinkColor
		{
			get
			{
				return activeColor;
			}
			set
			{
				activeColor = value;
				State = state;
			}
		}
		
		[DefaultValue(typeof(Color), "Gray"),
		Category("Appearance")]
		public Color DisabledLinkColor
		{
			get
			{
				return disabledColor;
			}
			set
			{
				disabledColor = value;
				State = state;
			}
		}
		
		[DefaultValue(typeof(Color), "Black"),
		Category("Appearance")]
		public Color LinkColor
		{
			get
			{
				return outColor;
			}
			set
			{
				outColor = value;
				State = state;
			}
		}
		
		/// <summary>
		/// Text is routed to the label, so the control's own Text storage is never used.
		/// </summary>
		public override string Text
		{
			get
			{
				return this.LinkText;
			}
			set
			{
				this.LinkText = value;
			}
		}
		public string LinkText
		{
			get
			{
				return this.lblText.Text;
			}
			set
			{
				this.lblText.Text = value;
			}
		}
		
		protected override void OnEnabledChanged(EventArgs e)
		{
			// Re-applies the stored state so the label colour matches the new Enabled value.
			State = state;
			base.OnEnabledChanged(e);
		}
		#endregion

        #region IButtonControl Members

        [DefaultValue(DialogResult.None)]
	    public DialogResult DialogResult
	    {
	        get {return dialogResult;}
	        set {dialogResult = value;}
	    }

	    public void PerformClick()
	    {
	        // Raises Click just as a mouse click on either child does.
	        OnClick(EventArgs.Empty);
	    }

	    protected override void OnClick(EventArgs e)
	    {
	        // As a Button does, a click hands DialogResult to the form, which closes a modal one.
	        Form form = FindForm();
	        if (form != null) form.DialogResult = dialogResult;
	        base.OnClick(e);
	    }

	    public void NotifyDefault(bool value)
	    {
	    }

        #endregion
	}
	#endregion
}

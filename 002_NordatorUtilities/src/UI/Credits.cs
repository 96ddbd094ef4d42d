/*
 * Scrolls an HTML page upward inside the control. The WebBrowser is moved up by JumpSize pixels on
 * each tick of the timer, which runs while Running is true and ticks every JumpSpeed milliseconds.
 * Once the page has moved fully above the top, it restarts from the bottom edge.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Nordator.Utilities.UI
{
	public class Credits : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.WebBrowser html;
		private System.ComponentModel.IContainer components;
		
		#region Variaveis privadas
		private int jumpSize = 1;
		#endregion
		
		#region Inicialização e libertação

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.html = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            //
            // timer1
            //
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            //
            // html
            //
            this.html.Anchor = ((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            this.html.IsWebBrowserContextMenuEnabled = false;
            this.html.Location = new System.Drawing.Point(0, 19);
            this.html.MinimumSize = new System.Drawing.Size(20, 20);
            this.html.Name = "html";
            this.html.ScriptErrorsSuppressed = true;
            this.html.ScrollBarsEnabled = false;
            this.html.Size = new System.Drawing.Size(268, 58);
            this.html.TabIndex = 1;
            //
            // Credits
            //
            this.Controls.Add(this.html);
            this.Name = "Credits";
            this.Size = new System.Drawing.Size(268, 120);
            this.Load += new System.EventHandler(this.Credits_Load);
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
		public Credits()
		{
			InitializeComponent();
		}
		#region Propriedades
        public bool Running
        {
            get { return timer1.Enabled; }
            set { timer1.Enabled = value; }
        }

        public int JumpSpeed
        {
            get { return timer1.Interval; }
            set { timer1.Interval = value; }
        }

        public int JumpSize
        {
            get { return jumpSize; }
            set { jumpSize = value; }
        }

        /// <summary>
        /// Scrolling happens only while this is greater than the control's height.
        /// </summary>
        public int ContentHeight
        {
            get { return html.Height; }
            set { html.Height = value; }
        }

        public string HtmlFile
        {
            set { html.Url = new System.Uri("file://" + value); }
        }
		#endregion

		#region Eventos de classe
		void Credits_Load(object sender, EventArgs e)
		{
			html.Top = 0;
		}
		
		/// <summary>
		/// E.g. control height 120 and page height 300: Top falls by JumpSize on each tick until
		/// Top + 300 &lt;= 0, then jumps back to 120.
		/// </summary>
		void timer1_Tick(object sender, EventArgs e)
		{
			if(html.Height > this.Height)
			{
				html.Top = html.Top - jumpSize;
				if(html.Top + html.Height <= 0)
				{
					html.Top = this.Height;
				}
			}
		}
		#endregion
	}
}

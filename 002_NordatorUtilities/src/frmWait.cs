/*
 * Provides a topmost wait dialog with an info line and up to two progress bars, main and child,
 * which other threads can update while a long operation runs. Both bars are kept in an array
 * indexed by WaitProgress. Each progress and style method checks InvokeRequired and, when called
 * off the UI thread, posts itself back through BeginInvoke, so such calls return before the change
 * is applied. The child bar appears only after ShowChildProgress is set, which also resizes the
 * form. When the form closes, the time elapsed since construction is written to Trace and the bars
 * are hidden.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Nordator.Utilities
{
    /// <summary>
    /// This form is shown before a long operation starts, and is closed once it is ready
    /// </summary>
    public class frmWait : Form, IWaitDisplay
    {
        /// <summary>
        /// Set in the constructor and read when the form closes to measure how long the dialog
        /// existed.
        /// </summary>
        private DateTime initTime;
        private Container components;
        /// <summary>
        /// Backing field for ShowChildProgress; only SetChildBarVisibility changes it.
        /// </summary>
        private bool showChildProgress;

        public frmWait()
        {
            // Must run first, because the bars placed into arrProgress are created here.
            InitializeComponent();
            initTime = DateTime.Now;

            // 2 progress bars: main and child
            this.arrProgress = new ProgressBar[2];
            this.arrProgress[0] = this.pgbProgress;
            this.arrProgress[1] = this.pgbChild;
            // Needs arrProgress filled, since ResetProgress indexes into it; it also replaces the
            // designer's default label text with null.
            this.Reset();
            // Double buffering reduces flicker while the bars and label repaint often.
            this.SetStyle(ControlStyles.DoubleBuffer, true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void frmWait_Closed(object sender, EventArgs e)
        {
            TimeSpan tiempoTranscurrido = DateTime.Now.Subtract(initTime);
            // Elapsed milliseconds are divided by 1000 and logged with three decimals, so 2345 ms
            // is written as 2.345 seconds.
            double time = tiempoTranscurrido.TotalMilliseconds / 1000;
            Trace.WriteLine(string.Format("Wait Form shown during {0} seconds", time.ToString("0.000")));
            this.HideProgress();
        }

        /// <summary>Hides the wait form</summary>        
        public new void Hide()
        {
            // new hides Form.Hide only for callers typed as frmWait; a call through a Form or
            // Control reference runs the base Hide without DoEvents.
            base.Hide();
            // DoEvents processes pending messages so the hidden form is repainted away before the
            // caller continues its work on the UI thread.
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>Resets value and styles for all progress bars</summary>
        public void Reset()
        {
            this.ResetProgress();
            this.InfoText = null;
        }

        /// <summary>Info text for the wait form</summary>        
        public string InfoText
        {
            set
            {
                // Off the UI thread the text is posted with BeginInvoke and applied later; on the
                // UI thread it is set and repainted at once with Refresh, so it shows even while
                // that thread stays busy.
                if (this.lblInfo.InvokeRequired)
                {
                    this.lblInfo.BeginInvoke(new MethodInvoker(() =>
                    {
                        this.lblInfo.Text = value;
                    }));
                }
                else
                {
                    this.lblInfo.Text = value;
                    this.lblInfo.Refresh();
                }
            }
            // The getter reads the label directly, without marshalling to the UI thread.
            get { return this.lblInfo.Text; }
        }

        /// <summary>
        /// These delegates let each method re-enter itself through BeginInvoke with its own
        /// arguments; SetProgressValueDelegate serves ResetProgress, SetProgress and
        /// IncreaseProgress, which share the (WaitProgress, int) signature.
        /// </summary>
        private delegate void SetBarStyleDelegate(WaitProgress pgb, ProgressBarStyle style);

        private delegate void SetChildBarVisibilityDelegate(bool visible);

        private delegate void SetProgressDelegate(WaitProgress pgb);

        private delegate void SetProgressValueDelegate(WaitProgress pgb, int value);

        /// <summary>
        /// Index 0 holds the main bar and index 1 the child bar; each WaitProgress value is cast to
        /// int to pick an entry, so only the values 0 and 1 are valid.
        /// </summary>
        private System.Windows.Forms.ProgressBar[] arrProgress;
        protected System.Windows.Forms.Label lblInfo;
        protected System.Windows.Forms.ProgressBar pgbProgress;
        protected System.Windows.Forms.ProgressBar pgbChild;

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblInfo = new System.Windows.Forms.Label();
            this.pgbProgress = new System.Windows.Forms.ProgressBar();
            this.pgbChild = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblInfo.Font = new System.Drawing.Font("Verdana", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblInfo.ForeColor = System.Drawing.Color.LightSlateGray;
            this.lblInfo.Location = new System.Drawing.Point(0, 0);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(328, 45);
            this.lblInfo.TabIndex = 0;
            this.lblInfo.Text = "Por favor aguarde...";
            this.lblInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pgbProgress
            // 
            this.pgbProgress.Dock = System.Windows.Forms.DockStyle.Top;
            this.pgbProgress.Location = new System.Drawing.Point(0, 45);
            this.pgbProgress.Name = "pgbProgress";
            this.pgbProgress.Size = new System.Drawing.Size(328, 15);
            this.pgbProgress.TabIndex = 2;
            this.pgbProgress.Visible = false;
            // 
            // pgbChild
            // 
            this.pgbChild.Dock = System.Windows.Forms.DockStyle.Top;
            this.pgbChild.Location = new System.Drawing.Point(0, 60);
            this.pgbChild.Name = "pgbChild";
            this.pgbChild.Size = new System.Drawing.Size(328, 15);
            this.pgbChild.TabIndex = 4;
            this.pgbChild.Visible = false;
            // 
            // frmWait
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(328, 82);
            this.ControlBox = false;
            this.Controls.Add(this.pgbChild);
            this.Controls.Add(this.pgbProgress);
            this.Controls.Add(this.lblInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "frmWait";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.Closed += new System.EventHandler(this.frmWait_Closed);
            this.ResumeLayout(false);
        }
        #endregion

        #region Properties
        /// <summary>Shows another progress bar for the wait form on top of the main bar</summary>
        public bool ShowChildProgress
        {
            get
            {
                return this.showChildProgress;
            }
            set
            {
                if (this.InvokeRequired)
                {
                    // The change is posted, so right after setting it from another thread the
                    // getter may still return the old value.
                    this.BeginInvoke(new SetChildBarVisibilityDelegate(this.SetChildBarVisibility), new object[] { value });
                }
                else
                {
                    this.SetChildBarVisibility(value);
                }
            }
        }

        private void SetChildBarVisibility(bool bIsVisible)
        {
            // Does nothing when the value is unchanged, so repeated sets neither resize nor
            // repaint.
            if (this.showChildProgress != bIsVisible)
            {
                this.showChildProgress = bIsVisible;
                this.pgbChild.Visible = bIsVisible;
                if (bIsVisible)
                {
                    this.pgbChild.BringToFront();
                }
                // The form grows from 70 to 88 pixels high to make room for the second bar and
                // shrinks back when the bar is hidden.
                this.Height = (this.showChildProgress ? 88 : 70);
                this.Refresh();
            }
        }

        /// <summary>Hides the title bar of the wait form</summary>
        public void HideTitle()
        {
            // The label's thread decides whether the border change has to be posted.
            if (this.lblInfo.InvokeRequired)
            {
                this.lblInfo.BeginInvoke(new MethodInvoker(() =>
                {
                    this.FormBorderStyle = FormBorderStyle.None;
                }));
            }
            else
            {
                this.FormBorderStyle = FormBorderStyle.None;
            }
        }

        /// <summary>Shows the title bar of the wait form</summary>
        public void ShowTitle(string titleText)
        {
            // Unlike HideTitle, this does not marshal, so it must be called on the UI thread;
            // ControlBox stays false so the restored title bar shows no close button.
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.ControlBox = false;
            this.Text = titleText;
            this.Refresh();
        }

        /// <summary>Resets the percentage value in the progress bar</summary>
        public void ResetProgress()
        {
            // Gives the main bar the range 0 to 100.
            this.ResetProgress(WaitProgress.Main, 100);
        }

        /// <summary>Resets the percentage value in the progress bar</summary>
        public void ResetProgress(int max)
        {
            this.ResetProgress(WaitProgress.Main, max);
        }

        /// <summary>Resets the percentage values in the progress bar</summary>
        public void ResetProgress(WaitProgress pgb, int max = 100)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new SetProgressValueDelegate(this.ResetProgress), new object[] { pgb, max });
            }
            else
            {
                // Value is set to 0 only after the new range is in place, so it always lies inside
                // it.
                this.arrProgress[(int)pgb].Minimum = 0;
                this.arrProgress[(int)pgb].Maximum = max;
                this.arrProgress[(int)pgb].Value = 0;
                // The main bar is always made visible; the child bar only when ShowChildProgress
                // is set at the moment this runs on the UI thread.
                this.arrProgress[(int)pgb].Visible = (pgb == WaitProgress.Child ? this.ShowChildProgress : true);
            }
        }

        /// <summary>Sets a value in percentage in the progress bar</summary>
        public void SetProgress(int val)
        {
            this.SetProgress(WaitProgress.Main, val);
        }

        /// <summary>Sets a value in percentage in the progress bar</summary>
        public void SetProgress(WaitProgress pgb, int val)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new SetProgressValueDelegate(this.SetProgress), new object[] { pgb, val });
            }
            else
            {
                ProgressBar prog = this.arrProgress[(int)pgb];
                // Out-of-range values are clamped rather than rejected: at or below Minimum the
                // bar is set to Minimum, and at or above Maximum it ends full.
                if (val <= prog.Minimum)
                {
                    prog.Value = prog.Minimum;
                }
                else if (val < prog.Maximum)
                {
                    // uso prog.Value-- y prog.Value++ ya que el progressbar no mueve progreso si el nuevo valor es menor al anterior
                    prog.Value = val + 1;
                    // For Maximum 100 and val 40, Value goes to 41 and then back to 40, so the bar
                    // shows 40.
                    prog.Value = prog.Value - 1;
                }
                else
                {
                    // uso prog.Value-- y prog.Value++ ya que el progressbar no mueve progreso si el nuevo valor es menor al anterior
                    prog.Maximum = prog.Maximum + 1;
                    // For Maximum 100 and val 150, Maximum becomes 101, Value goes to 101 and then
                    // 100, and Maximum returns to 100, leaving the bar full.
                    prog.Value = prog.Maximum;
                    prog.Value = prog.Value - 1;
                    prog.Maximum = prog.Maximum - 1;
                }
            }
        }

        /// <summary>Increases the value in the progress bar</summary>
        public void IncreaseProgress()
        {
            this.IncreaseProgress(WaitProgress.Main, 1);
        }

        /// <summary>Increases the value in the progress bar</summary>
        public void IncreaseProgress(int val)
        {
            this.IncreaseProgress(WaitProgress.Main, val);
        }

        /// <summary>Increases the value in the progress bar</summary>
        public void IncreaseProgress(WaitProgress pgb)
        {
            this.IncreaseProgress(pgb, 1);
        }

        /// <summary>Increases the values in the progress bar</summary>
        public void IncreaseProgress(WaitProgress pgb, int val)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new SetProgressValueDelegate(this.IncreaseProgress), new object[] { pgb, val });
            }
            else
            {
                // uso prog.Value-- y prog.Value++ ya que el progressbar no mueve progreso si el nuevo valor es menor al anterior
                this.arrProgress[(int)pgb].Increment(val);
                // Increment has already clamped the value to the bar's range; the step down and
                // back up that follows redraws the bar at that value, unless it sits at Minimum.
                if (this.arrProgress[(int)pgb].Value > this.arrProgress[(int)pgb].Minimum)
                {
                    this.arrProgress[(int)pgb].Value--;
                    this.arrProgress[(int)pgb].Value++;
                }
            }
        }

        /// <summary>Hides the progress bars of the wait form</summary>
        public void HideProgress()
        {
            // Hides every bar named in WaitProgress, each through its own posted call when off the
            // UI thread.
            foreach (WaitProgress pgb in Enum.GetValues(typeof(WaitProgress)))
            {
                this.HideProgress(pgb);
            }
        }

        /// <summary>Hides the specified progress bar of the wait form</summary>
        public void HideProgress(WaitProgress pgb)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new SetProgressDelegate(this.HideProgress), new object[] { pgb });
            }
            else
            {
                this.arrProgress[(int)pgb].Visible = false;
            }
        }

        /// <summary>Changes the type of the progress bar</summary>
        public void SetBarStyle(ProgressBarStyle newStyle)
        {
            this.SetBarStyle(WaitProgress.Main, newStyle);
        }

        /// <summary>Changes the type of the progress bar</summary>        
        public void SetBarStyle(WaitProgress pgb, ProgressBarStyle newStyle)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new SetBarStyleDelegate(this.SetBarStyle), new object[] { pgb, newStyle });
            }
            else
            {
                // Marquee style ignores Value and animates continuously, so progress calls show no
                // change while it is set.
                this.arrProgress[(int)pgb].Style = newStyle;
            }
        }

        /// <summary>Gets the type of the progress bar</summary>        
        public ProgressBarStyle GetBarStyle(WaitProgress pgb)
        {
            // Reads the style directly, without marshalling to the UI thread.
            return this.arrProgress[(int)pgb].Style;
        }

        /// <summary>Set to true to close the wait dialog</summary>
        public bool Stop
        { get; set; }

        #endregion Properties







        #region IWaitDisplay properties

        /// <summary>
        /// These explicit implementations forward to the Form members, so code that holds only an
        /// IWaitDisplay can show, close and pin the dialog.
        /// </summary>
        void IWaitDisplay.Show()
        {
            // Form.Show opens the dialog non-modally, so the caller keeps running.
            Show();
        }

        void IWaitDisplay.Close()
        {
            // Closing raises the Closed event, which logs the elapsed time and hides the bars.
            Close();
        }

        bool IWaitDisplay.TopMost
        {
            get
            {
                return TopMost;
            }
            set
            {
                TopMost = value;
            }
        }
        #endregion
    }
}

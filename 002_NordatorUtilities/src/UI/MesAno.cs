/*
 * Lets the user pick a month from a drop-down list and type a year, and exposes the pair as Month,
 * Year and a six-digit Text of the form yyyyMM. The first list entry is blank, so each list index
 * equals its month number and index 0 means no month. Changes to either child control raise
 * ValueChanged. When the year box loses focus, short entries are expanded into four-digit years.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;

namespace Nordator.Utilities.UI {
	public class MesAno : UserControl {
		public enum MonthDisplayFormat {
			Long,
			Short,
			Number
		}

		private MonthDisplayFormat format;

		private System.ComponentModel.IContainer components = null;
		private FlatTextBox txtAno;
		private FlatComboBox cmbMonth;

		public event EventHandler ValueChanged;

		[DefaultValue(0)]
		public int Month {
			get {
				// Index 0 is the blank entry, and an index of -1 (nothing selected) also reports
				// 0, so 0 always means no month.
				return cmbMonth.SelectedIndex > 0 ? cmbMonth.SelectedIndex : 0;
			}
			set {
				if (value < 1) {
					cmbMonth.SelectedIndex = 0;
				} else if (value <= 12) {
					cmbMonth.SelectedIndex = value;
				} else {
					throw new ArgumentOutOfRangeException("Invalid value");
				}
			}
		}

		[DefaultValue(0)]
		public int Year {
			get {
				// Empty text reads as 0; the box's Integer validation and its MaxLength of 4 keep
				// int.Parse working on digit-only input.
				return txtAno.Text.Length == 0 ? 0 : int.Parse(txtAno.Text);
			}
			set {
				if (value > 0 && value <= 9999)
					txtAno.Text = value.ToString();
				else
					txtAno.Text = string.Empty;
			}
		}

		[DefaultValue(MonthDisplayFormat.Long)]
		public MonthDisplayFormat Format {
			get {
				return format;
			}
			set {
				format = value;
				// Clearing the list also clears the current selection, so changing Format resets
				// Month to 0 until a month is chosen again; the blank entry at index 0 keeps index
				// i equal to month i.
				cmbMonth.Items.Clear();
				cmbMonth.Items.Add(string.Empty);
				for (int month = 1; month <= 12; month++) {
					if (format == MonthDisplayFormat.Long) {
						cmbMonth.Items.Add(
							NorleRen.CapitalizeFirstLetter(
								CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(month)));
					} else if (format == MonthDisplayFormat.Short) {
						cmbMonth.Items.Add(
							NorleRen.CapitalizeFirstLetter(
								CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedMonthName(month)));
					} else {
						cmbMonth.Items.Add(month);
					}
				}
			}
		}

		public override string Text {
			get {
				// Packs the year and month as Year*100+Month, padded to six digits. Example: month
				// 4 with no year gives "000004"; no month and no year give "000000".
				return (Year * 100 + Month).ToString("000000");
			}
			set {
				// Short input is left-padded, so "3" becomes "000003", which sets Year 0 (an empty
				// box) and Month 3. Only the first six characters are read.
				string txt = string.IsNullOrEmpty(value) ? "000000" : value.PadLeft(6, '0');
				this.Year = int.Parse(txt.Substring(0, 4));
				this.Month = int.Parse(txt.Substring(4, 2));
			}
		}

		protected virtual void OnValueChanged() {
			if (ValueChanged != null)
				ValueChanged(this, EventArgs.Empty);
		}

		public MesAno() {
			InitializeComponent();
			// Format must run before the index is set, because the drop-down list has no items
			// until Format fills it.
			this.Format = MonthDisplayFormat.Long;
			cmbMonth.SelectedIndex = 0;
		}

		private void cmbMonth_SelectedIndexChanged(object sender, EventArgs e) {
			OnValueChanged();
		}

		private void txtAno_TextChanged(object sender, EventArgs e) {
			OnValueChanged();
		}

		private void txtAno_Validating(object sender, CancelEventArgs e) {
			// Rewrites the typed year: 0 or above 9999 is cleared; 1–29 gets 2000 added (25
			// becomes 2025); 30–99 gets 1900 added (75 becomes 1975); 100–899 is cleared; 900–999
			// gets 1000 added (950 becomes 1950); 1000–9999 stays as typed. Each rewrite fires
			// TextChanged and therefore ValueChanged.
			if (txtAno.Text.Length > 0) {
				int value = int.Parse(txtAno.Text);
				// valid range
				if (value <= 0 || value > 9999) {
					txtAno.Text = string.Empty;
				} else if (value < 30) {
					txtAno.Text = (value + 2000).ToString();
				} else if (value < 100) {
					txtAno.Text = (value + 1900).ToString();
				} else if (value < 900) {
					txtAno.Text = string.Empty;
				} else if (value < 1000) {
					txtAno.Text = (value + 1000).ToString();
				}
			}
		}

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.txtAno = new FlatTextBox();
			this.cmbMonth = new FlatComboBox();
			this.SuspendLayout();
			// 
			// txtAno
			// 
			this.txtAno.Font = new System.Drawing.Font("Verdana", 7.5F);
			this.txtAno.ForeColor = System.Drawing.SystemColors.ControlText;
			this.txtAno.Location = new System.Drawing.Point(88, 0);
			this.txtAno.MaxLength = 4;
			this.txtAno.Name = "txtAno";
			this.txtAno.Size = new System.Drawing.Size(41, 20);
			this.txtAno.TabIndex = 1;
			this.txtAno.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtAno.ValidationType = eValidationType.Integer;
			this.txtAno.TextChanged += new System.EventHandler(this.txtAno_TextChanged);
			this.txtAno.Validating += new System.ComponentModel.CancelEventHandler(this.txtAno_Validating);
			// 
			// cmbMonth
			// 
			this.cmbMonth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbMonth.Font = new System.Drawing.Font("Verdana", 7.5F);
			this.cmbMonth.FormattingEnabled = true;
			this.cmbMonth.Location = new System.Drawing.Point(0, 0);
			this.cmbMonth.Name = "cmbMonth";
			this.cmbMonth.Size = new System.Drawing.Size(82, 20);
			this.cmbMonth.TabIndex = 0;
			this.cmbMonth.SelectedIndexChanged += new System.EventHandler(this.cmbMonth_SelectedIndexChanged);
			// 
			// MesAno
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.cmbMonth);
			this.Controls.Add(this.txtAno);
			this.Font = new System.Drawing.Font("Verdana", 7.5F);
			this.Name = "MesAno";
			this.Size = new System.Drawing.Size(130, 20);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}

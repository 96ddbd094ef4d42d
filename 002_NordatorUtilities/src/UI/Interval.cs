/*
 * Shows two text boxes side by side between a leading label and a middle label, and turns what the
 * user typed into a range search on one field. DataType sets the validation of both boxes. It also
 * decides whether GetSearchCondition reads the borders as doubles, through ValStart/ValEnd and
 * GetDim, or as raw text. A border whose text is blank or only whitespace, or in numeric mode does
 * not parse, adds no condition. Each resize recomputes the layout so the middle label stays centred
 * and both boxes share the remaining width equally.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Nordator.Utilities.UI;

namespace Nordator.Utilities.UI
{
  /// <summary>
  /// Defines an interval of values. 
  /// The IntervalControl was created to represent
  /// two related NorleRen.Flat Editbox controls. This object will
  /// aggregate members from both child components and makes them
  /// easier to manipulate and query. This objects behaves like a 
  /// pair of flat editbox.
  /// </summary>
  public class Interval : UserControl, IInterval
  {
    #region Constructor / Designer definitions
    /// <summary>
    /// Constructor for the Interval Control.
    /// Initializes the components.
    /// </summary>
    public Interval()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();

      // This allows the control to paint it's background color.
      this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
    }

    private FlatTextBox txtStart;
    private System.Windows.Forms.Label lblBetween;
    private System.Windows.Forms.Label lblAnd;
    private FlatTextBox txtEnd;
    /// <summary>
    /// Nothing in this class assigns this container, so it stays null and the null check in Dispose
    /// skips it; the child controls are disposed through the Controls collection by the base class.
    /// </summary>
    private System.ComponentModel.Container components = null;

    /// <summary>
    /// Sets the starting positions for a 180-pixel-wide control; Interval_Resize replaces the
    /// boxes' widths and left edges, and the middle label's left edge, each time the control is
    /// resized.
    /// </summary>
    private void InitializeComponent()
    {
      this.txtEnd = new FlatTextBox();
      this.txtStart = new FlatTextBox();
      this.lblBetween = new System.Windows.Forms.Label();
      this.lblAnd = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // txtEnd
      // 
      this.txtEnd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left));
      this.txtEnd.Location = new System.Drawing.Point(128, 0);
      this.txtEnd.MaxLength = 50;
      this.txtEnd.Name = "txtEnd";
      this.txtEnd.Size = new System.Drawing.Size(48, 20);
      this.txtEnd.TabIndex = 41;
      this.txtEnd.ValidationType = Nordator.Utilities.UI.eValidationType.Numeric;
      // 
      // txtStart
      // 
      this.txtStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left));
      this.txtStart.Location = new System.Drawing.Point(52, 0);
      this.txtStart.MaxLength = 50;
      this.txtStart.Name = "txtStart";
      this.txtStart.Size = new System.Drawing.Size(48, 20);
      this.txtStart.TabIndex = 40;
      this.txtStart.ValidationType = Nordator.Utilities.UI.eValidationType.Numeric;
      // 
      // lblBetween
      // 
      this.lblBetween.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left));
      this.lblBetween.Location = new System.Drawing.Point(0, 0);
      this.lblBetween.Name = "lblBetween";
      this.lblBetween.Size = new System.Drawing.Size(50, 20);
      this.lblBetween.TabIndex = 45;
      this.lblBetween.Text = "entre";
      this.lblBetween.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // lblAnd
      // 
      this.lblAnd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left));
      this.lblAnd.Location = new System.Drawing.Point(102, 0);
      this.lblAnd.Name = "lblAnd";
      this.lblAnd.Size = new System.Drawing.Size(24, 20);
      this.lblAnd.TabIndex = 46;
      this.lblAnd.Text = "e";
      this.lblAnd.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // Interval
      // 
      this.Controls.Add(this.lblAnd);
      this.Controls.Add(this.lblBetween);
      this.Controls.Add(this.txtEnd);
      this.Controls.Add(this.txtStart);
      this.Name = "Interval";
      this.Size = new System.Drawing.Size(180, 20);
      this.Resize += new System.EventHandler(this.Interval_Resize);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    /// <summary>
    /// Disposes the container and all its members.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #endregion

    /// <summary>
    /// A input control that represents the Start (Inferior) border of the interval.
    /// This property provides and encapsulation of the actual control which comprises
    /// the interval.
    /// </summary>
    public Control Start
    {
      get
      {
        return txtStart;
      }
    }

    /// <summary>
    /// A input control that represents the End (Superior) border of the interval.
    /// This property provides and encapsulation of the actual control which comprises
    /// the interval.
    /// </summary>
    public Control End
    {
      get
      {
        return txtEnd;
      }
    }

    /// <summary>
    /// Tells if the Start border (minimum value) is blank.
    /// </summary>
    public bool StartBlank
    {
      get
      {
        // The text is trimmed first, so a box holding only spaces counts as blank and its border
        // is left out of the search.
        return (string.IsNullOrEmpty(txtStart.Text.Trim()));
      }
    }

    /// <summary>
    /// Tells if the End border (maximum value) is blank.
    /// </summary>
    public bool EndBlank
    {
      get
      {
        return (string.IsNullOrEmpty(txtEnd.Text.Trim()));
      }
    }

    /// <summary>
    /// This is a proxy property to the Label "entre".
    /// It provides the encapsulation of the internal label, and
    /// allows its text to be locally modified.
    /// </summary>
    public string BetweenText
    {
      get
      {
        return (lblBetween.Text);
      }
      set
      {
        lblBetween.Text = value;
      }
    }

    /// <summary>
    /// This is a proxy property. It provides the encapsulation of 
    /// the internal label "e", and allows its text to be modified 
    /// and read.
    /// </summary>
    public string AndText
    {
      get
      {
        return (lblAnd.Text);
      }
      set
      {
        lblAnd.Text = value;
      }
    }

    /// <summary>
    /// Gets/Sets the data type of the interval.
    /// Valid values:
    ///    Numeric: accepts only numeric values.
    ///    Text: accepts any character value.
    /// The method GetSearchCondition() will 
    /// return the conditions comparing the proper data type.
    /// </summary>
    [DefaultValue(IntervalDataType.Numeric)]
    public IntervalDataType DataType
    {
      get
      {
        return dataType;
      }
      set
      {
        // Only Numeric keeps numeric validation; every other IntervalDataType value puts both
        // boxes into text validation.
        if (value == IntervalDataType.Numeric)
        {
          txtStart.ValidationType = eValidationType.Numeric;
          txtEnd.ValidationType = eValidationType.Numeric;
        }
        else
        {
          txtStart.ValidationType = eValidationType.Text;
          txtEnd.ValidationType = eValidationType.Text;
        }
        dataType = value;
      }
    }

    /// <summary>
    /// This method returns a SearchCondition for the given field name,
    /// using the field type that matches the data type of the interval.
    /// It generates two conditions, for Start and End borders of the Interval object.
    /// </summary>
    /// <param name="fieldName">The name of the field.</param>
    /// <returns>A SearchCondition composed with up to two conditions (one for each border)</returns>
    /// <example>
    /// Let's say the object has two borders (Start and End) filled with 10 and 500.
    /// Then the method GetSearchCondition() will return a SearchCondition with 
    /// two SearchConditionItems:
    ///     fieldname >= 10 and fieldname <= 500
    /// </example>
    public SearchCondition GetSearchCondition(string fieldName)
    {
      // The int cast tests the enum's underlying value, so only the member whose value is 0 maps
      // to Integer; every other data type builds String items.
      eSearchFieldType fieldType = (int)DataType == 0 ? eSearchFieldType.Integer : eSearchFieldType.String;
      return GetSearchCondition(fieldType, fieldName);
    }

    /// <summary>
    /// This method returns a SearchCondition from the parameters of a SearchFieldType and the field name.
    /// It generates two conditions, for Start and End borders of the Interval object.
    /// </summary>
    /// <param name="fieldType">The SearchFieldType of the field.</param>
    /// <param name="fieldName">The name of the field.</param>
    /// <returns>A SearchCondition composed with up to two conditions (one for each border)</returns>
    /// <example>
    /// Let's say the object has two borders (Start and End) filled with 10 and 500.
    /// Then the method GetSearchCondition() will return a SearchCondition with 
    /// two SearchConditionItems:
    ///     fieldname >= 10 and fieldname <= 500
    /// </example>
    public SearchCondition GetSearchCondition(eSearchFieldType fieldType, string fieldName)
    {
      // Stays null when neither border adds a condition, so callers get null rather than an empty
      // SearchCondition and must check for it.
      SearchCondition sc = null;

      if (!StartBlank && ((int)DataType != 0 || ValStart.HasValue))
      {
        sc = new SearchCondition();
        // For the zero data type, the border value comes from ValStart; text that does not parse
        // as a double, such as a lone sign, leaves ValStart null and the border out, as in
        // ValidateValues. Example: borders "10" and "500" give field >= 10.0 followed by
        // field <= 500.0.
        object o = (int)DataType == 0 ? (object)ValStart.Value : txtStart.Text;
        sc.Add(new SearchConditionItem(fieldType, fieldName, eSearchByOperator.GreaterEqual, o));
      }
      if (!EndBlank && ((int)DataType != 0 || ValEnd.HasValue))
      {
        // The end border may be the only one filled in. Example: a blank start and an end of "500"
        // give one LowerEqual item.
        if (sc == null)
        {
          sc = new SearchCondition();
        }
        object o = (int)DataType == 0 ? (object)ValEnd.Value : txtEnd.Text;
        sc.Add(new SearchConditionItem(fieldType, fieldName, eSearchByOperator.LowerEqual, o));
      }
      return sc;
    }

    /// <summary>
    /// Checks if the values are valid for a interval.
    /// It validates the start and end points in a interval.
    /// </summary>
    /// <returns>True if the values typed are valid for a interval, otherwise false.</returns>
    public bool ValidateValues()
    {
      // In numeric mode, the borders are compared as parsed doubles only when both parse; a
      // missing or unparsable border falls through to true. Example: 10 and 500 is valid, 500 and
      // 10 is not.
      if ((int)DataType == 0)
      {
        if (ValStart.HasValue && ValEnd.HasValue)
        {
          return (ValStart.Value <= ValEnd.Value);
        }
      }
      else
      {
        if (!string.IsNullOrEmpty(txtStart.Text.Trim()) && !string.IsNullOrEmpty(txtEnd.Text.Trim()))
        {
          // The blank test trims the text, but the comparison uses the untrimmed text with the
          // culture-aware String.CompareTo, so leading spaces affect the order.
          return (txtStart.Text.CompareTo(txtEnd.Text) <= 0);
        }
      }
      return true;
    }

    /// <summary>
    /// Returns null for empty or whitespace text and for text that double.TryParse rejects; parsing
    /// uses the current culture, so the decimal separator follows the user's regional settings.
    /// </summary>
    private double? GetDim(TextBox txt)
    {
      double val;
      if (txt.Text != null && txt.Text.Trim().Length > 0 && double.TryParse(txt.Text, out val))
      {
        return val;
      }
      return null;
    }

    private void Interval_Resize(object sender, System.EventArgs e)
    {
      // Trace for the designer size: width 180 and lblBetween 50 give initialWidth 54; lblAnd 24
      // gives box width (180-54-24)/2 = 51; lblAnd.Left = 54+63-12 = 105; txtStart spans 54 to 105
      // and txtEnd starts at lblAnd.Right = 129.
      int widthLabel = lblAnd.Width;
      int initialWidth = lblBetween.Width + 4;
      int width = (Width - initialWidth - widthLabel) / 2;
      lblAnd.Left = initialWidth + ((Width - initialWidth) / 2) - (lblAnd.Width / 2);
      txtStart.Width = width;
      txtEnd.Width = width;
      txtStart.Left = initialWidth;
      txtEnd.Left = lblAnd.Right;
    }

    /// <summary>
    /// Backing field for DataType; it holds the enum's zero value until the property is set.
    /// </summary>
    IntervalDataType dataType;

    /// <summary>
    /// Encapsulates the first edit box (start validation) and
    /// gets/sets this value as a nullable double, intended to ease
    /// the database interaction.
    /// </summary>
    public double? ValStart
    {
      get
      {
        return GetDim(txtStart);
      }
      set
      {
        // Writes the number with the current culture's ToString, so GetDim parses it back the same
        // way; null empties the box, which makes the border blank.
        txtStart.Text = value.HasValue ? value.Value.ToString() : string.Empty;
      }
    }

    /// <summary>
    /// Encapsulates the second edit box (end validation) and
    /// gets/sets this value as a nullable double, intended to ease
    /// the database interaction.
    /// </summary>
    public double? ValEnd
    {
      get
      {
        return GetDim(txtEnd);
      }
      set
      {
        txtEnd.Text = value.HasValue ? value.Value.ToString() : string.Empty;
      }
    }
  }
}

/*
 * Shows two date pickers, each with its own check box, between a leading label and a middle label,
 * and turns the checked dates into a date-range search on one field. An unchecked picker is a
 * blank border and adds no condition. A checked start adds "greater or equal to that day at
 * midnight". A checked end adds "lower than midnight of the following day", so the whole end day
 * is included. Resizing uses the same centring layout as the numeric interval.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Nordator.Utilities.UI;

namespace Nordator.Utilities.UI
{
  /// <summary>
  /// Defines an interval of dates. 
  /// The IntervalDateTime control was created to represent
  /// two related FlatDateTimePicker controls. This object will
  /// aggregate members from both child components and makes them
  /// easier to manipulate and query. This objects behaves like a 
  /// pair of flat date pickers.
  /// </summary>
  public class IntervalDateTime : UserControl, IInterval
  {
    #region Constructor / Designer definitions
    /// <summary>
    /// Constructor for the Interval Control.
    /// Initializes the components.
    /// </summary>
    public IntervalDateTime()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();
    }

    private System.ComponentModel.Container components = null;
    private FlatDateTimePicker dateStart;
    private System.Windows.Forms.Label lblBetween;
    private System.Windows.Forms.Label lblAnd;
    private FlatDateTimePicker dateEnd;

    /// <summary>
    /// Both pickers start unchecked with their check boxes shown, so a new control has both borders
    /// blank until the user ticks one.
    /// </summary>
    private void InitializeComponent()
    {
      this.dateEnd = new FlatDateTimePicker();
      this.dateStart = new FlatDateTimePicker();
      this.lblBetween = new System.Windows.Forms.Label();
      this.lblAnd = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // dateEnd
      // 
      this.dateEnd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left));
      this.dateEnd.Checked = false;
      this.dateEnd.Format = System.Windows.Forms.DateTimePickerFormat.Short;
      this.dateEnd.Location = new System.Drawing.Point(179, 0);
      this.dateEnd.Name = "dateEnd";
      this.dateEnd.ShowCheckBox = true;
      this.dateEnd.Size = new System.Drawing.Size(96, 20);
      this.dateEnd.TabIndex = 41;
      // 
      // dateStart
      // 
      this.dateStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left));
      this.dateStart.Checked = false;
      this.dateStart.Format = System.Windows.Forms.DateTimePickerFormat.Short;
      this.dateStart.Location = new System.Drawing.Point(52, 0);
      this.dateStart.Name = "dateStart";
      this.dateStart.ShowCheckBox = true;
      this.dateStart.Size = new System.Drawing.Size(96, 20);
      this.dateStart.TabIndex = 40;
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
      this.lblAnd.Location = new System.Drawing.Point(152, 0);
      this.lblAnd.Name = "lblAnd";
      this.lblAnd.Size = new System.Drawing.Size(24, 20);
      this.lblAnd.TabIndex = 46;
      this.lblAnd.Text = "e";
      this.lblAnd.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // IntervalDateTime
      // 
      this.Controls.Add(this.lblAnd);
      this.Controls.Add(this.lblBetween);
      this.Controls.Add(this.dateEnd);
      this.Controls.Add(this.dateStart);
      this.Name = "IntervalDateTime";
      this.Size = new System.Drawing.Size(278, 20);
      this.Resize += new System.EventHandler(this.Interval_Resize);
      this.ResumeLayout(false);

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
        return dateStart;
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
        return dateEnd;
      }
    }

    /// <summary>
    /// Tells if the Start border (minimum value) is blank.
    /// </summary>
    public bool StartBlank
    {
      get
      {
        // A border counts as blank only when its check box is shown and cleared.
        return (dateStart.ShowCheckBox && !dateStart.Checked);
      }
    }

    /// <summary>
    /// Tells if the End border (maximum value) is blank.
    /// </summary>
    public bool EndBlank
    {
      get
      {
        return (dateEnd.ShowCheckBox && !dateEnd.Checked);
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
    /// Gets the data type of the interval, which is always DateTime.
    /// Setting this property has no effect.
    /// </summary>
    [DefaultValue(IntervalDataType.DateTime)]
    public IntervalDataType DataType
    {
      get
      {
        // Always reports DateTime; the setter exists to satisfy the property's declaration and
        // ignores whatever is assigned.
        return IntervalDataType.DateTime;
      }
      set
      {
      }
    }

    /// <summary>
    /// This method returns a SearchCondition for the given date field name.
    /// It generates two conditions, for Start and End borders of the Interval object.
    /// </summary>
    /// <param name="fieldName">The name of the field.</param>
    /// <returns>A SearchCondition composed with up to two conditions (one for each border)</returns>
    public SearchCondition GetSearchCondition(string fieldName)
    {
      return GetSearchCondition(eSearchFieldType.Date, fieldName);
    }

    /// <summary>
    /// This method returns a SearchCondition from the parameters of a SearchFieldType and the field name.
    /// It generates two conditions, for Start and End borders of the Interval object:
    /// the field is greater or equal to the start date and lower than the day after the end date.
    /// </summary>
    /// <param name="fieldType">The SearchFieldType of the field.</param>
    /// <param name="fieldName">The name of the field.</param>
    /// <returns>A SearchCondition composed with up to two conditions (one for each border)</returns>
    public SearchCondition GetSearchCondition(eSearchFieldType fieldType, string fieldName)
    {
      // Unlike the numeric interval, this always returns a SearchCondition object, which has no
      // items when both borders are blank.
      SearchCondition sc = new SearchCondition();
      if (!StartBlank)
      {
        // Date drops the time of day, so a start picked at 15:30 becomes midnight of that same
        // day.
        DateTime dt = ValStart.Value.Date;
        if (fieldType == eSearchFieldType.Integer)
        {
          // For Integer fields the bound is sent as DateTime.Ticks, the count of 100-nanosecond
          // intervals since the start of the DateTime range, so the field is expected to hold
          // values in that unit.
          sc.Add(new SearchConditionItem(fieldType, fieldName, eSearchByOperator.GreaterEqual, dt.Ticks));
        }
        else
					{
          sc.Add(new SearchConditionItem(fieldType, fieldName, eSearchByOperator.GreaterEqual, dt));
				}
			}
      if (!EndBlank)
      {
        // Adding one day and using the strict Lower operator makes the end day inclusive: for end
        // day D, any value up to 23:59:59 on D still matches, and midnight of D+1 does not.
        DateTime dt = ValEnd.Value.Date.AddDays(1.0);
        if (fieldType == eSearchFieldType.Integer)
        {
          sc.Add(new SearchConditionItem(fieldType, fieldName, eSearchByOperator.Lower, dt.Ticks));
        }
				else
				{
          sc.Add(new SearchConditionItem(fieldType, fieldName, eSearchByOperator.Lower, dt));
        }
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
      // A border that is not checked always passes; otherwise the days are compared without the
      // time of day, as GetSearchCondition uses whole days.
      return (!dateStart.Checked || !dateEnd.Checked || dateStart.Value.Date <= dateEnd.Value.Date);
    }

    private void Interval_Resize(object sender, System.EventArgs e)
    {
      // With the designer width of 278: initialWidth 54, picker width (278-54-24)/2 = 100,
      // lblAnd.Left = 54+112-12 = 154, so dateEnd starts at 178.
      int widthLabel = lblAnd.Width;
      int initialWidth = lblBetween.Width + 4;
      int width = (Width - initialWidth - widthLabel) / 2;
      lblAnd.Left = initialWidth + ((Width - initialWidth) / 2) - (lblAnd.Width / 2);
      dateStart.Width = width;
      dateEnd.Width = width;
      dateStart.Left = initialWidth;
      dateEnd.Left = lblAnd.Right;
    }

    /// <summary>
    /// Encapsulates the first date picker (start of the interval) and
    /// gets/sets this value as a nullable DateTime, intended to ease
    /// the database interaction.
    /// </summary>
    public DateTime? ValStart
    {
      get
      {
        // Returns the picker's full value, time of day included, or null when the picker is
        // unchecked.
        return dateStart.Checked ? dateStart.Value : (DateTime?)null;
      }
      set
      {
        // Null unchecks the picker and leaves its previous date in place, which makes the border
        // blank; a non-null value checks the picker and then assigns the date.
        dateStart.Checked = value != null;
        if (value != null)
        {
          dateStart.Value = value.Value;
        }
      }
    }

    /// <summary>
    /// Encapsulates the second date picker (end of the interval) and
    /// gets/sets this value as a nullable DateTime, intended to ease
    /// the database interaction.
    /// </summary>
    public DateTime? ValEnd
    {
      get
      {
        return dateEnd.Checked ? dateEnd.Value : (DateTime?)null;
      }
      set
      {
        dateEnd.Checked = value != null;
        if (value != null)
        {
          dateEnd.Value = value.Value;
        }
      }
    }
  }
}

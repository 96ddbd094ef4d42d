/*
 * Tool strip item that hosts a DateTimePicker and passes its value, format and check box settings
 * straight through. It forwards the picker's ValueChanged as its own event with the item as
 * sender, and turns a released Return key into EnterPressed, so a toolbar can act on a typed date.
 * Both events are hooked and unhooked in the base class's subscribe and unsubscribe callbacks.
 */
namespace Nordator.Utilities.UI.Toolstrip;

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

/// <summary>
/// Represents a date time picker that can be hosted in the <see cref="ToolStrip"/>.
/// </summary>

[ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip |
    ToolStripItemDesignerAvailability.StatusStrip)]
[ToolboxBitmap(typeof(DateTimePicker))]
public class ToolStripDateTimePicker : ToolStripControlHost
{

    /// <summary>
    /// Occurs when the date time picker control has been changed.
    /// </summary>
    public event EventHandler ValueChanged;

    /// <summary>
    /// Occurs when the Enter key has been released in the date time picker control.
    /// </summary>
    public event EventHandler EnterPressed;

    /// <summary>
    /// Initializes a new instance of the <see cref="ToolStripDateTimePicker"/> class.
    /// </summary>
    public ToolStripDateTimePicker()
    : base(new DateTimePicker())
    {
    }

    /// <summary>
    /// Gets the date time picker control that is hosted by the
    /// <see cref="ToolStripDateTimePicker"/>.
    /// </summary>
    /// <value>The date time picker control that is hosted by the host item.</value>
    public DateTimePicker Control
    {
        get { return (DateTimePicker)base.Control; }
    }

    /// <inheritdoc />
    protected override void OnSubscribeControlEvents(Control c)
    {
        // Call the base so the base events are connected
        base.OnSubscribeControlEvents(c);

        // Hook the DateTimePicker control events
        this.Control.ValueChanged += this.OnValueChanged;
        // KeyUp is paired with the removal in OnUnsubscribeControlEvents, so each subscribe and
        // unsubscribe cycle leaves a single handler attached.
        this.Control.KeyUp += this.OnKeyUp;
    }

    /// <inheritdoc />
    protected override void OnUnsubscribeControlEvents(Control c)
    {
        // Call the base method so the basic events are unsubscribed
        base.OnUnsubscribeControlEvents(c);

        // Unhook the DateTimePicker control events
        this.Control.ValueChanged -= this.OnValueChanged;
        this.Control.KeyUp -= this.OnKeyUp;
    }

    /// <summary>
    /// Shows the picker's own check box; Checked then reports whether it is ticked.
    /// </summary>
    public bool ShowCheckBox
    {
        get { return this.Control.ShowCheckBox; }
        set { this.Control.ShowCheckBox = value; }
    }

    public bool Checked
    {
        get { return this.Control.Checked; }
        set { this.Control.Checked = value; }
    }

    /// <summary>
    /// Passed straight to the picker, so values outside its allowed range are handled by the picker
    /// itself.
    /// </summary>
    public DateTime Value
    {
        get { return this.Control.Value; }
        set { this.Control.Value = value; }
    }

    /// <summary>
    /// Takes effect only while Format is DateTimePickerFormat.Custom.
    /// </summary>
    public string CustomFormat
    {
        get { return this.Control.CustomFormat; }
        set { this.Control.CustomFormat = value; }
    }

    public DateTimePickerFormat Format
    {
        get { return this.Control.Format; }
        set { this.Control.Format = value; }
    }

    /// <summary>
    /// Hidden from the property grid and never serialized, so designer files do not store the text;
    /// dates go through Value instead.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public override string Text
    {
        get
        {
            return base.Text;
        }
        set
        {
            base.Text = value;
        }
    }

    #region Event Handling
    /// <summary>
    /// Re-raised with this item as sender, and only when a handler is attached.
    /// </summary>
    private void OnValueChanged(object sender, EventArgs e)
    {
        if (this.ValueChanged != null)
        {
            this.ValueChanged(this, e);
        }
    }

    /// <summary>
    /// Fires on key release, only for Return, and only when a handler is attached; all other keys
    /// are ignored.
    /// </summary>
    private void OnKeyUp(object sender, KeyEventArgs e)
    {
        if (this.EnterPressed != null &&
            e.KeyCode == Keys.Return)
        {
            // Passes EventArgs.Empty rather than the key args, so handlers cannot see modifier
            // keys.
            this.EnterPressed(this, EventArgs.Empty);
        }
    }
    #endregion
}

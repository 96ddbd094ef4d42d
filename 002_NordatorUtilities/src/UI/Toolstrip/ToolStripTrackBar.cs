/*
 * Tool strip item that hosts a TrackBar and exposes its value, range, step sizes and tick spacing
 * as item properties with designer defaults. AutoSize is turned off on the track bar so its own
 * sizing does not override the item's size, which defaults to 200 by 16. The Value setter clamps
 * into range instead of passing out-of-range numbers on. ValueChanged is forwarded from the
 * control with the inner TrackBar, not the item, as sender.
 */
namespace Nordator.Utilities.UI.Toolstrip;

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

/// <summary>
/// Represents a track bar that can be hosted in the <see cref="ToolStrip"/>.
/// </summary>
[ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip |
    ToolStripItemDesignerAvailability.StatusStrip)]
[ToolboxBitmap(typeof(TrackBar))]
public class ToolStripTrackBar : ToolStripControlHost
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ToolStripTrackBar"/> class.
    /// </summary>
    public ToolStripTrackBar()
    : base(new TrackBar() { AutoSize = false })
    {
    }

    /// <summary>
    /// Occurs when the track bar control has been changed.
    /// </summary>
    public event EventHandler ValueChanged;

    /// <summary>
    /// Gets the track bar control that is hosted by the
    /// <see cref="ToolStripTrackBar"/>.
    /// </summary>
    /// <value>The track bar control that is hosted by the host item.</value>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public TrackBar TrackBar
    {
        // Uses as, so this would be null for a non-TrackBar control, but the constructor always
        // hosts a TrackBar.
        get { return this.Control as TrackBar; }
    }

    /// <summary>
    /// Gets or sets a numeric value that represents the current position of the slider
    /// on the track bar control.
    /// </summary>
    /// <value>
    /// A numeric value that represents the current position of the slider on the
    /// track bar.
    /// </value>
    [DefaultValue(0)]
    public int Value
    {
        get { return this.TrackBar.Value; }

        set
        {
            // Clamps into Minimum..Maximum; with a range of 0 to 10, setting 15 stores 10 and
            // setting -3 stores 0.
            this.TrackBar.Value = System.Math.Max(this.TrackBar.Minimum,
            System.Math.Min(this.TrackBar.Maximum, value));
        }
    }

    /// <summary>
    /// Gets or sets the minimum value that can be assigned to the
    /// <see cref="P:TrackBar.Value"/> property.
    /// </summary>
    /// <value>The minimum value that can be assigned to the <see cref="P:TrackBar.Value"/>
    /// property. By default, this property is set to zero (0).</value>
    [DefaultValue(0)]
    public int Minimum
    {
        get { return this.TrackBar.Minimum; }

        set
        {
            // Passed straight to the control with no check against Maximum here.
            this.TrackBar.Minimum = value;
        }
    }

    /// <summary>
    /// Gets or sets the maximum value that can be assigned to the
    /// <see cref="P:TrackBar.Value"/> property.
    /// </summary>
    /// <value>The maximum value that can be assigned to the <see
    /// cref="P:TrackBar.Value"/>
    /// property. By default, this proeprty is set to 10.</value>
    [DefaultValue(10)]
    public int Maximum
    {
        get { return this.TrackBar.Maximum; }

        set
        {
            // Also passed through unchecked; only Value is clamped by this class.
            this.TrackBar.Maximum = value;
        }
    }

    /// <summary>
    /// Gets or sets a value to be added to or subtracted from the
    /// <see cref="P:TrackBar.Value"/> property when the slider is moved a
    /// small distance.
    /// </summary>
    /// <value>A numeric value that represents the small change setting for the track bar
    /// control.
    /// The default value is one (1).
    /// </value>
    [DefaultValue(1)]
    public int SmallChange
    {
        get { return this.TrackBar.SmallChange; }
        // The step used by arrow keys, passed through unchanged.
        set { this.TrackBar.SmallChange = value; }
    }

    /// <summary>
    /// Gets or sets a value to be added to or subtracted from the
    /// <see cref="P:TrackBar.Value"/> property when the track bar control is moved
    /// a large distance.
    /// </summary>
    /// <value>A numeric value that represents the large change setting for the track bar
    /// control. The default is five (5).
    /// </value>
    [DefaultValue(5)]
    public int LargeChange
    {
        get { return this.TrackBar.LargeChange; }
        // The step used by Page Up and Page Down or by clicking the track, passed through
        // unchanged.
        set { this.TrackBar.LargeChange = value; }
    }

    /// <summary>
    /// Gets or sets a value representing how often tick marks are drawn.
    /// </summary>
    /// <value>
    /// A numeric value that represents how often tick marks are displayed. The default is one (1).
    /// </value>
    [DefaultValue(1)]
    public int TickFrequency
    {
        get { return this.TrackBar.TickFrequency; }
        // The spacing between tick marks in value units, passed through unchanged.
        set { this.TrackBar.TickFrequency = value; }
    }

    /// <summary>
    /// Uses the control parameter rather than the TrackBar property; both refer to the same hosted
    /// control.
    /// </summary>
    protected override void OnSubscribeControlEvents(Control control)
    {
        // Call the base so the base events are connected
        base.OnSubscribeControlEvents(control);

        // Cast the control to a trackBar control
        (control as TrackBar).ValueChanged += this.trackBar_ValueChanged;
    }

    /// <summary>
    /// Must remove the same handler that OnSubscribeControlEvents added, or a re-hosted control
    /// would raise ValueChanged twice.
    /// </summary>
    protected override void OnUnsubscribeControlEvents(Control control)
    {
        // Call the base method so the basic events are unsubscribed.
        base.OnUnsubscribeControlEvents(control);

        // Cast the control to a trackBar control
        (control as TrackBar).ValueChanged -= this.trackBar_ValueChanged;
    }

    private void trackBar_ValueChanged(object sender, EventArgs e)
    {
        if (this.ValueChanged != null)
        {
            // Passes the original sender, which is the inner TrackBar, unlike the check box and
            // date picker items, which pass themselves.
            this.ValueChanged(sender, e);
        }
    }

    protected override Size DefaultSize
    {
        // Gives the item 200 by 16 pixels when no other size has been set.
        get { return new Size(200, 16); }
    }
}

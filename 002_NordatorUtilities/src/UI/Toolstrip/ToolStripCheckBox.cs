/*
 * Tool strip item that hosts a CheckBox and exposes its Checked state, check mark position and
 * text alignment directly on the item. The host hooks the check box's CheckedChanged when the base
 * class asks it to subscribe control events, and unhooks it when asked to unsubscribe. It
 * re-raises the change as the item's own CheckedChanged with the item as sender, so handlers see
 * the tool strip item rather than the inner control. The attributes make it available on tool
 * strips and status strips in the designer.
 */
namespace Nordator.Utilities.UI.Toolstrip;

using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

/// <summary>
/// Represents a check box that can be hosted in the <see cref="ToolStrip"/>.
/// </summary>

[ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip |
    ToolStripItemDesignerAvailability.StatusStrip)]
[ToolboxBitmap(typeof(CheckBox))]
public class ToolStripCheckBox : ToolStripControlHost
{

    /// <summary>
    /// Occurs when the check box has been checked.
    /// </summary>
    public event EventHandler CheckedChanged;

    /// <summary>
    /// Initializes a new instance of the <see cref="ToolStripCheckBox"/> class.
    /// </summary>
    public ToolStripCheckBox()
    : base(new CheckBox())
    {
    }

    /// <summary>
    /// Gets the check box control that is hosted by the
    /// <see cref="ToolStripCheckBox"/>.
    /// </summary>
    /// <value>The check box control that is hosted by the host item.</value>
    public CheckBox Control
    {
        // Casts the control handed to the base constructor, which is always the CheckBox created
        // there.
        get { return (CheckBox)base.Control; }
    }

    /// <inheritdoc />
    protected override void OnSubscribeControlEvents(Control c)
    {

        // Call the base so the base events are connected
        base.OnSubscribeControlEvents(c);

        // Cast the control to a CheckBox control
        this.Control.CheckedChanged += this.OnCheckedChanged;
    }

    /// <inheritdoc />
    protected override void OnUnsubscribeControlEvents(Control c)
    {

        // Call the base method so the basic events are unsubscribed.
        base.OnUnsubscribeControlEvents(c);

        // Cast the control to a CheckBox control
        this.Control.CheckedChanged -= this.OnCheckedChanged;
    }

    /// <summary>
    /// Gets a value indicating whether the check box is checked.
    /// </summary>
    /// <value>
    /// True, if state of the check box is chceked, otherwise; false.
    /// </value>
    public bool Checked
    {
        // Reads and writes go straight to the hosted check box, so setting a different value
        // raises CheckedChanged through the forwarding handler.
        get { return this.Control.Checked; }
        set { this.Control.Checked = value; }
    }

    /// <summary>
    /// Gets or sets the location of the check mark on the check box
    /// </summary>
    /// <value>
    /// One of the <see cref="ContentAlignment"/> values. The default is
    /// <see cref="ContentAlignment.MiddleLeft"/>.
    /// </value>
    public ContentAlignment CheckAlign
    {
        // Passed through to the check box with no check or conversion.
        get { return this.Control.CheckAlign; }
        set { this.Control.CheckAlign = value; }
    }

    /// <summary>
    /// Gets or sets the horizontal and vertical alignment of text on the
    /// check box control.
    /// </summary>
    /// <value>
    /// One of the <see cref="ContentAlignment"/> values. The default is
    /// <see cref="ContentAlignment.MiddleLeft"/>
    /// </value>
    public ContentAlignment TextAlign
    {
        // Also passed through; this sets where the label text sits, independent of CheckAlign.
        get { return this.Control.TextAlign; }
        set { this.Control.TextAlign = value; }
    }

    #region Event Handling
    /// <summary>
    /// Handles the <see cref="M:System.Windows.Forms.CheckBox.CheckedChanged"/>
    /// event and raises the <see cref="E:CheckedChanged"/> event.
    /// </summary>
    /// <param name="sender">
    /// An <see cref="T:System.Object"/> that contains the event data.
    /// </param>
    /// <param name="e">
    /// An <see cref="T:System.EventArgs"/> that contains the event data.
    /// </param>
    private void OnCheckedChanged(object sender, EventArgs e)
    {
        // Re-raised only when a handler is attached; the original event args are passed through
        // unchanged.
        if (this.CheckedChanged != null)
        {
            // The sender is this item, not the inner CheckBox.
            this.CheckedChanged(this, e);
        }
    }
    #endregion
}

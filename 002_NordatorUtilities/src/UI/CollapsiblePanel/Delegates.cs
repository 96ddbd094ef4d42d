/*
 * Expanded or collapsed state of a panel, plus the delegate that receives a PanelEventArgs when
 * the state changes.
 */
namespace Nordator.Utilities.UI.CollapsiblePanel
{
public enum PanelState
{
    Expanded,
    Collapsed
}

public delegate void PanelStateChangedEventHandler(object sender, PanelEventArgs e);
}

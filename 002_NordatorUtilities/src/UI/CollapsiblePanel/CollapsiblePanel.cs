/*
 * The panel that CollapsiblePanelBar stacks: a TitledPanel, whose title toggles it between its
 * full height and its title bar, seen through PanelState and PanelStateChanged. The event comes
 * after the height has changed, so the bar can lay the panels below it out again.
 */
namespace Nordator.Utilities.UI.CollapsiblePanel
{
    public class CollapsiblePanel : TitledPanel
    {
        public event PanelStateChangedEventHandler PanelStateChanged;

        public PanelState PanelState
        {
            get { return this.Collapsed ? PanelState.Collapsed : PanelState.Expanded; }
            set { this.Collapsed = value == PanelState.Collapsed; }
        }

        public override void OnCollapsedChanged()
        {
            base.OnCollapsedChanged();
            if (this.PanelStateChanged != null) this.PanelStateChanged(this, new PanelEventArgs(this));
        }
    }
}

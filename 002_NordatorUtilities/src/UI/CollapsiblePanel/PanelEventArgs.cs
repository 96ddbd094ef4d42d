/*
 * Carries the panel that raised a state-change event, so a handler can reach both the panel and
 * its state through one argument object.
 */
using System;

namespace Nordator.Utilities.UI.CollapsiblePanel
{
    /// <summary>
    /// EventArgs for PanelStateChanged events.
    /// </summary>
    public class PanelEventArgs : EventArgs
    {
        private CollapsiblePanel panel;


        /// <summary>
        /// Create a new PanelEventArgs
        /// </summary>
        /// <param name="sender">The sender of the PanelStateChanged event.</param>
        public PanelEventArgs(CollapsiblePanel sender)
        {
            this.panel = sender;
        }

        /// <summary>
        /// The CollapsiblePanel that raised the PanelStateChanged event.
        /// </summary>
        public CollapsiblePanel CollapsiblePanel
        {
            get { return this.panel; }
        }

        /// <summary>
        /// The state of the panel that raised the PanelStateChanged event.
        /// </summary>
        public PanelState PanelState
        {
            // Read from the panel each time, so it reports the panel's state when queried, not a
            // copy taken when the event args were built.
            get { return this.panel.PanelState; }
        }
    }
}

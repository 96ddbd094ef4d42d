/*
 * Wraps CollectionBase's untyped list so the panel bar can store, insert, look up and remove
 * CollapsiblePanel items by index; the bar relies on this order, because a panel's index decides
 * its place in the stack.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Nordator.Utilities.UI.CollapsiblePanel
{
    /// <summary>
    /// Strongly-typed collection of CollapsiblePanels.
    /// </summary>
    public class CollapsiblePanelCollection : CollectionBase
    {
        /// <summary>
        /// Create a new CollapsiblePanelCollection.
        /// </summary>
        public CollapsiblePanelCollection()
        {
        }

        /// <summary>
        /// Add a CollapsiblePanel to the collection.
        /// </summary>
        /// <param name="panel">CollapsiblePanel to add.</param>
        public void Add(CollapsiblePanel panel)
        {
            // Appends at the end, giving the panel the highest index.
            List.Add(panel);
        }

        /// <summary>
        /// Remove the CollapsiblePanel at the specified index from the collection.
        /// </summary>
        /// <param name="index">Index of panel to remove.</param>
        public void Remove(int index)
        {
            // Indexes are checked here rather than left to the underlying list, so an index below
            // 0 or at or past Count raises IndexOutOfRangeException; Item applies the same check.
            if (index >= List.Count || index < 0)
                throw new IndexOutOfRangeException("The supplied index is out of range");

            List.RemoveAt(index);
        }

        /// <summary>
        /// Get the CollapsiblePanel at the specified index.
        /// </summary>
        /// <param name="index">Index of panel to get.</param>
        public CollapsiblePanel Item(int index)
        {
            if (index >= List.Count || index < 0)
                throw new IndexOutOfRangeException("The supplied index is out of range");

            return (CollapsiblePanel)List[index];
        }

        /// <summary>
        /// Insert a CollapsiblePanel at the specified index.
        /// </summary>
        /// <param name="index">Index to insert new panel at.</param>
        /// <param name="panel">CollapsiblePanel to insert.</param>
        public void Insert(int index, CollapsiblePanel panel)
        {
            // Existing items at index and beyond shift up by one, which for the bar moves each of
            // them one place higher on screen.
            List.Insert(index, panel);
        }

        /// <summary>
        /// Copy the entire colllection to an array starting at the specified index.
        /// </summary>
        /// <param name="array">Array to copy collection to.</param>
        /// <param name="index">Position to start copy to.</param>
        public void CopyTo(Array array, int index)
        {
            List.CopyTo(array, index);
        }

        /// <summary>
        /// Find the index of the specified panel.
        /// </summary>
        /// <param name="panel">Panel to find.</param>
        /// <returns>The index of the specified panel, or -1 if it could not be found.</returns>
        public int IndexOf(CollapsiblePanel panel)
        {
            // Returns -1 when the panel is absent; the bar checks for this before removing a panel
            // or reacting to its state change.
            return this.List.IndexOf(panel);
        }
    }
}

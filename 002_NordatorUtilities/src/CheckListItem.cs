/*
 * Adds an initial checked flag to the value and description held by the ListItem base. The
 * two-argument constructor chains to the three-argument one with false, so items start unchecked
 * unless told otherwise.
 */
namespace Nordator.Utilities
{
    /// <summary>
    /// Class to pass an item ID, a value, and if its initially checked or not to a CheckedListBox multichoice dialog
    /// </summary>
    public class CheckListItem : ListItem
    {
        /// <summary>
        /// Constructs a new ListItem object
        /// </summary>
        /// <param name="value">Internal value of the item</param>
        /// <param name="description">String to be displayed for the item</param>
        public CheckListItem(int value, string description) : this(value, description, false)
        {
        }

        /// <summary>
        /// Constructs a new ListItem object
        /// </summary>
        /// <param name="value">Internal value of the item</param>
        /// <param name="description">String to be displayed for the item</param>
        /// <param name="isChecked">Indicates if the item is initially checked or unckecked in the CheckedListBox object</param>
        public CheckListItem(int value, string description, bool isChecked) : base(value, description)
        {
            // The flag has a public setter, so the initial state can still be changed after
            // construction and before the item is shown.
            IsChecked = isChecked;
        }

        /// <summary>
        /// Read and set the initial checked state
        /// </summary>
        public bool IsChecked { get; set; }
    }
}

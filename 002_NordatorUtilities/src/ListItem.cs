/*
 * The GenericListItem of an int value, as list controls and grid columns bind it. Clone keeps the
 * concrete type, so a cloned CheckListItem stays a CheckListItem with its checked flag.
 */
using System;

namespace Nordator.Utilities
{
    /// <summary>
    /// Item with an integer value and a description for list controls
    /// </summary>
    public class ListItem : GenericListItem<int>, ICloneable
    {
        /// <summary>
        /// Constructs a new ListItem object
        /// </summary>
        /// <param name="value">Internal value of the item</param>
        /// <param name="description">String to be displayed for the item</param>
        public ListItem(int value, string description) : base(value, description)
        {
        }

        /// <summary>
        /// Shallow copy of the item, of the same type
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}

/*
 * The other part of ScheduleItem: Save. Items of this class are only the copies a schedule makes
 * for its day views (clones, trimmed slots and task blocks), so they have no store of their own.
 */
namespace Nordator.Utilities.Scheduling
{
    partial class ScheduleItem
    {
        /// <summary>
        /// Does nothing: the entry a copy came from is saved by whoever owns it.
        /// </summary>
        public void Save()
        {
        }
    }
}

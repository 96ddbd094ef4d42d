/*
 * Declares an empty class with no state and no behaviour.
 */
namespace Nordator.Utilities.Scheduling
{
    public class ScheduleSlotOld
    {
        public ScheduleSlotOld() {

        }
    }
}

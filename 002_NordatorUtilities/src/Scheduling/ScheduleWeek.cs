/*
 * Presents the seven days from a Monday as ScheduleDay objects taken from the parent schedule's
 * cache, plus the parent entries that fall in the week.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Nordator.Utilities.Scheduling
{
    public class ScheduleWeek
    {
        public const DayOfWeek StartOfWeek = DayOfWeek.Monday;

        private DateTime _startDate;
        private Schedule _parentSchedule;

        internal ScheduleWeek(DateTime day, Schedule schedule)
        {
            _parentSchedule = schedule;
            
            // Steps back (DayOfWeek + 6) % 7 days to reach Monday. Example: a Wednesday (3) steps
            // back 2 days, and a Sunday (0) steps back 6.
            _startDate = day.Date;
            if (_startDate.DayOfWeek != DayOfWeek.Monday)
                _startDate = _startDate.Subtract(new TimeSpan(((int)day.DayOfWeek + 6) % 7,0,0,0));
        }

        public DateTime Start
        {
            get
            {
                return _startDate;
            }
        }

        public DateTime End
        {
            get
            {
                // Midnight seven days after Start, the end of Sunday, the upper bound ScheduleItems
                // uses for one-off entries.
                return _startDate.AddDays(7);
            }
        }

        public ReadOnlyCollection<ScheduleDay> Days
        {
            get { 
                List<ScheduleDay> result = new List<ScheduleDay>();
                // Builds a new list on each call, but each day comes from the parent's per-date
                // cache.
                for (int i = 0; i < 7;i++) {
                    result.Add(_parentSchedule[_startDate.AddDays(i)]);
                }
                return result.AsReadOnly();
            }
        }

        public ScheduleDay this[DayOfWeek weekDay]
        {
            get
            {
                // Seven consecutive dates cover every DayOfWeek value, so the exception only
                // occurs for a value outside the enum.
                foreach (ScheduleDay d in Days)
                {
                    if (d.Day.DayOfWeek == weekDay)
                        return d;
                }

                throw new ApplicationException("Could not find day of week " + weekDay.ToString() + " in ScheduleWeek");
            }
        }

        public ReadOnlyCollection<IScheduleItem> ScheduleItems
        {
            get
            {
                List<IScheduleItem> result = new List<IScheduleItem>();
                foreach(IScheduleItem i in _parentSchedule.ScheduleItems) {
                    // Recurring entries are included whatever their weekday or range; one-off
                    // entries only when they lie entirely between Start and End.
                    if (i.Recurring || (i.StartDate >= Start && i.EndDate <= End))
                    {
                        result.Add(i);
                    }
                }
                return result.AsReadOnly();
            }
        }
    }
}

/*
 * Keeps the active availability entries and a per-date task cache, and hands out day and week
 * views built from them. Each ScheduleDay is built once per date through the indexer. It is kept
 * until adding or removing an entry drops the cached days and task lists for that date or weekday.
 * Tasks load on first request through the delegate, are filtered to active ones and are sorted by
 * start and ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace Nordator.Utilities.Scheduling
{
    /// <summary>
    /// Ties on start are broken by ID, so a day's task order is stable.
    /// </summary>
    public class ScheduleTaskComparer : IComparer<IScheduleTask>
    {
        public int Compare(IScheduleTask x, IScheduleTask y)
        {
            int result = x.StartDate.CompareTo(y.StartDate);

            if (result == 0)
            {
                result = x.ID.CompareTo(y.ID); 
            }
            return result;
        }
    }

    /// <summary>
    /// The one-argument constructor leaves StartDate null.
    /// </summary>
    public class ScheduleTaskEventArgs : EventArgs
    {
        #region Members

        private DateTime? _startDate;
        private IScheduleTask _task;

        #endregion

        #region Constructors

        public ScheduleTaskEventArgs(IScheduleTask task)
        {
            _task = task;
            _startDate = null;
        }

        public ScheduleTaskEventArgs(IScheduleTask task, DateTime? startDate)
        {
            _task = task;
            _startDate = startDate;
        }

        #endregion


        #region Properties

        public IScheduleTask Task
        {
            get
            {
                return _task;
            }
        }

        public DateTime? StartDate
        {
            get
            {
                return _startDate;
            }
        }
        #endregion

    }

    /// <summary>
    /// Esta classe descreve um horário, com todos os seus bocadinhos
    /// </summary>
    public class Schedule
    {
        #region Members

        /// <summary>
        /// AddScheduleItem admits only active entries that are not already present by List.Contains
        /// equality.
        /// </summary>
        private List<IScheduleItem> _schedule;

        /// <summary>
        /// Keyed by date at midnight. A present key, even with an empty list, stops GetTasksForDate
        /// from calling the delegate again.
        /// </summary>
        private Dictionary<DateTime, List<IScheduleTask>> _tasks;

        // Cache de dias
        private Dictionary<DateTime, ScheduleDay> _daysCache;

        /// <summary>
        /// Called with a midnight date to load that date's tasks.
        /// </summary>
        private GetTasksDelegate _getTasksDelegate;

        #endregion

        #region Constructors

        /// <summary>
        /// Construtor da classe Schedule.
        /// </summary>
        /// <param name="schedule"></param>
        public Schedule(IEnumerable<IScheduleItem> schedule = null, GetTasksDelegate getTasksForDayDelegate = null)
        {
            _getTasksDelegate = getTasksForDayDelegate;

            _schedule = new List<IScheduleItem>();
            
            if (schedule != null)
                foreach (IScheduleItem b in schedule)
                    AddScheduleItem(b);
        }

        #endregion

        #region Public accessor properties

        public IEnumerable<IScheduleTask> Tasks
        {
            get
            {
                // Returns null rather than an empty sequence when the cache was never filled or
                // was reset.
                if (_tasks != null)
                    return _tasks.Values.SelectMany<List<IScheduleTask>, IScheduleTask>((List<IScheduleTask> tList) => { return tList; });
                
                return null;    
            }
            set
            {
                if (value != null)
                {
                    // Dates set here are never loaded from the delegate, and their tasks are not
                    // filtered by Active. Sorting waits until GetTasksForDate reads them.
                    _tasks = value.GroupBy(t => t.StartDate.Date).ToDictionary(group => group.Key, group => group.ToList());
                }
                else
                {
                    _tasks = null;
                }
            }
        }

        /// <summary>
        /// Intersecta o horário de disponibilidade com o horário horas disponiveis do schedule provider
        /// </summary>
        /// <param name="schedule"></param>
        public void IntersectSchedule(IEnumerable<IScheduleItem> schedule)
        {
            // Unavailable entries of both sets are kept as they are, while available time survives
            // only where a new and an old available entry overlap. Example: old recurring Monday
            // 09:00–17:00 and new recurring Monday 12:00–20:00 leave one Monday 12:00–17:00 entry.
            List<IScheduleItem> oldSchedule = _schedule;

            _schedule = new List<IScheduleItem>();

            if (oldSchedule != null)
            {
                foreach (IScheduleItem b in oldSchedule)
                    if (b.Active && !b.Available)
                        AddScheduleItem(b);

                if (schedule != null)
                {
                    foreach (IScheduleItem b in schedule)
                        if (b.Active && !b.Available)
                            AddScheduleItem(b);

                    foreach (IScheduleItem b in schedule)
                        if (b.Active && b.Available)
                            foreach (IScheduleItem hAntigo in oldSchedule)
                                if (hAntigo.Available)
                                {
                                    IScheduleItem interseccao = IntersectItem(hAntigo, b);
                                    if (interseccao != null)
                                        AddScheduleItem(interseccao);
                                }
                }

                // The list was swapped without RemoveScheduleItem, so days cached from the old
                // entries must be dropped. Tasks are cleared too and reload from the delegate.
                ResetCache();
            }
            else
                throw new System.ApplicationException("Impossível fazer intersect com um horário ainda não preenchido.");
        }

        public static IScheduleItem IntersectItem(IScheduleItem item1, IScheduleItem item2)
        {
            // Returns null unless both entries share a weekday and, when both are one-off, the
            // same date.
            if (item1.StartDate.DayOfWeek != item2.StartDate.DayOfWeek)
                return null;            // não estão no mesmo dia da semana

            if (!item1.Recurring && !item2.Recurring)
                if (item1.StartDate.Date != item2.StartDate.Date)
                    return null;            // não estão no mesmo dia

            // baseItem becomes item2 when item2 is one-off, and item1 otherwise. So whenever
            // exactly one entry is one-off, that entry supplies the result's date and cloned
            // fields.
            IScheduleItem baseItem = item1;
            IScheduleItem otherItem = item2;

            if (!item2.Recurring)
            {
                baseItem = item2;
                otherItem = item1;
            }

            // An end of 00:00 means running to midnight and never rules out overlap, while
            // touching ranges do not overlap. Example: 09:00–12:00 against 12:00–15:00 returns
            // null, since 12:00 <= 12:00.
            if ((baseItem.EndDate.TimeOfDay <= otherItem.StartDate.TimeOfDay && baseItem.EndDate.TimeOfDay != TimeSpan.Zero) ||
                (baseItem.StartDate.TimeOfDay >= otherItem.EndDate.TimeOfDay && otherItem.EndDate.TimeOfDay != TimeSpan.Zero)) // os horários não estão na mesma hora
                return null;

            DateTime intersectionStart = baseItem.StartDate.Date;
            // The finish date comes from whichever entry ends earlier overall; the start date
            // always comes from baseItem.
            DateTime intersectionFinish = baseItem.EndDate > otherItem.EndDate ? otherItem.EndDate.Date : baseItem.EndDate.Date;

            intersectionStart = intersectionStart.Add(baseItem.StartDate.TimeOfDay < otherItem.StartDate.TimeOfDay ? otherItem.StartDate.TimeOfDay : baseItem.StartDate.TimeOfDay);
            TimeSpan baseEnd = baseItem.EndDate.TimeOfDay;
            TimeSpan otherEnd = otherItem.EndDate.TimeOfDay;
            // A 00:00 end after the start counts as 24:00, so the choice below takes the other
            // end. Example: 18:00–00:00 against 20:00–22:00 ends at 22:00.
            if (baseEnd == TimeSpan.Zero && baseItem.EndDate > baseItem.StartDate)
                baseEnd = baseEnd.Add(new TimeSpan(1,0,0,0));
            if (otherEnd == TimeSpan.Zero && otherItem.EndDate > otherItem.StartDate)
                otherEnd = otherEnd.Add(new TimeSpan(1,0,0,0));

            intersectionFinish = intersectionFinish.Add(baseEnd < otherEnd ? baseEnd : otherEnd);

            // Available, Codigo and Observacoes come from baseItem; the result recurs only if
            // both inputs do.
            IScheduleItem result = (IScheduleItem)baseItem.Clone();
            result.OriginalStartDate = baseItem.OriginalStartDate;     // apesar do clone já copiar isto, fica aqui por motivos históricos
            result.StartDate = intersectionStart;
            result.EndDate = intersectionFinish;
            result.Recurring = item1.Recurring && item2.Recurring;
            return result;
        }

        /// <summary>
        /// Resets internal cache. Call this if the schedule has changed for some reason (see IScheduleItem.Active)
        /// </summary>
        public void ResetCache()
        {
            _daysCache = null;
            _tasks = null;
        }

        public void ResetCache(DateTime justForDay)
        {
            if (_daysCache != null && _daysCache.ContainsKey(justForDay.Date))
            {
                _daysCache.Remove(justForDay.Date);
            }
            if (_tasks != null && _tasks.ContainsKey(justForDay.Date))
            {
                _tasks.Remove(justForDay.Date);
            }
        }

        /// <summary>
        /// A recurring entry affects every date on its weekday, so all cached days and task lists
        /// on that weekday are dropped.
        /// </summary>
        public void ResetCache(DayOfWeek justForDay)
        {
            if (_daysCache != null)
            {
                // Keys are gathered first because a Dictionary cannot change while it is being
                // enumerated. The task keys below are copied with ToList for the same reason.
                List<DateTime> removeItems = new List<DateTime>();
                foreach (DateTime key in _daysCache.Keys)
                    if (key.DayOfWeek == justForDay)
                        removeItems.Add(key);
                foreach (DateTime key in removeItems)
                    _daysCache.Remove(key);
            }

            if (_tasks != null)
            {
                var keys = _tasks.Keys.ToList<DateTime>();
                foreach (DateTime key in keys)
                {
                    if (key.DayOfWeek == justForDay) // just remove tasks for this day of week
                    {
                        _tasks.Remove(key);
                    }
                }
            }
        }

        /// <summary>
        /// The day copies its entries when it is built, so entry changes show only after a reset
        /// removes it. Keys are the date without its time part.
        /// </summary>
        public ScheduleDay this[DateTime date]
        {
            get
            {
                date = date.Date;
                if (_daysCache == null)
                    _daysCache = new Dictionary<DateTime, ScheduleDay>();

                if (!_daysCache.ContainsKey(date))  // mais lento porque tem que fazer outra pesquisa, mas fica lá a cache, caso volte a ser necessária
                    _daysCache[date] = new ScheduleDay(date, this);

                return _daysCache[date];
            }
        }

        public ScheduleWeek GetWeek(DateTime dt)
        {
            return new ScheduleWeek(dt, this);
        }

        public ReadOnlyCollection<IScheduleItem> ScheduleItems 
        {
            get { 
                if (_schedule == null) 
                    _schedule = new List<IScheduleItem>();
                return _schedule.AsReadOnly(); 
            }
        }
        #endregion

        #region Public methods


        /// <summary>
        /// Adiciona um bocadinho do horário
        /// </summary>
        /// <param name="scheduleItem"></param>
        public void AddScheduleItem(IScheduleItem scheduleItem)
        {
            if (_schedule == null)
                _schedule = new List<IScheduleItem>();
            // Inactive or already present entries are ignored. A recurring entry clears the caches
            // for its whole weekday, a one-off entry only for its own date.
            if (scheduleItem.Active && !_schedule.Contains(scheduleItem))
            {
                _schedule.Add(scheduleItem);
                if (scheduleItem.Recurring)
                    ResetCache(scheduleItem.StartDate.DayOfWeek);
                else
                    ResetCache(scheduleItem.StartDate);
            }
        }

        /// <summary>
        /// Remove um bocadinho do horário
        /// </summary>
        /// <param name="scheduleItem"></param>
        public void RemoveScheduleItem(IScheduleItem scheduleItem)
        {
            if (_schedule != null && _schedule.Contains(scheduleItem))
            {
                _schedule.Remove(scheduleItem);
                if (scheduleItem.Recurring)
                    ResetCache(scheduleItem.StartDate.DayOfWeek);
                else
                    ResetCache(scheduleItem.StartDate);
            }
        }

        #endregion

        #region Internal methods - Não me apetece é escrever o que faz porque parece-me obvio

        internal IEnumerable<IScheduleItem> GetItemsForDate(DateTime day)
        {
            List<IScheduleItem> horarios = new List<IScheduleItem>();

            // Example: a recurring Monday entry covering weeks one to four matches a Monday in
            // week three but not one in week five.
            foreach (IScheduleItem i in _schedule)
            {
                // Ver se esse item vai para o dia pretendido, tanto para os horários recorrentes e os não recorrentes
                if (i.Active && ((i.Recurring && i.StartDate.DayOfWeek.Equals(day.DayOfWeek) && i.StartDate.Date <= day && i.EndDate.Date >= day) || (!i.Recurring && i.StartDate.Date.Equals(day.Date))))
                    horarios.Add(i);
            }

            return horarios;
        }

        internal ReadOnlyCollection<IScheduleTask> GetTasksForDate(DateTime date)
        {
            if (_tasks == null)
            {
                _tasks = new Dictionary<DateTime, List<IScheduleTask>>();
            }

            // The empty list goes in before the delegate runs, so a missing delegate or a null
            // result still marks the date as loaded. Delegate tasks are filtered to active ones
            // and de-duplicated.
            if (!_tasks.ContainsKey(date.Date))
            {
                _tasks.Add(date.Date, new List<IScheduleTask>());

                if (_getTasksDelegate != null)
                {
                    List<IScheduleTask> tasks = _getTasksDelegate(date.Date);
                    if (tasks != null)
                    {
                        foreach (IScheduleTask task in tasks)
                        {
                            if (task.Active && !_tasks[date.Date].Contains(task))
                            {
                                _tasks[date.Date].Add(task);
                            }
                        }
                    }
                    else
                    {
                        _tasks[date.Date] = new List<IScheduleTask>();
                    }
                }
            }

            // Sorted on every call; the returned view wraps the cached list.
            _tasks[date.Date].Sort(new ScheduleTaskComparer());

            return _tasks[date.Date].AsReadOnly();
        }
        #endregion
        
        /// <summary>
        /// Recurring entries come before one-off ones, then available before unavailable. Recurring
        /// entries are ordered by weekday (Sunday first) and then time of day, one-off entries by
        /// full start. Example: a one-off available 08:00 entry sorts after a recurring unavailable
        /// 10:00 entry.
        /// </summary>
        public static int ScheduleItemComparer(IScheduleItem a, IScheduleItem b)
        {
            if (a.Recurring && !b.Recurring)
                return -1;
            if (!a.Recurring && b.Recurring)
                return 1;
            //disponibilidade
            if (a.Available != b.Available)
            {
                if (!a.Available)
                    return 1;
                else 
                    return -1;
            }
            if (a.Recurring && b.Recurring)
            {
                int diff = a.StartDate.DayOfWeek.CompareTo(b.StartDate.DayOfWeek);
                if (diff == 0)
                    diff = a.StartDate.TimeOfDay.CompareTo(b.StartDate.TimeOfDay);
                return diff;
            }
            else
            {
                return a.StartDate.CompareTo(b.StartDate);
            }
        }

        public bool HasConflictingTask(IScheduleTask task)
        {
            // Only tasks on the task's own date are checked; the task itself and inactive tasks
            // are skipped.
            foreach (IScheduleTask t in GetTasksForDate(task.StartDate))
            {
                if (t == task || !t.Active)
                    continue;

                // An end of 00:00 means running to midnight. Example: 10:00–11:00 against
                // 11:00–12:00 is no conflict, since 11:00 > 11:00 fails, while 10:00–00:00 against
                // 22:00–23:00 conflicts.
                if (task.StartDate.Date == t.StartDate.Date  &&
                    (task.StartDate.TimeOfDay < t.EndDate.TimeOfDay || t.EndDate.TimeOfDay == TimeSpan.Zero) &&
                    (task.EndDate.TimeOfDay > t.StartDate.TimeOfDay || task.EndDate.TimeOfDay == TimeSpan.Zero))
                    return true;
            }

            return false;
        }
    }
}

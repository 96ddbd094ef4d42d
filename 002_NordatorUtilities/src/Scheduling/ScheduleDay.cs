/*
 * Builds one day's view of the timetable. The constructor copies every entry that applies to the
 * date, moves each copy onto that date and sorts them with Schedule.ScheduleItemComparer; that
 * list stays fixed for the object's life. Derived lists are computed on first read and cached:
 * available entries minus unavailable ones, that result minus the day's tasks, and each of those
 * with touching slots joined. ResetScheduleCaches clears only the derived lists, while the
 * parent's ResetCache discards the whole day.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace Nordator.Utilities.Scheduling
{
    /// <summary>
    /// Esta classe tem que obter o horário de disponibilidade, e intersectar com os valores já preenchidos para tal
    /// </summary>
    public class ScheduleDay
    {
        #region Private members
        /// <summary>
        /// A data deste horário.
        /// </summary>
        private DateTime _day;

        /// <summary>
        /// Used only to read tasks, which are fetched from the parent on each Tasks read.
        /// </summary>
        private Schedule _parentSchedule;
        #endregion

        #region Public accessor properties

        public DateTime Day
        {
            get
            {
                return _day;
            }
        }
        #endregion

        #region Private members
        /// <summary>
        /// Day-specific clones, so trimming or re-dating them never changes the parent's entries.
        /// </summary>
        private List<IScheduleItem> items = new List<IScheduleItem>();
        #endregion

        #region Constructor
        /// <summary>
        /// Construtor da classe ScheduleDay.
        /// </summary>
        /// <param name="day"></param>
        /// <param name="schedule"></param>
        internal ScheduleDay(DateTime day, Schedule schedule)
        {
            _day = day.Date;
            _parentSchedule = schedule;

            foreach (IScheduleItem item in schedule.GetItemsForDate(_day.Date))
            {
                // criar um clone e atribuir-lhe o dia
                IScheduleItem clone = (IScheduleItem)item.Clone();
                // atribuir o dia do horario ao clone - faz-se isto para não se modificar o item original na lista de horários
                clone.StartDate = new DateTime(_day.Year, _day.Month, _day.Day, item.StartDate.Hour, item.StartDate.Minute, item.StartDate.Second);
                clone.OriginalStartDate = clone.StartDate;
                // The end keeps the entry's time on this date, seconds included. An entry ending
                // at 00:00 after its start is moved to the next midnight below. Example: an
                // 18:00–00:00 entry becomes 18:00 today to 00:00 tomorrow.
                clone.EndDate = new DateTime(_day.Year, _day.Month, _day.Day, item.EndDate.Hour, item.EndDate.Minute, item.EndDate.Second);
                // para resolver casos de horário que vai até à meia noite
                if (item.EndDate.TimeOfDay == TimeSpan.Zero && item.EndDate > item.StartDate)
                    clone.EndDate = clone.EndDate.AddDays(1);

                items.Add(clone);
            }

            // Only orders Items; the derived lists re-sort by time of day.
            items.Sort(Schedule.ScheduleItemComparer);
        }
        #endregion

        /// <summary>
        /// Subtracts every block in indisponibilidades from horarios in place. Each pass scans
        /// horarios from the end, takes the first slot that overlaps any block, cuts out the last
        /// overlapping block and restarts; the loop ends once no slot overlaps. Overlap uses full
        /// DateTimes, while choosing the case compares times of day. Example: 09:00–17:00 minus
        /// 12:00–13:00 becomes 09:00–12:00 and 13:00–17:00.
        /// </summary>
        private void FlattenHorario(List<IScheduleItem> horarios, List<IScheduleItem> indisponibilidades)
        {
            // Um por um os horários indisponiveis, subtraí-los aos horários
            bool avancarDisponibilidade = true;
            do
            {
                avancarDisponibilidade = true;
                for (int iDisp = horarios.Count() - 1; iDisp >= 0; iDisp--)
                {
                    IScheduleItem horario = horarios[iDisp];
                    IEnumerable<IScheduleItem> itemsInter = indisponibilidades.Where<IScheduleItem>((IScheduleItem ind) => { return ind.StartDate < horario.EndDate && ind.EndDate > horario.StartDate; });

                    if (itemsInter.Count() > 0)
                    {
                        IScheduleItem item = itemsInter.Last<IScheduleItem>();
                        IScheduleItem interseccao = (IScheduleItem)horario.Clone();
                        interseccao.OriginalStartDate = horario.OriginalStartDate;
                        interseccao.StartDate = (horario.StartDate > item.StartDate ? horario.StartDate : item.StartDate);
                        interseccao.EndDate = (horario.EndDate < item.EndDate ? horario.EndDate : item.EndDate);
                        interseccao.Recurring = horario.Recurring && item.Recurring;

                        // The block covers the whole slot, so the slot is dropped.
                        if (horario.StartDate.TimeOfDay == interseccao.StartDate.TimeOfDay && horario.EndDate.TimeOfDay == interseccao.EndDate.TimeOfDay)
                            horarios.RemoveAt(iDisp);       // horario anulado
                        else if (horario.StartDate.TimeOfDay == interseccao.StartDate.TimeOfDay)     // horário encurtado no inicio
                        {
                            // Example: 09:00–17:00 minus 08:00–10:00 becomes 10:00–17:00. When the
                            // block is unavailable, OriginalStartDate moves to the start of the
                            // removed stretch, 09:00.
                            IScheduleItem encurtado = (IScheduleItem)horario.Clone();
                            encurtado.StartDate = interseccao.EndDate;
                            if (!item.Available)
                                encurtado.OriginalStartDate = interseccao.StartDate;
                            horarios.RemoveAt(iDisp);
                            horarios.Insert(iDisp, encurtado);
                        }
                        else if (horario.EndDate.TimeOfDay == interseccao.EndDate.TimeOfDay)    // horário encurtado no fim
                        {
                            // The block covers the slot's end, so the slot now ends where the
                            // block begins.
                            IScheduleItem encurtado = (IScheduleItem)horario.Clone();
                            encurtado.EndDate = interseccao.StartDate;
                            horarios.RemoveAt(iDisp);
                            horarios.Insert(iDisp, encurtado);
                        }
                        else        // horário dividido em dois
                        {
                            // The slot is split only when the block lies strictly inside it; any
                            // other case reaching here removes the whole slot.
                            if (horario.EndDate > interseccao.EndDate && horario.StartDate < interseccao.StartDate)
                            {
                                IScheduleItem encurtado1 = (IScheduleItem)horario.Clone();
                                encurtado1.EndDate = interseccao.StartDate;

                                IScheduleItem encurtado2 = (IScheduleItem)horario.Clone();
                                encurtado2.StartDate = interseccao.EndDate;
                                if (!item.Available)
                                    encurtado2.OriginalStartDate = interseccao.StartDate;

                                horarios.RemoveAt(iDisp);
                                // encurtado2 is inserted first so that encurtado1 ends up before
                                // it at the same index.
                                horarios.Insert(iDisp, encurtado2);
                                horarios.Insert(iDisp, encurtado1);
                            }
                            else
                            {
                                horarios.RemoveAt(iDisp);
                            }
                        }

                        // Dar reset ao loop de forma a recomeçar no fim.
                        avancarDisponibilidade = false;
                        // The list was just changed at iDisp, so the scan restarts rather than
                        // continuing with stale indices.
                        break;
                    }
                }
            } while (!avancarDisponibilidade);
        }

        /// <summary>
        /// Joins a slot onto the one before it when it starts at the time of day the previous one
        /// ends, walking from the end. The joined slot is a clone of the earlier slot with the
        /// later end. Only neighbours in list order are compared. Example: 09:00–12:00 and
        /// 12:00–17:00 become 09:00–17:00.
        /// </summary>
        private void MergeHorario(List<IScheduleItem> horarios)
        {
            // comer uns ao outros (fica tudo numa linha)
            for (int i = horarios.Count() - 1; i > 0; i--)
            {
                if (horarios[i].StartDate.TimeOfDay == horarios[i - 1].EndDate.TimeOfDay)
                {
                    IScheduleItem comido = (IScheduleItem)horarios[i - 1].Clone();
                    comido.EndDate = horarios[i].EndDate;
                    horarios.RemoveAt(i);
                    horarios.RemoveAt(i - 1);
                    horarios.Insert(i - 1, comido);
                }
            }
        }

        public ReadOnlyCollection<IScheduleTask> Tasks
        {
            get
            {
                // Read through the parent each time, which may call its task delegate on first
                // use.
                return _parentSchedule.GetTasksForDate(_day.Date);
            }
        }

        public IEnumerable<IScheduleItem> Items
        {
            get
            {
                return items;
            }
        }


        #region Schedule Merges

        private List<IScheduleItem> scheduleWithoutIndisp;
        public List<IScheduleItem> ScheduleWithoutIndisp
        {
            get
            {
                // Keeps only available entries, ordered by time of day, and subtracts the
                // unavailable ones. The other derived lists copy this list with ToList before
                // changing it, so this cached instance stays intact.
                if (scheduleWithoutIndisp == null)
                {
                    scheduleWithoutIndisp = this.Items.Where<IScheduleItem>((IScheduleItem h) => { return h.Available; }).OrderBy(h => h.StartDate.TimeOfDay).ToList();
                    List<IScheduleItem> indisp = this.Items.Where<IScheduleItem>((IScheduleItem h) => { return !h.Available; }).OrderBy(h => h.StartDate.TimeOfDay).ToList();

                    FlattenHorario(scheduleWithoutIndisp, indisp);
                }

                return scheduleWithoutIndisp;
            }
        }

        private List<IScheduleItem> scheduleWithoutTasks;
        public List<IScheduleItem> ScheduleWithoutTasks
        {
            get
            {
                if (scheduleWithoutTasks == null)
                {
                    // Each task becomes an available one-off entry spanning the task, so
                    // FlattenHorario cuts booked time out without moving OriginalStartDate. With
                    // no free slots there is nothing to cut, and tasks are not read.
                    scheduleWithoutTasks = this.ScheduleWithoutIndisp.ToList();
                    if (scheduleWithoutTasks.Count > 0)
                    {
                        List<IScheduleItem> scheduleTasks = Tasks.OrderBy(t => t.StartDate.TimeOfDay).Select(t => new ScheduleItem()
                        {
                            Active = true,
                            EndDate = t.EndDate,
                            StartDate = t.StartDate,
                            Available = true,
                            Recurring = false
                        }).ToList<IScheduleItem>(); 
                        FlattenHorario(scheduleWithoutTasks, scheduleTasks);
                    }
                }

                return scheduleWithoutTasks;
            }
        }



        private List<IScheduleItem> mergedScheduleWithoutIndisp;
        public List<IScheduleItem> MergedScheduleWithoutIndisp
        {
            get
            {
                if (mergedScheduleWithoutIndisp == null)
                {
                    // Copied first so that merging leaves ScheduleWithoutIndisp untouched.
                    mergedScheduleWithoutIndisp = this.ScheduleWithoutIndisp.ToList();
                    MergeHorario(mergedScheduleWithoutIndisp);
                }

                return mergedScheduleWithoutIndisp;
            }
        }

        private List<IScheduleItem> mergedScheduleWithoutTaks;
        public List<IScheduleItem> MergedScheduleWithoutTasks
        {
            get
            {
                if (mergedScheduleWithoutTaks == null)
                {
                    // The same copy-then-merge, based on the task-free list.
                    mergedScheduleWithoutTaks = this.ScheduleWithoutTasks.ToList();
                    MergeHorario(mergedScheduleWithoutTaks);
                }

                return mergedScheduleWithoutTaks;
            }
        }


        /// <summary>
        /// Clears only the derived lists and keeps the copied entries. Call this after the day's
        /// tasks change, and use the parent's ResetCache when entries change.
        /// </summary>
        public void ResetScheduleCaches()
        {
            scheduleWithoutIndisp = null;
            scheduleWithoutTasks = null;
            mergedScheduleWithoutIndisp = null;
            mergedScheduleWithoutTaks = null;
        }
        #endregion
    }
}

/*
 * Builds Schedule views from stub availability slots and a per-day task loader, then compares the
 * free hours of each day as an HH:mm list. The facts cover blocked time splitting availability,
 * merging of touching pieces, task removal, the day cache and its reset by AddScheduleItem, and
 * week bounds from Monday to Sunday.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Nordator.Utilities.Scheduling;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class ScheduleTests
    {
        /// <summary>
        /// Stub schedule item with settable dates and flags; Clone is a shallow copy.
        /// </summary>
        private class Slot : IScheduleItem
        {
            public DateTime OriginalStartDate { get; set; }
            public DateTime StartDate { get; set; }
            public DateTime EndDate { get; set; }
            public string Description => "";
            public string Observacoes { get; set; }
            public string Codigo { get; set; }
            public bool Recurring { get; set; }
            public bool Active { get; set; } = true;
            public bool Available { get; set; }
            public int? TimeSlot => null;
            public Dictionary<short, Vagas> VagasTipoRegisto { get; set; }
            public void Save() { }
            public object Clone() => MemberwiseClone();
        }

        /// <summary>
        /// Stub task with only dates, ID and Active mattering; drawing members do nothing.
        /// </summary>
        private class Task : IScheduleTask
        {
            public DateTime StartDate { get; set; }
            public DateTime EndDate { get; set; }
            public string LongDescription => "";
            public string Description => "";
            public string AgendaViewDescription => "";
            public string ListDescription => "";
            public string Observations => "";
            public string EntidadeDescription => "";
            public int ID { get; set; }
            public bool Active { get; set; } = true;
            public int ConflictCount { get; set; }
            public bool Locked => false;
            public void GetDrawingColors(out Color startColor, out Color endColor) { startColor = endColor = Color.White; }
            public void CustomDraw(Graphics graphics, Rectangle rect) { }
            public bool DrawBold => false;
        }

        /// <summary>
        /// Formats items as space-separated start-end pairs, the form every expected string below
        /// uses.
        /// </summary>
        private static string Hours(IEnumerable<IScheduleItem> items)
        {
            return string.Join(" ", items.Select(i => i.StartDate.ToString("HH:mm") + "-" + i.EndDate.ToString("HH:mm")));
        }

        [Fact]
        public void U30_DayAndWeekViews()
        {
            DateTime monday = new DateTime(2024, 1, 8);
            // The recurring slots start on a Monday and recur on that weekday, which is why
            // Tuesday ends up empty below. The unavailable noon block is on this Monday, the
            // second block falls in another week, and the inactive slot is ignored.
            var items = new IScheduleItem[]
            {
                new Slot { Recurring = true, Available = true, StartDate = new DateTime(2024, 1, 1, 9, 0, 0), EndDate = new DateTime(2024, 12, 30, 17, 0, 0) },
                new Slot { Recurring = true, Available = true, StartDate = new DateTime(2024, 1, 1, 17, 0, 0), EndDate = new DateTime(2024, 12, 30, 18, 0, 0) },
                new Slot { Available = false, StartDate = monday.AddHours(12), EndDate = monday.AddHours(13) },
                new Slot { Available = false, StartDate = new DateTime(2024, 2, 5, 9, 0, 0), EndDate = new DateTime(2024, 2, 5, 10, 0, 0) },
                new Slot { Active = false, Available = false, StartDate = monday.AddHours(9), EndDate = monday.AddHours(17) },
            };
            var asked = new List<DateTime>();
            var schedule = new Schedule(items, day =>
            {
                asked.Add(day);
                return new List<IScheduleTask>
                {
                    new Task { ID = 2, StartDate = day.AddHours(15), EndDate = day.AddHours(16) },
                    new Task { ID = 1, StartDate = day.AddHours(15), EndDate = day.AddHours(16) },
                    new Task { ID = 3, Active = false, StartDate = day.AddHours(9), EndDate = day.AddHours(12) },
                };
            });

            ScheduleDay d = schedule[monday];
            // Noon to 13:00 splits 9-17 into two pieces. The piece after the break reports noon as
            // its OriginalStartDate. Merging joins 13-17 with 17-18 because they touch.
            Assert.Equal("09:00-12:00 13:00-17:00 17:00-18:00", Hours(d.ScheduleWithoutIndisp));
            Assert.Equal(monday.AddHours(12), d.ScheduleWithoutIndisp[1].OriginalStartDate);
            Assert.Equal("09:00-12:00 13:00-18:00", Hours(d.MergedScheduleWithoutIndisp));
            // The active 15-16 tasks are cut out and the inactive 9-12 task is not. Tasks come
            // back sorted by ID, and the loader ran once, for this Monday only.
            Assert.Equal("09:00-12:00 13:00-15:00 16:00-17:00 17:00-18:00", Hours(d.ScheduleWithoutTasks));
            Assert.Equal("09:00-12:00 13:00-15:00 16:00-18:00", Hours(d.MergedScheduleWithoutTasks));
            Assert.Equal(new[] { 1, 2 }, d.Tasks.Select(t => t.ID).ToArray());
            Assert.Equal(new[] { monday }, asked);
            // Building the day leaves the recurring source item's dates unchanged.
            Assert.Equal(new DateTime(2024, 1, 1, 9, 0, 0), items[0].StartDate);

            // A Wednesday maps to its Monday. The week reuses the cached Monday object, and its
            // items are the two recurring slots plus the noon block, leaving out the inactive and
            // other-week ones.
            ScheduleWeek week = schedule.GetWeek(monday.AddDays(2));
            Assert.Equal(monday, week.Start);
            Assert.Equal(7, week.Days.Count);
            Assert.Same(d, week[DayOfWeek.Monday]);
            Assert.Empty(week[DayOfWeek.Tuesday].ScheduleWithoutTasks);
            Assert.Equal(3, week.ScheduleItems.Count);

            // A new block drops the cached day, and the next view takes it in.
            schedule.AddScheduleItem(new Slot { Available = false, StartDate = monday.AddHours(9), EndDate = monday.AddHours(10) });
            // Adding an item drops the cached day, so a new object is built, and the 9-10 block
            // now trims the morning.
            Assert.NotSame(d, schedule[monday]);
            Assert.Equal("10:00-12:00 13:00-18:00", Hours(schedule[monday].MergedScheduleWithoutIndisp));
        }

        [Fact]
        public void U30_SlotToMidnightSplitsAndDayCacheIgnoresTime()
        {
            DateTime day = new DateTime(2024, 1, 8);
            var schedule = new Schedule(new IScheduleItem[]
            {
                new Slot { Available = true, StartDate = day.AddHours(18), EndDate = day.AddDays(1) },
                new Slot { Available = false, StartDate = day.AddHours(20), EndDate = day.AddHours(21) },
            }, d => new List<IScheduleTask>());
            // A slot ending at the next midnight shows as 00:00, and the 20-21 block splits it.
            Assert.Equal("18:00-20:00 21:00-00:00", Hours(schedule[day].ScheduleWithoutIndisp));

            // The cache is keyed by date alone, so a 10:00 lookup hits the same day and is still
            // reset by AddScheduleItem.
            ScheduleDay cached = schedule[day.AddHours(10)];
            schedule.AddScheduleItem(new Slot { Available = false, StartDate = day.AddHours(18), EndDate = day.AddHours(19) });
            Assert.NotSame(cached, schedule[day.AddHours(10)]);
            Assert.Equal("19:00-20:00 21:00-00:00", Hours(schedule[day.AddHours(10)].ScheduleWithoutIndisp));
        }

        [Fact]
        public void U30_TouchingSlotsJoinAndWeekEndsAtSundayMidnight()
        {
            DateTime monday = new DateTime(2024, 1, 8);
            var schedule = new Schedule(new IScheduleItem[]
            {
                new Slot { Available = true, StartDate = monday.AddHours(9), EndDate = monday.AddHours(10) },
                new Slot { Available = true, StartDate = monday.AddHours(10), EndDate = monday.AddHours(11) },
                new Slot { Available = true, StartDate = monday.AddHours(11), EndDate = monday.AddHours(12) },
                new Slot { Available = true, StartDate = monday.AddDays(7).AddHours(9), EndDate = monday.AddDays(7).AddHours(10) },
            }, d => new List<IScheduleTask>());
            // Three back-to-back hours merge into one piece. The slot next Monday is outside the
            // week, so the week holds 3 items.
            Assert.Equal("09:00-12:00", Hours(schedule[monday].MergedScheduleWithoutIndisp));

            Assert.Equal(3, schedule.GetWeek(monday).ScheduleItems.Count);
        }
    }
}

/*
 * Holds one timetable entry: its start and end, an original start, recurrence, Active and
 * Available flags, Observacoes, Codigo and a VagasTipoRegisto dictionary. Clone copies every
 * settable property into a new item, so a copy can be re-dated or trimmed without changing the
 * entry it came from.
 */
using System;
using System.Collections.Generic;

namespace Nordator.Utilities.Scheduling
{
    partial class ScheduleItem : IScheduleItem, ICloneable
    {
        public DateTime OriginalStartDate
        {
            get;
            set;
        }

        public DateTime StartDate
        {
            get;
            set;
        }
        public DateTime EndDate
        {
            get;
            set;
        }

        /// <summary>
        /// Always empty, so Clone has nothing to copy for it.
        /// </summary>
        public string Description
        {
            get {return string.Empty; }
        }

        public string Observacoes
        {
            get;
            set;
        }

        public string Codigo { get; set; }

        public bool Recurring
        {
            get;
            set;
        }

        public bool Active
        {
            get;
            set;
        }

        public bool Available
        {
            get;
            set;
        }

        public Dictionary<short, Vagas> VagasTipoRegisto
        {
            get;
            set;
        }

        /// <summary>
        /// The new item refers to the same VagasTipoRegisto dictionary instance, so changes to that
        /// dictionary show in both items.
        /// </summary>
        public object Clone()
        {
            return new ScheduleItem()
            {
                OriginalStartDate = OriginalStartDate,
                StartDate = StartDate,
                EndDate = EndDate,
                Observacoes = Observacoes,
                Recurring = Recurring,
                Active = Active,
                Available = Available,
                VagasTipoRegisto = VagasTipoRegisto,
                Codigo = Codigo
            };
        }

        public int? TimeSlot
        {
            get;
        }
    }
}

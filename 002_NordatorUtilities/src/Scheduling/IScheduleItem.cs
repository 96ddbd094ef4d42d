/*
 * Defines a schedule slot that can be copied through ICloneable. It has an original start date and
 * a current start date, an optional slot length in minutes, and free places per registration type.
 * Save takes no arguments, so an item saves itself.
 */
using System;
using System.Collections.Generic;

namespace Nordator.Utilities.Scheduling
{
public interface IScheduleItem : ICloneable
{
    DateTime OriginalStartDate { get; set; }
    DateTime StartDate { get; set; }
    DateTime EndDate { get; set; }
    string Description { get; }
    string Observacoes { get; set; }
    string Codigo { get; set; }
    bool Recurring { get; set; }
    bool Active { get; set; }
    bool Available { get; set; }
    int? TimeSlot { get; } //Time slot in minutes
    /// <summary>
    /// Keyed by a short registration type. Vagas is a struct, so changing an entry means writing
    /// the whole value back.
    /// </summary>
    Dictionary<short, Vagas> VagasTipoRegisto { get; set; }

    void Save();
}
}

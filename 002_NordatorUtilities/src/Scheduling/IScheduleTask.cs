/*
 * Defines a task drawn on a schedule, with separate descriptions for the long, agenda and list
 * views. It also has a conflict count that callers can set and hooks for its own colors and
 * drawing. GetTasksDelegate supplies the tasks for one day. StartDate has a setter, but EndDate
 * does not.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Nordator.Utilities.Scheduling
{
public delegate List<IScheduleTask> GetTasksDelegate(DateTime day);

public interface IScheduleTask
{
    DateTime StartDate { get; set; }
    DateTime EndDate { get; }
    string LongDescription { get; }
    string Description { get; }
    string AgendaViewDescription { get; }
    string ListDescription { get; }
    string Observations { get; }
    string EntidadeDescription { get; }
    int ID { get; }
    bool Active { get; }
    int ConflictCount { get; set; }
    bool Locked { get; }

    /// <summary>
    /// It returns two colors through out parameters, so an implementation must assign both before
    /// returning.
    /// </summary>
    void GetDrawingColors(out Color startColor, out Color endColor);
    void CustomDraw(Graphics graphics, Rectangle rect);
    bool DrawBold { get; }
}
}

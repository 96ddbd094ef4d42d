/*
 * Handler for schedule task events, which receives the sender and a ScheduleTaskEventArgs.
 */
using System;

namespace Nordator.Utilities.Scheduling
{
public delegate void ScheduleTaskEventHandler(Object sender, ScheduleTaskEventArgs e);
}

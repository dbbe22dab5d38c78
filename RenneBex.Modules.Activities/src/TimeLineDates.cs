/*
 * Mutable pair of Start and Finish dates; nothing here enforces that Start precedes Finish.
 */
using System;

namespace RenneBex.Modules.Activities
{
    public class TimeLineDates
    {
        public DateTime Start { get; set; }

        public DateTime Finish { get; set; }

        public TimeLineDates()
        {
        }
    }
}

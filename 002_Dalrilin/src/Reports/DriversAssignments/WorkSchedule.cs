/*
 * Groups the driver assignments of one equipment and driver and totals them. Durations, mileage,
 * moving and parking time and fuel figures are summed over Assignments, and average speed is
 * recomputed from those totals rather than averaged per assignment. Every property reads
 * Assignments on each access, so the list must be set before any total is read.
 */
using Dalrilin.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalrilin.Reports.DriversAssignments
{
    public class WorkSchedule
    {
        public long EquipmentId { get; set; }
        public string EquipmentName { get; set; }
        public long? DriverId { get; set; }
        public string DriverName { get; set; }
        public List<DriverAssignment> Assignments { get; set; }

        public TimeSpan Duration => Assignments.Sum(assignment => assignment.DurationNotNull) ?? TimeSpan.Zero;

        public int Count => Assignments.Count;

        public double Mileage => Assignments.Sum(assignment => assignment.Mileage);

        /// <summary>
        /// Summed as double seconds, then turned back into a TimeSpan.
        /// </summary>
        public TimeSpan MoveTime => TimeSpan.FromSeconds(Assignments.Sum(assignment => assignment.MoveTime.TotalSeconds));

        public TimeSpan Parkings => TimeSpan.FromSeconds(Assignments.Sum(assignment => assignment.Parkings.TotalSeconds));

        /// <summary>
        /// Uses the same 2000 mileage threshold and scaling as a single assignment, applied to the
        /// summed mileage and moving time.
        /// </summary>
        public double? AvgSpeed
        {
            get
            {
                if (Mileage > 2000)
                {
                    double mt = MoveTime.TotalSeconds;
                    if (mt > double.Epsilon)
                    {
                        return Mileage * 3.6 / mt;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Max over nullable values skips assignments with no maximum speed and gives null when
        /// none has one or the list is empty.
        /// </summary>
        public double? MaxSpeed => Assignments.Max(assignment => assignment.MaxSpeed);

        public TimeSpan? EngineHours => Assignments.Sum(assignment => assignment.EngineHours);
        public TimeSpan? Idling => Assignments.Sum(assignment => assignment.Idling);

        public double? Consumed => Assignments.Sum(assignment => assignment.Consumed);

        public double? Filled => Assignments.Sum(assignment => assignment.Filled);
        public double? Stolen => Assignments.Sum(assignment => assignment.Stolen);
    }
}

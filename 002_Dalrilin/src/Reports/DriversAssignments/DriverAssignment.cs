/*
 * Holds one driver assignment's trip, engine and fuel figures and derives average speed, idling
 * share and average consumption from them. Each derived value returns null when its divisor is
 * zero or missing, or when mileage does not exceed 2000.
 */
using System;
using Dalrilin.Extensions;

namespace Dalrilin.Reports.DriversAssignments
{
    public class DriverAssignment : DriverAssignmentBase
    {
        public double Mileage { get; set; }
        public TimeSpan MoveTime { get; set; }

        public TimeSpan Parkings => DurationNotNull - MoveTime;

        public double? AvgSpeed
        {
            get
            {
                // Speed is mileage times 3.6 divided by moving seconds; for example, 36000 over
                // 3600 s gives 36.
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

        public double? MaxSpeed { get; set; }

        public TimeSpan? EngineHours { get; set; }
        public TimeSpan? Idling { get; set; }
        /// <summary>
        /// Gives idle time as a percentage of engine hours, so 1 h idling over 4 h of engine time
        /// gives 25. It is null if either value is missing or engine hours are zero.
        /// </summary>
        public double? IdlingPercentage
        {
            get
            {
                if (EngineHours.HasValue)
                {
                    if (EngineHours.Value.TotalSeconds > double.Epsilon)
                    {
                        if (Idling.HasValue)
                        {
                            return Idling.Value.TotalHours * 100.0 / EngineHours.Value.TotalHours;
                        }
                    }
                }
                return null;
            }
        }

        public double? InitialVolume { get; set; }
        public double? FinalVolume { get; set; }

        public double? Consumed { get; set; }
        public double? AvgСonsumption
        {
            get
            {
                // Comparing a null Consumed is false, so missing fuel data yields null; 30
                // consumed over a mileage of 100000 gives 30.
                if (Consumed > double.Epsilon && Mileage > 2000)
                {
                    return (Consumed * 100 * 1000) / Mileage;
                }
                return null;
            }
        }

        public double? Filled { get; set; }
        public double? Stolen { get; set; }
    }
}

/*
 * Holds one vehicle's figures for a single shift day. It builds the shift window from the day and
 * two offsets, stores mileage, motion, fuel and engine values, and derives averages that return
 * null when their inputs fall under the thresholds.
 */
using Dalrilin.Domain.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Dalrilin.Reports.Summary
{
    public class DailyData
    {
        public DateTime Date { get; }

        public DateTime ShiftStart { get; }

        public DateTime ShiftEnd { get; }

        [Browsable(false)]
        public Range<DateTime> Range => new Range<DateTime>(ShiftStart, ShiftEnd);

        public double Mileage { get; set; }

        public TimeSpan MoveTime { get; set; }

        /// <summary>
        /// Everything in the shift that is not motion: a 12-hour shift with 9 hours of movement
        /// gives 3 hours.
        /// </summary>
        public TimeSpan Parkings => ShiftEnd - ShiftStart - MoveTime;

        public double? AvgSpeed
        {
            get
            {
                // Reported only above 2000 of mileage and with non-zero motion time; 36000 of
                // mileage over 3600 seconds gives 36, the factor 3.6 turning metres per second
                // into kilometres per hour when mileage is in metres.
                if (Mileage > 2000 && MoveTime.TotalSeconds > double.Epsilon)
                {
                    return Mileage * 3.6 / MoveTime.TotalSeconds;
                }
                return null;
            }
        }

        public double? MaxSpeed { get; set; }

        public double? InitialVolume { get; set; }

        public double? FinalVolume { get; set; }

        public double? Consumed { get; set; }

        public double? ConsumedInMotion { get; set; }

        public double? ConsumedInIdle
        {
            get
            {
                if (!Consumed.HasValue)
                {
                    return null;
                }
                // A missing in-motion figure counts as 0, so the whole total is idle use. A
                // negative difference is clamped to 0.
                var value = Consumed.Value - (ConsumedInMotion ?? 0);
                return value > 0 ? value : 0;
            }
        }

        public double? NormalConsumption { get; set; }

        public double? Filled { get; set; }

        public double? Stolen { get; set; }

        public TimeSpan? EngineHours { get; set; }

        public TimeSpan? Idling { get; set; }

        public double? AvgConsumption
        {
            get
            {
                // Consumption per 100 of mileage divided by 1000: 20 consumed over 100000 of
                // mileage gives 20. A null Consumed fails the lifted comparison and yields null.
                if (Consumed > double.Epsilon && Mileage > 2000)
                {
                    return Consumed * 100 * 1000 / Mileage;
                }
                return null;
            }
        }

        public double? FuelFlow
        {
            get
            {
                if (Consumed > double.Epsilon)
                {
                    if (EngineHours?.TotalHours > double.Epsilon)
                    {
                        // Consumption per engine hour: 10 consumed over 2.5 hours gives 4; a null
                        // or zero EngineHours yields null.
                        return Consumed / EngineHours?.TotalHours;
                    }
                }
                return null;
            }
        }

        public List<TripBase> Trips { get; } = new List<TripBase>();

        public DailyData(DateTime shiftDate, TimeSpan shiftStartTime, TimeSpan shiftEndTime)
        {
            Date = shiftDate;
            // Both offsets count from the start of shiftDate, so 08:00 and 20:00 give a 12-hour
            // window; an end past midnight needs an offset above one day.
            ShiftStart = shiftDate.Add(shiftStartTime);
            ShiftEnd = shiftDate.Add(shiftEndTime);
        }
    }
}

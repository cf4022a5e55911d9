/*
 * Holds the parking report's result: the output file name, the reporting period, and one UnitData
 * per vehicle. UnitData works out its total parking and idling time from the parkings it holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalrilin.Domain.Model;
using Dalrilin.Extensions;

namespace Dalrilin.Reports.Parkings
{
    public class ParkingReportData : IReportData
    {
        public string FileName { get; }
        public DateTime From { get; set; }
        public DateTime Till { get; set; }
        public List<UnitData> Units { get; set; }



        public ParkingReportData(string fileName)
        {
            FileName = fileName;
        }
    }

    public class UnitData
    {
        public int UnitId { get; set; }
        public string Name { get; set; }
        public string LicensePlate { get; set; }
        
        /// <summary>
        /// Each parking's Duration is cast to nullable so it can be added up with the
        /// Dalrilin.Extensions Sum overload, just like Idling below.
        /// </summary>
        public TimeSpan? Duration => Intervals.Sum(i => (TimeSpan?)i.Duration);
        public TimeSpan? Idling => Intervals.Sum(i => i.Idling);
        public TimeSpan? EngineHours { get; set; }

        /// <summary>
        /// The handler only adds parkings that pass its duration and zone filters, so these totals
        /// cover the filtered parkings only.
        /// </summary>
        public List<Interval> Intervals { get; } = new List<Interval>();
    }
}

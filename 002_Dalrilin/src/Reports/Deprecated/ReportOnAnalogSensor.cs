/*
 * Builds an analog-sensor report for one sensor. It reads the sensor's values for the report
 * period, finds the stretches where the smoothed value falls below a lower limit or rises above an
 * upper limit, and files them under a ReportObject for the sensor's equipment before handing off
 * to the base report. GetReport runs the steps in order: it sets the session time zone, loads the
 * values over that same connection, then runs Normalization and GetIntervals. SensorObject totals
 * durations and extremes only from intervals with more than one point.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Devart.Data.PostgreSql;
using Dalrilin.Data.Database;
using Dalrilin.Data.Repository;
using Dalrilin.Extensions;
using Dalrilin.Sensors;
using Dalrilin.Sensors.Values;
using Stimulsoft.Report;

namespace Dalrilin.Reports.Deprecated
{
    public class ReportOnAnalogSensor
        : ReportBase
    {
        #region Properties
        protected override string FileName { get { return "AnalogSensor"; } }
        /// <summary>
        /// Either limit may be null, and GetIntervals then skips that pass, so no intervals of that
        /// type are produced.
        /// </summary>
        public decimal? LowerLimit { get; }
        public decimal? UpperLimit { get; }

        #endregion
        
        #region Public fields
        /// <summary>
        /// Each GetReport call adds at most one entry here, because only the first requested sensor
        /// is processed.
        /// </summary>
        public ConcurrentBag<ReportObject> Objects { get; } = new ConcurrentBag<ReportObject>();
        #endregion

        #region Public classes
        /// <summary>
        /// Groups one piece of equipment with its sensors and with the combined out-of-range
        /// intervals of those sensors. GetReport adds the same interval instances to this list and
        /// to the sensor's own list.
        /// </summary>
        public class ReportObject
        {
            #region Public propeties
            public long Id { get; }
            public string Name { get; }
            public string Label { get; }
            public List<SensorObject> Sensors { get; } = new List<SensorObject>();
            public List<IntervalOutOfRange> Intervals { get; } = new List<IntervalOutOfRange>();
            #endregion

            #region Constructors
            public ReportObject(long id, string name, string label)
            {
                Id = id;
                Name = name;
                Label = label;
            }
            #endregion
        }

        public class SensorObject
        {
            public string Name { get; set; }
            /// <summary>
            /// Only intervals whose Correct is true are counted here. This leaves out single-point
            /// intervals, which have zero duration.
            /// </summary>
            public TimeSpan? DurationOfExcess => Intervals
                                                    .Where(i => i.Correct && i.TypeOfInterval == ETypeOfInterval.Exceeded)
                                                    .Sum(i => i.Duration);
            /// <summary>
            /// Each exceeded interval's Extremum is its highest point, and Max picks the largest of
            /// those values. Min below works the same way on reduced intervals.
            /// </summary>
            public double? Max => Intervals
                                    .Where(i => i.Correct && i.TypeOfInterval == ETypeOfInterval.Exceeded)
                                    .MaxEx(i => i.Extremum.Value);
            public TimeSpan? DurationOfReducing => Intervals
                                                    .Where(i => i.Correct && i.TypeOfInterval == ETypeOfInterval.Reduced)
                                                    .Sum(i => i.Duration);
            public double? Min => Intervals
                                    .Where(i => i.Correct && i.TypeOfInterval == ETypeOfInterval.Reduced)
                                    .MinEx(i => i.Extremum.Value);
            public List<IntervalOutOfRange> Intervals { get; } = new List<IntervalOutOfRange>();
        }

        /// <summary>
        /// A run of consecutive time-ordered readings outside one limit. GetIntervals also appends
        /// the first reading back inside the limit as a closing point, so the interval ends when
        /// the value returns to range.
        /// </summary>
        public class IntervalOutOfRange
        {
            #region Properties
            public string SensorName { get; }
            public ETypeOfInterval TypeOfInterval { get; }
            /// <summary>
            /// The begin and end times come from the first and last points, which depends on
            /// GetIntervals adding points in time order. Data is never empty, because the
            /// constructor adds the first point.
            /// </summary>
            public DateTime BeginingOfTheInterval => Data.First().Time;
            public DateTime EndOfTheInterval => Data.Last().Time;
            public TimeSpan Duration => EndOfTheInterval - BeginingOfTheInterval;
            /// <summary>
            /// Data.Max and Data.Min compare whole points through OutOfRangeValue.CompareTo.
            /// Extremum is therefore the highest or lowest point together with its time, while
            /// ExtremumValue gives only the number.
            /// </summary>
            public OutOfRangeValue Extremum => TypeOfInterval == ETypeOfInterval.Exceeded
                                                ? Data.Max()
                                                : Data.Min();
            public double ExtremumValue => TypeOfInterval == ETypeOfInterval.Exceeded
                                                ? Data.Max(d => d.Value)
                                                : Data.Min(d => d.Value);
            /// <summary>
            /// A single point spans no time, so such an interval is marked incorrect and skipped by
            /// the SensorObject totals.
            /// </summary>
            public bool Correct => Data.Count > 1;
            public List<OutOfRangeValue> Data { get; } = new List<OutOfRangeValue>();
            #endregion

            #region Constructors
            public IntervalOutOfRange(string sensorName, ETypeOfInterval type, AnalogValue item)
            {
                SensorName = sensorName;
                TypeOfInterval = type;
                Data.Add(new OutOfRangeValue { Time = item.Time, Value = item.SmoothedValue });
            }
            #endregion

            #region Add
            public void Add(AnalogValue item)
            {
                Data.Add(new OutOfRangeValue { Time = item.Time, Value = item.SmoothedValue });
            }
            #endregion
        }

        /// <summary>
        /// Ordering uses Value only, which is what lets Max and Min over Data pick the extreme
        /// reading. Points with equal values compare as equal whatever their times.
        /// </summary>
        public class OutOfRangeValue : IComparable<OutOfRangeValue>
        {
            public DateTime Time { get; set; }
            public double Value { get; set; }
            public int CompareTo(OutOfRangeValue other)
            {
                return Value.CompareTo(other.Value);
            }
        }

        public enum ETypeOfInterval
        {
            Exceeded,
            Reduced
        }
        #endregion
        
        #region Constructors
        public ReportOnAnalogSensor(IReportHandlerAggregateService aggregateService,
                                    List<int> objects,
                                    DateTime from, DateTime till, 
                                    decimal? lowerLimit, decimal? upperLimit)
            : base(aggregateService, objects, from, till)
        {
            LowerLimit = lowerLimit;
            UpperLimit = upperLimit;
        }
        #endregion
        
        #region GetReport
        #region Public methods
        #region GetReport
        /// <summary>
        /// Only the first id in _objects is used, and it is treated as a sensor id. Data is added
        /// only when that sensor provides analog values and its equipment is found. Otherwise
        /// Objects stays unchanged, but the base report is still built.
        /// </summary>
        public override StiReport GetReport(string connectionString)
        {
            
            using (PgSqlConnection connection = new PgSqlConnection(connectionString))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    // Sets the session time zone to the local offset at the start of the period in
                    // hours and minutes, including daylight saving, e.g. +5:30 is sent as '05:30:00'.
                    command.CommandText = $"SET TIME ZONE INTERVAL '{TimeZoneInfo.Local.GetUtcOffset(_from)}'";
                    command.ExecuteNonQuery();
                }
                var sensorId = _objects[0];
                using (var db = AggregateService.DbContextFactory.GetContext(true))
                {
                    var sensorRepository = new GenericRepository<SensorBase>(db);
                    // ToList loads the matching sensors first, so the OfType filter on the
                    // interface runs in memory on the loaded entities.
                    var sensor = sensorRepository.Query(s => s.SensorId == sensorId).ToList().OfType<IProviderOfAnalogValues>().FirstOrDefault();
                    if (sensor != null)
                    {
                        var sensorBase = (SensorBase)(object)sensor;
                        var item = AggregateService.EquipmentRepository.GetById((long)sensorBase.ObjectId);
                        if (item != null)
                        {
                            var reportObject = new ReportObject(item.Id, item.Name, item.Label);
                            Objects.Add(reportObject);
                            var sensorObject = new SensorObject
                            {
                                Name = sensorBase.Name
                            };
                            reportObject.Sensors.Add(sensorObject);
                            // The values are read over the same connection that carries the
                            // session time zone set above.
                            var analogValues = sensor.GetAnalogValues(connection, _from, _till, null);
                            // Normalization must run before GetIntervals: it extends the last
                            // reading to the end of the period, so an interval still open at the
                            // end gets an end point.
                            Normalization(analogValues, _from, _till);
                            List<IntervalOutOfRange> intervals = GetIntervals(sensorBase.Name, analogValues, LowerLimit, UpperLimit);
                            sensorObject.Intervals.AddRange(intervals);
                            reportObject.Intervals.AddRange(intervals);
                        }
                    }
                }
            }

            return base.GetReport(connectionString);
        }
        #endregion

        #region GetIntervals
        /// <summary>
        /// Makes two passes over the values sorted by time. The first pass finds readings below
        /// lowerLimit and builds Reduced intervals; the second finds readings above upperLimit and
        /// builds Exceeded intervals, so every Reduced interval comes before every Exceeded one.
        /// The comparisons are strict, so a reading equal to a limit counts as in range. Example
        /// with lowerLimit 10 and readings 12, 8, 7, 11: 8 opens an interval, 7 extends it and 11
        /// closes it. That gives three points, an Extremum of 7, and a duration from the time of 8
        /// to the time of 11.
        /// </summary>
        public static List<IntervalOutOfRange> GetIntervals(string sensorName,
                                                            List<AnalogValue> values, 
                                                            decimal? lowerLimit, decimal? upperLimit)
        {
            List<IntervalOutOfRange> intervals = new List<IntervalOutOfRange>();
            IntervalOutOfRange interval = null;
            if (lowerLimit.HasValue)
            {
                foreach (var item in values.OrderBy(v => v.Time))
                {
                    if (item.SmoothedValue < (double)lowerLimit.Value)
                    {
                        if (interval == null)
                        {
                            interval = new IntervalOutOfRange(sensorName,
                                                              ETypeOfInterval.Reduced,
                                                              item);
                        }
                        else
                        {
                            interval.Add(item);
                        }
                    }
                    else 
                    {
                        // In-range readings matter only when an interval is open; otherwise they
                        // are skipped.
                        if (interval != null)
                        {
                            interval.Add(item);
                            intervals.Add(interval);
                            interval = null;
                        }
                    }
                }

                // An interval still open after the last reading is kept even if it holds one
                // point, and Correct later filters that case out of the totals.
                if (interval != null)
                {
                    intervals.Add(interval);
                    // Resetting here stops the upper pass from extending a leftover Reduced
                    // interval.
                    interval = null;
                }
            }

            if (upperLimit.HasValue)
            {
                foreach (var item in values.OrderBy(v => v.Time))
                {
                    if (item.SmoothedValue > (double)upperLimit.Value)
                    {
                        if (interval == null)
                        {
                            interval = new IntervalOutOfRange(sensorName,
                                                              ETypeOfInterval.Exceeded,
                                                              item);
                        }
                        else
                        {
                            interval.Add(item);
                        }
                    }
                    else 
                    {
                        if (interval != null)
                        {
                            interval.Add(item);
                            intervals.Add(interval);
                            interval = null;
                        }
                    }
                }

                if (interval != null)
                {
                    intervals.Add(interval);
                }
            }
            
            return intervals;
        }
        #endregion
        #endregion

        #region Normalization
        /// <summary>
        /// Changes the list in place. A single reading taken before fromTime is replaced by two
        /// copies, at fromTime and at toTime, giving a flat line across the period. Otherwise, if
        /// the last reading is earlier than toTime, a copy of it is appended at toTime. For
        /// example, a last reading of 5.0 at 10:00 with toTime 12:00 adds 5.0 at 12:00. An empty
        /// list is left as it is.
        /// </summary>
        public static void Normalization(List<AnalogValue> values,
                               DateTime fromTime, DateTime toTime)
        {
            if (values.Count == 1)
            {
                if (values.First().Time < fromTime)
                {
                    var last = values.First();
                    values.Clear();
                    values.Add(new AnalogValue
                    {
                        Time = fromTime,
                        RawValue = last.RawValue,
                        SmoothedValue = last.SmoothedValue
                    });
                    values.Add(new AnalogValue
                    {
                        Time = toTime,
                        RawValue = last.RawValue,
                        SmoothedValue = last.SmoothedValue
                    });
                    return;
                }
            }
            if (values.Count > 0)
            {
                if (values.Last().Time < toTime)
                {
                    var last = values.Last();
                    values.Add(new AnalogValue
                    {
                        Time = toTime,
                        RawValue = last.RawValue,
                        SmoothedValue = last.SmoothedValue
                    });
                }
            }
        }
        #endregion
        #endregion
    }
}

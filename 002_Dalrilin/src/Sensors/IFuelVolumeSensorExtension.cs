/*
 * Splits a fuel-level sensor's readings over a time window into chronological intervals labelled
 * Filling, Theft or Consumption. GetVolumeData reads the analog values through the sensor's
 * IProviderOfAnalogValues side and hands them to FindIntervals. FindIntervals groups
 * sample-to-sample changes into monotonic runs, absorbs short oscillations, splits falling
 * stretches into theft and ordinary use, merges nearby events and demotes those below the sensor's
 * value and rate thresholds. When the sensor restricts detection to stops, GetStops loads parking
 * periods from the database, and events outside a long enough stop become consumption. Finally,
 * neighbouring consumption intervals are joined.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.Linq;
using Devart.Data.PostgreSql;
using NLog;
using Dalrilin.Extensions;
using Dalrilin.Reports;
using Dalrilin.Sensors.Values;

namespace Dalrilin.Sensors
{
    /// <summary>
    /// Extension methods for IFuelVolumeSensor; GetVolumeData is the only public method.
    /// </summary>
    public static class IFuelVolumeSensorExtension
    {
        /// <summary>
        /// Timeout in seconds, as ADO.NET command timeouts are counted, applied to the parking
        /// query in GetStops.
        /// </summary>
        public const int CommandTimeout = 300;

        /// <summary>
        /// Отчет по датчику уровня топлива.
        /// </summary>
        /// <param name="sensor">Датчик ДУТ, по которому будет составлен отчет.</param>
        /// <param name="connection">Соединение с БД.</param>
        /// <param name="fromTime">Начало промежутка.</param>
        /// <param name="toTime">Конец промежутка.</param>
        /// <param name="values">==out== Значения показаний датчика.</param>
        /// <param name="intervals">==out== Интервалы монотонности.</param>
        /// <param name="n">Уровень сглаживания.</param>
        public static void GetVolumeData(this IFuelVolumeSensor sensor, PgSqlConnection connection,
            DateTime fromTime, DateTime toTime, out List<AnalogValue> values,
            out List<IntervalMonotonicity> intervals, int? n = null)
        {
            var sw = Stopwatch.StartNew();
            // The cast throws InvalidCastException if the sensor does not also implement
            // IProviderOfAnalogValues; n is passed through as the smoothing level.
            values = ((IProviderOfAnalogValues)sensor).GetAnalogValues(connection, fromTime, toTime, n);
            sw.Stop();
            FindIntervals(sensor, connection, fromTime, toTime, values, out intervals);
        }

        /// <summary>
        /// Поиск интервалов монотонности.
        /// </summary>
        private static void FindIntervals(IFuelVolumeSensor sensor, PgSqlConnection connection,
            DateTime fromTime, DateTime toTime, List<AnalogValue> values, out List<IntervalMonotonicity> intervals)
        {
            // Assigned first so the out parameter is always set; with an empty values list it
            // stays empty.
            intervals = new List<IntervalMonotonicity>();

            var mList = new List<IntervalMonotonicity>();
            IntervalMonotonicity m = null;

            // Stage 1 pairs each sample with the previous one and groups changes of the same sign
            // into runs. Zero changes are skipped without ending a run, so readings 10, 12, 12,
            // 15, 14 give a rising run of +2 and +3 and a falling run of -1. With fewer than two
            // samples, mList stays empty.
            for (var i = 1; i < values.Count; i++)
            {
                var diff = new Differential(values[i - 1], values[i]);
                if (diff.Sign != 0)
                {
                    if (m == null)
                    {
                        m = new IntervalMonotonicity(sensor.MinFuelUpRate, sensor.MinFuelDrainRate);
                        m.Add(diff);
                    }
                    else if (m.Sign == diff.Sign)
                    {
                        m.Add(diff);
                    }
                    else
                    {
                        // A sign flip closes the current run, so neighbouring entries of mList
                        // always alternate in sign.
                        mList.Add(m);
                        m = new IntervalMonotonicity(sensor.MinFuelUpRate, sensor.MinFuelDrainRate);
                        m.Add(diff);
                    }
                }
            }

            // The loop never closes the last open run, so it has to be added here.
            if (m != null)
            {
                mList.Add(m);
            }

            var mList2 = new List<IntervalMonotonicity>();
            m = null;

            // Stage 2 walks the runs. It marks as Filling each run whose Diff reaches
            // MinFuelUpRate and gathers the slower runs between them into one accumulated interval
            // m.
            for (var i = 0; i < mList.Count; i++)
            {
                if (m == null)
                {
                    m = mList[i];

                    // Only a run fast enough to be a filling is handled here; a slower run stays
                    // in m, and later slow runs are merged into it.
                    if (m.Diff >= sensor.MinFuelUpRate)
                    {
                        // Absorbs oscillation. The next pair of runs is merged while that pair
                        // ends within MaximumDurationOfTheOscillation of t and the
                        // opposite-direction run is smaller in absolute Value than the run after
                        // it. For example, a dip of -1 followed by a rise of +3 is merged, while a
                        // dip of -5 followed by +2 stops the loop. t stays at the filling's
                        // original ToTime, so the window does not slide. On break, i is left at
                        // the last merged run and the outer increment moves past it.
                        for (var t = m.ToTime; i + 2 < mList.Count; i += 2)
                        {
                            if (mList[i + 2].ToTime - t >= IntervalMonotonicity.MaximumDurationOfTheOscillation ||
                                Math.Abs(mList[i + 1].Value) >= Math.Abs(mList[i + 2].Value)) break;

                            m.Merge(mList[i + 1]);
                            m.Merge(mList[i + 2]);
                        }

                        // The type is set after merging, so the whole absorbed span counts as one
                        // filling.
                        m.IntervalType = IntervalMonotonicity.EIntervalType.Filling;
                        mList2.Add(m);
                        m = null;
                    }
                }
                else
                {
                    if (mList[i].Diff < sensor.MinFuelUpRate)
                    {
                        m.Merge(mList[i]);
                    }
                    else
                    {
                        // m is added before the Merge below. Because the list holds the same
                        // object, the slow leading part of this run still ends up in the added
                        // interval.
                        mList2.Add(m);
                        var fillingPart = new IntervalMonotonicity(sensor.MinFuelUpRate, sensor.MinFuelDrainRate);

                        // Differentials before the first one at or above MinFuelUpRate belong to
                        // the slow stretch and go into m. The rest, starting from that
                        // differential, form the part that is labelled Filling.
                        foreach (var diff in mList[i].Differentials.TakeWhile(diff => diff.Diff < sensor.MinFuelUpRate))
                        {
                            fillingPart.Add(diff);
                        }

                        m.Merge(fillingPart);

                        var consumptionPart = new IntervalMonotonicity(sensor.MinFuelUpRate, sensor.MinFuelDrainRate);

                        foreach (var diff in mList[i].Differentials.SkipWhile(diff => diff.Diff < sensor.MinFuelUpRate))
                        {
                            consumptionPart.Add(diff);
                        }

                        // Same oscillation absorption as for a stand-alone filling, measured from
                        // the end of the split-off fast part.
                        for (var t = consumptionPart.ToTime; i + 2 < mList.Count; i += 2)
                        {
                            if (mList[i + 2].ToTime - t >= IntervalMonotonicity.MaximumDurationOfTheOscillation ||
                                Math.Abs(mList[i + 1].Value) >= Math.Abs(mList[i + 2].Value)) break;

                            consumptionPart.Merge(mList[i + 1]);
                            consumptionPart.Merge(mList[i + 2]);
                        }

                        // The fast remainder is labelled Filling and m is reset, so the next run
                        // starts a new accumulation.
                        m = consumptionPart;
                        m.IntervalType = IntervalMonotonicity.EIntervalType.Filling;
                        mList2.Add(m);
                        m = null;
                    }
                }
            }

            // An accumulation still open after the last run is added as it is.
            if (m != null)
            {
                mList2.Add(m);
            }

            // Stage 3 builds mList23. Fillings pass through unchanged; every other interval is
            // rebuilt differential by differential, in time order. Stretches with Diff below
            // MinFuelDrainRate become Theft intervals, and the remaining stretches become
            // Consumption intervals.
            var mList3 = new List<IntervalMonotonicity>();
            // mList2 is empty only when stage 1 found no non-zero change; the else branch below
            // then produces a single flat interval.
            if (mList2.Count > 0)
            {
                var mList23 = new List<IntervalMonotonicity>();
                for (var i = 0; i < mList2.Count; i++)
                {
                    m = mList2[i];
                    if (m.IntervalType == IntervalMonotonicity.EIntervalType.Filling)
                    {
                        mList23.Add(m);
                    }
                    else
                    {
                        IntervalMonotonicity lossMonotonicityInterval = null;
                        IntervalMonotonicity equalMonotonicityInterval = null;
                        for (var j = 0; j < m.Differentials.Count; j++)
                        {
                            var diff = m.Differentials[j];
                            // A steep enough drop joins the current theft candidate. A new
                            // candidate starts when this differential ends more than
                            // SeparateTheftsTimeout after the candidate's ToTime, and the old
                            // candidate is emitted as Theft.
                            if (diff.Diff < sensor.MinFuelDrainRate)
                            {
                                if (lossMonotonicityInterval == null)
                                {
                                    lossMonotonicityInterval = new IntervalMonotonicity(sensor.MinFuelUpRate, sensor.MinFuelDrainRate);
                                }
                                else if (diff.AnalogValue2.Time - lossMonotonicityInterval.ToTime > sensor.SeparateTheftsTimeout)
                                {
                                    lossMonotonicityInterval.IntervalType = IntervalMonotonicity.EIntervalType.Theft;
                                    mList23.Add(lossMonotonicityInterval);
                                    lossMonotonicityInterval = new IntervalMonotonicity(sensor.MinFuelUpRate, sensor.MinFuelDrainRate);
                                }
                                lossMonotonicityInterval.Add(diff);
                            }
                            else
                            {
                                // The first ordinary differential after a drop closes it. The
                                // consumption stretch before the drop is emitted first, then the
                                // drop as Theft, and this differential opens a new consumption
                                // stretch, which keeps mList23 in time order.
                                if (lossMonotonicityInterval != null)
                                {
                                    if (equalMonotonicityInterval != null)
                                    {
                                        equalMonotonicityInterval.IntervalType =
                                            IntervalMonotonicity.EIntervalType.Consumption;

                                        mList23.Add(equalMonotonicityInterval);
                                    }
                                    equalMonotonicityInterval = new IntervalMonotonicity(sensor.MinFuelUpRate, sensor.MinFuelDrainRate);
                                    equalMonotonicityInterval.Add(diff);
                                    lossMonotonicityInterval.IntervalType = IntervalMonotonicity.EIntervalType.Theft;
                                    mList23.Add(lossMonotonicityInterval);
                                    lossMonotonicityInterval = null;
                                }
                                else
                                {
                                    // While no drop is open, ordinary differentials keep extending
                                    // one consumption stretch.
                                    if (equalMonotonicityInterval == null)
                                    {
                                        equalMonotonicityInterval = new IntervalMonotonicity(sensor.MinFuelUpRate, sensor.MinFuelDrainRate);
                                    }
                                    equalMonotonicityInterval.Add(diff);
                                }
                            }
                        }
                        // Flushes what remains at the end of the interval in the same order: the
                        // earlier consumption stretch first, then the trailing drop.
                        if (lossMonotonicityInterval != null)
                        {
                            if (equalMonotonicityInterval != null)
                            {
                                equalMonotonicityInterval.IntervalType = IntervalMonotonicity.EIntervalType.Consumption;
                                mList23.Add(equalMonotonicityInterval);
                            }
                            lossMonotonicityInterval.IntervalType = IntervalMonotonicity.EIntervalType.Theft;
                            mList23.Add(lossMonotonicityInterval);
                        }
                        else if (equalMonotonicityInterval != null)
                        {
                            equalMonotonicityInterval.IntervalType = IntervalMonotonicity.EIntervalType.Consumption;
                            mList23.Add(equalMonotonicityInterval);
                        }
                    }
                }

                // Stage 4 builds mList3 by joining nearby events. Consumption passes through, and
                // the last entry is kept as it is. A Filling or Theft absorbs later events of its
                // kind together with everything between them.
                for (var i = 0; i < mList23.Count; i++)
                {
                    m = mList23[i];

                    if (m.IntervalType == IntervalMonotonicity.EIntervalType.Consumption)
                    {
                        mList3.Add(m);
                        continue;
                    }

                    // Если m - заправка или слив и это - не последний интервал
                    if (i + 1 < mList23.Count)
                    {
                        // A filling scans forward past consumption entries. It stops at the first
                        // theft, or at a filling that starts more than SeparateTheftsTimeout after
                        // im ends. For example, with a 10-minute timeout, fillings ending at 10:05
                        // and starting at 10:08, with consumption between them, are merged into im
                        // together with that consumption.
                        if (m.IntervalType == IntervalMonotonicity.EIntervalType.Filling)
                        {
                            var im = new IntervalMonotonicity(sensor.MinFuelUpRate, sensor.MinFuelDrainRate);
                            im.Merge(m);
                            im.IntervalType = IntervalMonotonicity.EIntervalType.Filling;

                            for (var j = i + 1; j < mList23.Count; j++)
                            {
                                m = mList23[j];
                                if (m.IntervalType == IntervalMonotonicity.EIntervalType.Theft)
                                    break;

                                if (m.IntervalType == IntervalMonotonicity.EIntervalType.Filling)
                                {
                                    if (m.FromTime - im.ToTime > sensor.SeparateTheftsTimeout) break;

                                    // Merges entries i+1 through j, that is the consumption passed
                                    // over and the matched filling. Setting i to j afterwards
                                    // keeps them from being merged twice, and the outer loop
                                    // resumes after them. Entries scanned past the last match are
                                    // not merged and are visited again by the outer loop.
                                    mList23
                                        .Select((Value, Index) => new { Value, Index })
                                        .SkipWhile(v => v.Index <= i)
                                        .TakeWhile(v => v.Index <= j)
                                        .ToList()
                                        .ForEach(v => im.Merge(v.Value));

                                    i = j;
                                }

                            }
                            mList3.Add(im);
                        }
                        else
                        {
                            // A theft absorbs later thefts by the same timeout rule, passing over
                            // the entries between them. It stops at a theft that is too far away,
                            // or at any other entry whose Diff is positive.
                            var im = new IntervalMonotonicity(sensor.MinFuelUpRate, sensor.MinFuelDrainRate);
                            im.Merge(m);
                            im.IntervalType = IntervalMonotonicity.EIntervalType.Theft;

                            for (var j = i + 1; j < mList23.Count; j++)
                            {
                                m = mList23[j];
                                if (m.IntervalType == IntervalMonotonicity.EIntervalType.Theft)
                                {
                                    if (m.FromTime - im.ToTime > sensor.SeparateTheftsTimeout) break;

                                    mList23
                                        .Select((Value, Index) => new { Value, Index })
                                        .SkipWhile(v => v.Index <= i)
                                        .TakeWhile(v => v.Index <= j)
                                        .ToList()
                                        .ForEach(v => im.Merge(v.Value));

                                    i = j;
                                }

                                else if (m.Diff > 0)
                                    break;
                            }
                            mList3.Add(im);
                        }
                    }
                    else
                    {
                        mList3.Add(m);
                    }
                }

                // Stage 5 demotes events to Consumption. A theft is demoted when its Value is at
                // least MinFuelDrainValue or its Diff is at least MinFuelDrainRate. A filling is
                // demoted when its Value is below MinFuelUpValue or its Diff is below
                // MinFuelUpRate.
                mList3.Where(i => i.IntervalType == IntervalMonotonicity.EIntervalType.Theft
                    && (i.Value >= sensor.MinFuelDrainValue || i.Diff >= sensor.MinFuelDrainRate))
                    .ToList()
                    .ForEach(i => { i.IntervalType = IntervalMonotonicity.EIntervalType.Consumption; });

                mList3.Where(i => i.IntervalType == IntervalMonotonicity.EIntervalType.Filling
                    && (i.Value < sensor.MinFuelUpValue || i.Diff < sensor.MinFuelUpRate))
                    .ToList()
                    .ForEach(i => { i.IntervalType = IntervalMonotonicity.EIntervalType.Consumption; });
            }
            else if (values.Count > 0)
            {
                // No non-zero change was found, so the whole window becomes one Consumption
                // interval from fromTime to toTime. Its single differential has the first sample's
                // value and smoothed value at both ends.
                m = new IntervalMonotonicity(sensor.MinFuelUpRate, sensor.MinFuelDrainRate) { IntervalType = IntervalMonotonicity.EIntervalType.Consumption };
                var diff = new Differential(new AnalogValue() { Time = fromTime, Value = values.First().Value, SmoothedValue = values.First().SmoothedValue },
                    new AnalogValue() { Time = toTime, Value = values.First().Value, SmoothedValue = values.First().SmoothedValue });
                m.Add(diff);
                mList3.Add(m);
            }

            // Stops are queried only when one of the two options needs them. Otherwise the list
            // stays empty, and the checks below that read it run only under those same options.
            var mList4 = new List<Reports.StopBase>();
            if (!sensor.DetectFuelTheftInMotion || sensor.DetectFuelFillingOnlyWhileStopped)
            {
                mList4 = GetStops(connection, ((SensorBase)sensor).ObjectId, fromTime, toTime);
            }

            foreach (var srcInterval in mList3)
            {
                switch (srcInterval.IntervalType)
                {
                    case IntervalMonotonicity.EIntervalType.Filling:
                        if (sensor.DetectFuelFillingOnlyWhileStopped)
                        {
                            // A filling is kept only if it begins inside a stop lasting at least
                            // MinimumStayTimeout.
                            if (!mList4.Any(s => s.Duration >= sensor.MinimumStayTimeout && s.Range.WithinRange(srcInterval.BeginTime)))
                            {
                                srcInterval.IntervalType = IntervalMonotonicity.EIntervalType.Consumption;
                            }
                        }
                        break;
                    case IntervalMonotonicity.EIntervalType.Theft:
                        if (!sensor.DetectFuelTheftInMotion)
                        {
                            // A theft has a stricter test: both its BeginTime and its ToTime must
                            // lie inside the same qualifying stop.
                            if (!mList4.Any(s => s.Duration >= sensor.MinimumStayTimeout
                                && s.Range.WithinRange(srcInterval.BeginTime)
                                && s.Range.WithinRange(srcInterval.ToTime)))
                            {
                                srcInterval.IntervalType = IntervalMonotonicity.EIntervalType.Consumption;
                            }
                        }
                        break;
                    case IntervalMonotonicity.EIntervalType.Consumption:
                        break;
                    default:
                        // Any type other than the three handled above ends the whole call with an
                        // exception.
                        throw new ArgumentOutOfRangeException();
                }
            }

            // Stage 6 collapses each run of adjacent Consumption intervals into one. Filling and
            // Theft intervals, and a final entry, are added as they are. For example, Consumption,
            // Consumption, Theft, Consumption yields Consumption, Theft, Consumption.
            for (var i = 0; i < mList3.Count; i++)
            {
                m = mList3[i];

                if (m.IntervalType != IntervalMonotonicity.EIntervalType.Consumption || i + 1 >= mList3.Count)
                {
                    intervals.Add(m);
                    continue;
                }

                // A new interval collects the run and takes the type of the first member.
                var mList3Item = new IntervalMonotonicity(sensor.MinFuelUpRate, sensor.MinFuelDrainRate);
                mList3Item.Merge(m);
                mList3Item.IntervalType = m.IntervalType;

                for (var j = i + 1; j < mList3.Count; j++)
                {
                    m = mList3[j];
                    // The run ends at the first entry of another type; i is advanced to each
                    // merged entry so the outer loop continues after the run.
                    if (m.IntervalType != mList3Item.IntervalType)
                        break;

                    mList3Item.Merge(m);
                    i = j;
                }

                intervals.Add(mList3Item);
            }
        }

        /// <summary>
        /// Получить список стоянок и остановок.
        /// </summary>
        /// <param name="connection">Соединение с БД.</param>
        /// <param name="unitId">Идентификатор оборудования, по которому будет взята информация о стоянках.</param>
        /// <param name="fromTime">Начало промежутка.</param>
        /// <param name="toTime">Конец промежутка.</param>
        private static List<Reports.StopBase> GetStops(PgSqlConnection connection, int unitId, DateTime fromTime,
            DateTime toTime)
        {
            // Each row is one parking period returned by the database function
            // report_about_parkings for the given unit and window.
            var list = new List<Reports.StopBase>();
            const string sql = "SELECT p_begin_time, p_end_time FROM report_about_parkings(:unitId, :fromTime, :toTime) AS parking";

            using (var command = new PgSqlCommand(sql, connection)
            {
                CommandTimeout = CommandTimeout
            })
            {
                // Values are bound as typed parameters: an integer id and two timestamps with time
                // zone.
                command.Parameters.Add("unitId", PgSqlType.Int).Value = unitId;
                command.Parameters.Add("fromTime", PgSqlType.TimeStampTZ).Value = fromTime;
                command.Parameters.Add("toTime", PgSqlType.TimeStampTZ).Value = toTime;

                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // A missing begin or end is replaced by the matching window edge, so such
                        // a period counts as reaching fromTime or toTime.
                        list.Add(new Reports.StopBase()
                        {
                            Beginning = reader.GetNullableValue<DateTime?>("p_begin_time") ?? fromTime,
                            End = reader.GetNullableValue<DateTime?>("p_end_time") ?? toTime
                        });
                    }
                }
            }

            return list;
        }
    }
}

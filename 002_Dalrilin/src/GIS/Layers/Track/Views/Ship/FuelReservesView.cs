/*
 * Builds the fuel-reserve chart for one piece of equipment over a time interval. LoadInterval
 * picks sensors from the repository's local set, reads their data through the given connection and
 * adds line indicators to the inherited Indicators collection. Tank volume sensors are split by a
 * name fragment between the default and the second Y axis, and a total-volume sensor carries a
 * consumption counter. Starting from the total volume's first point, a calculated remainder is
 * carried forward by adding filling intervals and subtracting consumption and burner usage. Crew
 * report readings are added last and are drawn unsmoothed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Devart.Data.PostgreSql;
using Dalrilin.Domain.Repository;
using Dalrilin.Extensions;
using Dalrilin.Sensors;
using Dalrilin.Sensors.Values;

namespace Dalrilin.GIS.Layers.Track.Views.Ship
{
    /// <summary>
    /// Запасы топлива.
    /// </summary>
    public class FuelReservesView : ViewBase
    {
        /// <summary>
        /// Идентификатор вида.
        /// </summary>
        public override Guid Id
        {
            // A new Guid is parsed from the same constant on every read, so the id compares equal
            // across instances and calls.
            get { return new Guid("193DD223-286B-47A8-946B-77080C12A409"); }
        }

        /// <summary>
        /// Colours are taken by position in the name-sorted sensor lists; sensors past the end of
        /// an array get a null colour.
        /// </summary>
        private readonly Color[] _storageTankColors = new[] { Color.Yellow, Color.Gold, Color.Orange };
        private readonly Color[] _dayTankColors = new[] { Color.HotPink, Color.Pink };
        private readonly Color _crewReportColor = Color.DeepSkyBlue;
        private readonly Color _sensorColor = Color.Silver;
        private readonly Color _calculatedColor = Color.Lime;

        public FuelReservesView(long equipmentId) : base(equipmentId) { }

        /// <summary>
        /// Название вида.
        /// </summary>
        public override string Name
        {
            get { return "Запасы топлива"; }
        }

        public override void LoadInterval(ISensorUnitOfWork sensorUnitOfWork, PgSqlConnection connection, DateTime from, DateTime till)
        {
            var sensorRepository = sensorUnitOfWork.SensorRepository;

            // Only the first matching crew-report sensor whose metrics contain "м³" is used.
            var crewReport = sensorRepository.GetLocal()
                .OfType<AnalogSensor>()
                .FirstOrDefault(s => s.AnalogSensorGroup?.Name == "Отчет экипажа" && s.Metrics.Contains("м³"));
            var crewReportInTons = sensorRepository.GetLocal()
                .OfType<AnalogSensor>()
                .FirstOrDefault(s => s.AnalogSensorGroup?.Name == "Отчет экипажа" && s.Metrics.Contains("т"));
            // One total-volume sensor is taken as is. With several, the first whose first item has
            // "м³" in its lower-cased metrics is taken. With none, or no such match, the total and
            // calculated lines are skipped.
            TotalVolumeOfFuelSensor totalVolumeOfFuel = null;
            var totalVolumeOfFuelSensors = sensorRepository.GetLocal().OfType<TotalVolumeOfFuelSensor>().ToList();
            if (totalVolumeOfFuelSensors.Count == 1)
                totalVolumeOfFuel = totalVolumeOfFuelSensors[0];
            else if (totalVolumeOfFuelSensors.Count > 1)
                totalVolumeOfFuel = totalVolumeOfFuelSensors.FirstOrDefault(s => s.Items.FirstOrDefault()?.Metrics.ToLower().Contains("м³") ?? false);
            // Volume sensors in "м³" are split by whether their lower-cased name contains "расх".
            // Those without it go to the default axis, and the rest go to the second axis below.
            var valveSensors = sensorRepository.GetLocal()
                .OfType<FuelVolumeSensor>()
                .Where(s => s.Metrics.Contains("м³") && !s.Name.ToLower().Contains("расх"))
                .OrderBy(s => s.Name)
                .ToList();
            var waterSensors = sensorRepository.GetLocal()
                .OfType<FuelVolumeSensor>()
                .Where(s => s.Metrics.Contains("м³") && s.Name.ToLower().Contains("расх"))
                .OrderBy(s => s.Name)
                .ToList();
            var fuelConsumptionSensors = sensorRepository.GetLocal().OfType<FuelConsumptionSensor>().ToList();
            // Only burners in the "Бойлеры" group count toward the calculated remainder.
            var burnerSensors = sensorRepository.GetLocal().OfType<BurnerSensor>().Where(s => s.DigitalSensorGroup?.Name == "Бойлеры").OrderBy(s => s.Name).ToList();

            for (var i = 0; i < valveSensors.Count; ++i)
            {
                var sensor = valveSensors[i];
                // The format pads the value to width 3 + precision. For example, precision 2 and
                // "м³" give "{0,5:F2} м³".
                var valveIndicator = new LineIndicator(sensor.Name)
                {
                    Color = i < _storageTankColors.Length ? _storageTankColors[i] : (Color?)null,
                    Metrics = sensor.Metrics,
                    Format = $"{{0,{3 + sensor.Precision}:F{sensor.Precision}}} {sensor.Metrics}"
                };
                List<AnalogValue> values;
                List<IntervalMonotonicity> fuelIntervals;
                sensor.GetVolumeData(connection, from, till, out values, out fuelIntervals);
                ProcessValues(values, from, till);
                // The line is plotted from SmoothedValue, not the raw Value.
                valveIndicator.Values.AddRange(values.Select(v => new ValueBase(v.Time, v.SmoothedValue)));
                Indicators.Add(valveIndicator);
            }

            for (var i = 0; i < waterSensors.Count; ++i)
            {
                var sensor = waterSensors[i];
                // YAxis = 1 puts these lines on the second axis, apart from the first group.
                var waterIndicator = new LineIndicator(sensor.Name)
                {
                    Color = i < _dayTankColors.Length ? _dayTankColors[i] : (Color?)null,
                    Metrics = sensor.Metrics,
                    Format = $"{{0,{3 + sensor.Precision}:F{sensor.Precision}}} {sensor.Metrics}",
                    YAxis = 1
                };
                List<AnalogValue> values;
                List<IntervalMonotonicity> fuelIntervals;
                sensor.GetVolumeData(connection, from, till, out values, out fuelIntervals);
                ProcessValues(values, from, till);
                waterIndicator.Values.AddRange(values.Select(v => new ValueBase(v.Time, v.SmoothedValue)));
                Indicators.Add(waterIndicator);
            }

            if (totalVolumeOfFuel != null)
            {
                var metrics = totalVolumeOfFuel.Items.First().Metrics;
                var precision = totalVolumeOfFuel.Items.First().Precision;
                var totalVolumeIndicator = new LineIndicator(totalVolumeOfFuel.Name)
                {
                    Color = _sensorColor,
                    Metrics = metrics,
                    Format = $"{{0,{3 + precision}:F{precision}}} {metrics}"
                };
                List<AnalogValue> totalVolumeValues;
                List<IntervalMonotonicity> fuelIntervals;
                totalVolumeOfFuel.GetVolumeData(connection, from, till, out totalVolumeValues, out fuelIntervals);
                ProcessValues(totalVolumeValues, from, till);
                totalVolumeIndicator.Values.AddRange(totalVolumeValues.Select(v => new ValueBase(v.Time, v.SmoothedValue)));
                // The counter is the sum of the interval values that GetVolumeData marked as
                // consumption.
                totalVolumeIndicator.Counter = fuelIntervals.Where(i => i.IntervalType == IntervalMonotonicity.EIntervalType.Consumption).Sum(i => i.Value);
                totalVolumeIndicator.CounterMetrics = metrics;
                Indicators.Add(totalVolumeIndicator);

                // Without a first total volume there is no starting point for the calculated
                // remainder, so it is skipped.
                if (totalVolumeValues.Count > 0)
                {
                // The first total-volume sample seeds the remainder with its raw Value, not the
                // smoothed one.
                var calculatedValues = new List<ValueBase> { totalVolumeValues.First() };
                var calculatedValue = calculatedValues.First().Value;
                // Consumption sensor readings are turned into steps from the previous reading. The
                // first reading of each sensor yields 0, so only the growth within the interval is
                // counted.
                var consumptions = fuelConsumptionSensors.SelectMany(s => s.GetDbValues(connection, from, till).SelectWithPrev((cur, prev, isFirst) => new ValueBase
                {
                    Time = cur.Time,
                    Value = isFirst ? 0.0 : cur.Value - prev.Value
                })).ToList();
                // Each burner run becomes one event at its end time, equal to its duration in
                // hours times the sensor's Output.
                var burned = burnerSensors.SelectMany(s => s.GetRanges(connection, from, till).Select(p => new ValueBase(p.UpperBound, (p.UpperBound - p.LowerBound).TotalHours * s.Output))).ToList();
                var events = new List<ValueBase>(consumptions);
                events.AddRange(burned);
                // Events from all sources that share a timestamp are summed into one, and the list
                // is sorted by time.
                events = events.GroupBy(v => v.Time).OrderBy(v => v.Key).Select(g => new ValueBase(g.Key, g.Sum(v => v.Value))).ToList();
                // Filling intervals are consumed in order. currentIntervalIndex is the one being
                // tracked (-1 if none), and lastIntervalValue is how much of it has already been
                // added.
                var intervals = fuelIntervals.Where(i => i.IntervalType == IntervalMonotonicity.EIntervalType.Filling).ToArray();
                var currentIntervalIndex = intervals.Any() ? 0 : -1;
                var lastIntervalValue = 0.0;
                foreach (var ev in events)
                {
                    if (currentIntervalIndex >= 0 && currentIntervalIndex < intervals.Length)
                    {
                        var interval = intervals[currentIntervalIndex];
                        // Once an event reaches the interval's end, the rest of the filling is
                        // added, and the next interval is taken. Only one interval advances per
                        // event, and filling after the last event is not added.
                        if (interval.ToTime <= ev.Time)
                        {
                            var minutes = ((ev.Time < interval.ToTime ? ev.Time : interval.ToTime) - interval.FromTime).TotalMinutes;
                            var calculatedInterval = interval.Value / (interval.ToTime - interval.FromTime).TotalMinutes * minutes;
                            calculatedValue += calculatedInterval - lastIntervalValue;
                            lastIntervalValue = 0.0;
                            ++currentIntervalIndex;
                        }
                        else if (interval.FromTime <= ev.Time)
                        {
                            // An event inside a filling adds a pro-rata share minus what was
                            // already added. For example, 10 over 10:00–10:40 adds 2.5 at 10:10, 5
                            // more at 10:30, and the last 2.5 at any event from 10:40 on.
                            var minutes = ((ev.Time < interval.ToTime ? ev.Time : interval.ToTime) - interval.FromTime).TotalMinutes;
                            var calculatedInterval = interval.Value / (interval.ToTime - interval.FromTime).TotalMinutes * minutes;
                            calculatedValue += calculatedInterval - lastIntervalValue;
                            lastIntervalValue = calculatedInterval;
                        }
                    }
                    // Event values are divided by 1000 before being taken off the remainder.
                    // Events before the current interval starts only subtract.
                    calculatedValue -= ev.Value / 1000.0;
                    calculatedValues.Add(new ValueBase(ev.Time, calculatedValue));
                }

                // The calculated line appears only with at least one consumption sensor; burner
                // events alone do not produce it.
                if (fuelConsumptionSensors.Any())
                {
                    var calculatedIndicator = new LineIndicator("Расчетный остаток")
                    {
                        Color = _calculatedColor,
                        Metrics = metrics,
                        Format = $"{{0,{3 + precision}:F{precision}}} {metrics}"
                    };
                    calculatedIndicator.Values.AddRange(calculatedValues.Select(v => new ValueBase(v.Time, v.Value)));
                    // The counter is the negated sum of all events, scaled by the same 1/1000 as
                    // the remainder.
                    calculatedIndicator.Counter = -events.Sum(v => v.Value) / 1000.0;
                    calculatedIndicator.CounterMetrics = metrics;
                    Indicators.Add(calculatedIndicator);
                }
                }
            }

            // Показания судового журнала
            if (crewReport != null)
            {
                var crewReportIndicator = new LineIndicator(crewReport.Name)
                {
                    Color = _crewReportColor,
                    Metrics = crewReport.Metrics,
                    Format = $"{{0,{3 + crewReport.Precision}:F{crewReport.Precision}}} {crewReport.Metrics}"
                };
                // Crew report values are read directly and plotted from their raw Value after
                // ProcessValues.
                var crewReportValues = crewReport.GetAnalogValues(connection, from, till);
                ProcessValues(crewReportValues, from, till);
                crewReportIndicator.Values.AddRange(crewReportValues.Select(v => new ValueBase(v.Time, v.Value)));
                Indicators.Add(crewReportIndicator);
            }
        }
    }
}

/*
 * Charts the analog load sensors in the "Генераторы" group, one line each, ordered by name. Each
 * line's counter is the running hours of the digital sensor with the same name. Once at least one
 * line exists, a thicker silver aggregate line is added. Its points are built from every line's
 * latest value at each timestamp. Its counter adds up the fuel consumption of the sensors whose
 * names match the indicators. Digital and fuel sensors are tied to analog ones only through
 * identical names.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Dalrilin.Domain.Repository;
using Dalrilin.Extensions;
using Dalrilin.Sensors;
using Dalrilin.Sensors.Values;

using Devart.Data.PostgreSql;

namespace Dalrilin.GIS.Layers.Track.Views.Ship
{
    public class AuxiliaryEnginesView : ViewBase
    {
        public override Guid Id
        {
            get { return new Guid("51C11C82-94D2-44DF-A5A3-7CE7DC3C0591"); }
        }

        public override string Name
        {
            get { return "Генераторы"; }
        }

        readonly Color[] _auxColors = new Color[] { Color.Lime, Color.Gold, Color.DeepSkyBlue };
        readonly Color _aggregateColor = Color.Silver;

        public AuxiliaryEnginesView(long equipmentId)
            : base(equipmentId)
        {
        }

        public override void LoadInterval(ISensorUnitOfWork sensorUnitOfWork, PgSqlConnection connection, DateTime from, DateTime till)
        {
            ISensorRepository sensorRepository = sensorUnitOfWork.SensorRepository;

            // Both lists are sorted by name, and the analog sensors set the line order and colour
            // index; a fourth or later sensor gets a null colour.
            List<AnalogSensor> analogSensors = sensorRepository.GetLocal().OfType<AnalogSensor>().Where(s => s.AnalogSensorGroup?.Name == "Генераторы").OrderBy(s => s.Name).ToList();
            List<DigitalSensor> digitalSensors = sensorRepository.GetLocal().OfType<DigitalSensor>().Where(s => s.DigitalSensorGroup?.Name == "Генераторы").OrderBy(s => s.Name).ToList();
            List<FuelConsumptionSensor> fuelConsumptionSensors = sensorRepository.GetLocal().OfType<FuelConsumptionSensor>().ToList();

            for (int i = 0; i < analogSensors.Count; i++)
            {
                AnalogSensor sensor = analogSensors[i];

                LineIndicator indicator = new LineIndicator(sensor.Name)
                {
                    Color = i < _auxColors.Length ? _auxColors[i] : (Color?)null,
                    Metrics = sensor.Metrics,
                    Format = string.Format("{{0,{0}:F{1}}} {2}", 3 + sensor.Precision, sensor.Precision, sensor.Metrics)
                };

                // Unlike the fuel view, these lines plot the raw Value after ProcessValues, not a
                // smoothed one.
                List<AnalogValue> analogValues = sensor.GetAnalogValues(connection, from, till);

                ProcessValues(analogValues, from, till);

                indicator.Values.AddRange(analogValues.Select(v => new ValueBase(v.Time, v.Value)));

                // With no same-named digital sensor, the counter and its unit are left unset for
                // that line.
                DigitalSensor digitalSensor = digitalSensors.FirstOrDefault(s => s.Name == sensor.Name);
                if (digitalSensor != null)
                {
                    indicator.Counter = digitalSensor.GetRanges(connection, from, till)
                        .SumEx(r => (r.UpperBound - r.LowerBound).TotalHours)
                        ;

                    indicator.CounterMetrics = "час";
                }

                Indicators.Add(indicator);
            }

            // The aggregate is built only when at least one indicator is already present.
            if (Indicators.Any())
            {
                // Metrics and Format are copied from the first line indicator, so the aggregate is
                // shown in that sensor's unit. Its counter is in litres, while each per-sensor
                // counter is in hours.
                LineIndicator aggregate = new LineIndicator("Нагрузка суммарная")
                {
                    Color = _aggregateColor,
                    Width = 3,
                    Metrics = Indicators.OfType<LineIndicator>().First().Metrics,
                    Format = Indicators.OfType<LineIndicator>().First().Format,
                    CounterMetrics = "л"
                };

                // Every timestamp from every line is visited in order. A time that occurs on
                // several lines is visited once per occurrence.
                foreach (DateTime time in Indicators.OfType<LineIndicator>().SelectMany(i => i.Values).Select(v => v.Time).OrderBy(t => t))
                {
                    // For each line, the value in force at the timestamp is its last point at or
                    // before it. A line with no point yet yields null. Example: line A has
                    // (10:00,50) and (10:10,60), and line B has (10:05,30). At 10:10 the inputs to
                    // SumEx are 60 from A and 30 from B.
                    double? value = Indicators.OfType<LineIndicator>().Select(i => i.Values).SumEx(i => i.OrderBy(v => v.Time).TakeWhile(v => v.Time <= time).Select(v => new { Value = v.Value }).LastOrDefault()?.Value);
                    aggregate.Values.Add(new ValueBase(time, value.Value));
                }

                // The aggregate is not yet in Indicators here, so only the per-sensor lines are
                // matched by name to fuel consumption sensors.
                foreach (IndicatorBase indicator in Indicators)
                {
                    FuelConsumptionSensor f = fuelConsumptionSensors.FirstOrDefault(s => s.Name == indicator.Name);

                    double? consumption = f?.GetConsumption(connection, from, till);

                    // The counter starts from the first consumption that is not null and adds the
                    // later ones. If no sensor matches, it stays null.
                    if (consumption != null)
                    {
                        if (aggregate.Counter != null)
                        {
                            aggregate.Counter += consumption;
                        }
                        else
                        {
                            aggregate.Counter = consumption;
                        }
                    }
                }

                // The aggregate is added last, so it is drawn after the sensor lines and is not
                // counted in its own sums.
                Indicators.Add(aggregate);
            }
        }
    }
}

/*
 * Builds the main-engine chart for one piece of equipment over a time interval. LoadInterval sorts
 * analog sensors from the local repository into groups by group name. It adds one LineIndicator
 * per RPM sensor, then per shaft sensor, both on Y axis 0, then per main-engine sensor on Y axis
 * 1, each filled with raw values after ProcessValues. Digital sensors of the main-engine group and
 * fuel consumption sensors are never plotted themselves. Matched by exact name to a plotted line,
 * they only set its counter: summed running hours for RPM and shaft lines, and reported
 * consumption, labelled "л", for main-engine lines.
 */
using Devart.Data.PostgreSql;
using Dalrilin.Domain.Repository;
using Dalrilin.Extensions;
using Dalrilin.Sensors;
using Dalrilin.Sensors.Values;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Dalrilin.GIS.Layers.Track.Views.Ship
{
    public class MainEnginesView : ViewBase
    {
        /// <summary>
        /// Shared by the RPM and shaft loops, which each restart at index 0, so the first RPM line
        /// and the first shaft line are both deep sky blue; a third sensor in either group gets
        /// null.
        /// </summary>
        private readonly Color[] _shaftColors = new Color[]
        {
            Color.DeepSkyBlue,
            Color.Aqua,            
        };

        /// <summary>
        /// Main-engine lines: the first is orange, the second yellow, and later ones null.
        /// </summary>
        private readonly Color[] _meColors = new Color[]
        {
            Color.Orange,
            Color.Yellow,
        };

        public override Guid Id { get; } = new Guid("10DC88A7-B15D-44B9-B4F9-76F7F7AD2383");

        public override string Name { get; } = "Главные двигатели";

        public MainEnginesView(long equipmentId)
            : base(equipmentId)
        {
        }

        public override void LoadInterval(ISensorUnitOfWork sensorUnitOfWork, PgSqlConnection connection, DateTime from, DateTime till)
        {
            var sensorRepository = sensorUnitOfWork.SensorRepository;
            
            // No Visible filter is applied here, so sensors with Visible false are plotted too.
            var shaftSensors = sensorRepository.GetLocal().OfType<AnalogSensor>().Where(s => s.AnalogSensorGroup?.Name == "Гребные валы").OrderBy(s => s.Name).ToList();
            var rpmSensors = sensorRepository.GetLocal().OfType<AnalogSensor>().Where(s => s.AnalogSensorGroup?.Name == "Обороты КВ").OrderBy(s => s.Name).ToList();
            var meSensors = sensorRepository.GetLocal().OfType<AnalogSensor>().Where(s => s.AnalogSensorGroup?.Name == "Главные двигатели").OrderBy(s => s.Name).ToList();

            var digitalSensors = sensorRepository.GetLocal().OfType<DigitalSensor>().Where(s => s.DigitalSensorGroup?.Name == "Главные двигатели").OrderBy(s => s.Name).ToList();

            // Fuel consumption sensors are taken regardless of group; only those whose name equals
            // a main-engine sensor's name are ever used.
            var fuelConsumptionSensors = sensorRepository.GetLocal().OfType<FuelConsumptionSensor>().ToList();
            
            for (var i = 0; i < rpmSensors.Count; i++)
            {
                var sensor = rpmSensors[i];

                var indicator = new LineIndicator(sensor.Name)
                {
                    Color = i < _shaftColors.Length ? _shaftColors[i] : (Color?)null,
                    Metrics = sensor.Metrics,
                    Format = $"{{0,{3 + sensor.Precision}:F{sensor.Precision}}} {sensor.Metrics}",
                    YAxis = 0
                };

                var values = sensor.GetAnalogValues(connection, from, till);
                ProcessValues(values, from, till);

                // This view plots the raw Value, not SmoothedValue.
                indicator.Values.AddRange(values.Select(v => new ValueBase(v.Time, v.Value)));

                // A digital sensor feeds this line only on an exact name match; if several match,
                // the first in the name-sorted list is used, and with none the line has no
                // counter.
                var digitalSensor = digitalSensors.FirstOrDefault(s => s.Name == sensor.Name);

                if (digitalSensor != null)
                {
                    // Running hours are the summed lengths of the digital sensor's ranges within
                    // the interval; ranges 08:00–10:30 and 14:00–15:00 give 2.5 + 1 = 3.5 hours.
                    var hours = digitalSensor.GetRanges(connection, from, till).SumEx(r => (r.UpperBound - r.LowerBound).TotalHours);

                    indicator.Counter = hours;
                    indicator.CounterMetrics = "час";
                }

                Indicators.Add(indicator);
            }

            // Shaft lines repeat the RPM logic, including the hour counter, on the same axis and
            // color list.
            for (var i = 0; i < shaftSensors.Count; i++)
            {
                var sensor = shaftSensors[i];

                var indicator = new LineIndicator(sensor.Name)
                {
                    Color = i < _shaftColors.Length ? _shaftColors[i] : (Color?)null,
                    Metrics = sensor.Metrics,
                    Format = $"{{0,{3 + sensor.Precision}:F{sensor.Precision}}} {sensor.Metrics}",
                    YAxis = 0
                };

                var values = sensor.GetAnalogValues(connection, from, till);
                ProcessValues(values, from, till);

                indicator.Values.AddRange(values.Select(v => new ValueBase(v.Time, v.Value)));

                var digitalSensor = digitalSensors.FirstOrDefault(s => s.Name == sensor.Name);

                if (digitalSensor != null)
                {
                    var hours = digitalSensor.GetRanges(connection, from, till).SumEx(r => (r.UpperBound - r.LowerBound).TotalHours);

                    indicator.Counter = hours;
                    indicator.CounterMetrics = "час";
                }

                Indicators.Add(indicator);
            }

            for (var i = 0; i < meSensors.Count; i++)
            {
                var sensor = meSensors[i];

                var indicator = new LineIndicator(sensor.Name)
                {
                    Color = i < _meColors.Length ? _meColors[i] : (Color?)null,
                    Metrics = sensor.Metrics,
                    Format = $"{{0,{3 + sensor.Precision}:F{sensor.Precision}}} {sensor.Metrics}",
                    YAxis = 1
                };

                var analogValues = sensor.GetAnalogValues(connection, from, till);
                var loadAnalogValues = new List<AnalogValue>();

                // Every zero reading is followed by an extra zero point one minute later, so a 0
                // at 12:00 yields points at 12:00 and 12:01, both 0; non-zero readings are copied
                // as they are.
                foreach(var value in analogValues)
                {
                    loadAnalogValues.Add(value);

                    if(value.Value == 0)
                        loadAnalogValues.Add(new AnalogValue { Time = value.Time.AddMinutes(1), Value = 0 });
                }

                // ProcessValues and the indicator both receive the padded list, not the original
                // readings.
                ProcessValues(loadAnalogValues, from, till);
                
                indicator.Values.AddRange(loadAnalogValues.Select(v => new ValueBase(v.Time, v.Value)));

                var fuelConsumptionSensor = fuelConsumptionSensors.FirstOrDefault(s => s.Name == sensor.Name);

                if(fuelConsumptionSensor != null)
                {
                    // The counter is the consumption the same-named fuel sensor reports for this
                    // interval; without such a sensor the line has no counter.
                    var consumption = fuelConsumptionSensor.GetConsumption(connection, from, till);

                    indicator.Counter = consumption;
                    indicator.CounterMetrics = "л";
                }

                Indicators.Add(indicator);
            }
        }
    }
}

/*
 * Builds the reefer "zone 1" chart: temperature lines for the Zone1 sensor group and for logger
 * sensors, plus strip bands for the unit, the engine and the door. LoadInterval first selects
 * every sensor from the repository's local cache. It then adds the zone lines, then the logger
 * lines, then the strips for unit, engine and door in that order. Each strip is added only if its
 * sensor was found. Temperature lines use a fixed unit and precision instead of the sensor's own.
 */
namespace Dalrilin.GIS.Layers.Track.Views.Reefer
{
    using System;
    using Devart.Data.PostgreSql;
    using Dalrilin.Domain.Repository;
    using Dalrilin.Extensions;
    using Dalrilin.Sensors;
    using System.Linq;
    using System.Drawing;

    public class Zone1View : ViewBase 
    {
        public override string Name
        {
            get
            {
                return "ХОУ - зона 1";
            }
        }

        private readonly Color[] _zone1Colors = new[] { Color.Lime, Color.Orange, Color.DeepSkyBlue, Color.Blue };
        private readonly Color[] _loggerColors = new[] { Color.HotPink, Color.Pink };

        /// <summary>
        /// Alpha 120 of 255 makes the strip bands semi-transparent.
        /// </summary>
        private readonly Color _tpuColor = Color.FromArgb(120, Color.Green);
        private readonly Color _doorColor = Color.FromArgb(120, Color.Red);
        private readonly Color _engineColor = Color.FromArgb(120, Color.Orange);

        public override Guid Id { get; } = new Guid("78d16758-2f16-4324-aa7b-4dd38789b364");

        public Zone1View(long equipmentId) : base(equipmentId)
        {
        }

        public override void LoadInterval(ISensorUnitOfWork sensorUnitOfWork, PgSqlConnection connection, DateTime from, DateTime till)
        {
            var sensorRepository = sensorUnitOfWork.SensorRepository;

            // A sensor with no group yields null through ?. and is excluded. Ordering by
            // NumberOfTheSensor makes the colors follow the sensor number.
            var zone1Sensors = sensorRepository.GetLocal()
                .OfType<TemperatureSensor>()
                .Where(s => s.Visible && s.AnalogSensorGroup?.Name == "Zone1")
                .OrderBy(s => s.NumberOfTheSensor)
                .ToList();

            var loggerSensors = sensorRepository.GetLocal()
                .OfType<TemperatureSensor>()
                .Where(s => s.Visible && s.AnalogSensorGroup?.Name == "LoggerSensors")
                .OrderBy(s => s.Name)
                .ToList();

            // This takes the first visible digital sensor whose name lowercases to "установка"
            // using the current culture. It is null when none exists, and then the unit strip is
            // skipped.
            var tpuSensor = sensorRepository.GetLocal().OfType<DigitalSensor>().FirstOrDefault(s => s.Visible && s.Name.ToLower().Equals("установка"));
            // The engine sensor is the first EngineSensor found, with no Visible or name check.
            var engineSensor = sensorRepository.GetLocal().OfType<EngineSensor>().FirstOrDefault();
            var doorSensor = sensorRepository.GetLocal().OfType<DigitalSensor>().FirstOrDefault(s => s.Visible && s.Name.ToLower().Equals("дверь"));


            for (var i = 0; i < zone1Sensors.Count; i++)
            {
                // With precision 1 the format becomes "{0,4:F1} °C".
                const string metrics = "°C";
                const int precision = 1;
                var zone1Sensor = zone1Sensors[i];

                var zone1Indicator = new LineIndicator(zone1Sensor.Name)
                {
                    Color = i < _zone1Colors.Length? _zone1Colors[i]: default(Color?),
                    Metrics = metrics,
                    Format = string.Format("{{0,{0}:F{1}}} {2}", 3 + precision, precision, metrics),
                    YAxis = 0
                };

                var values = zone1Sensor.GetAnalogValues(connection, from, till);
                ProcessValues(values, from, till);
                zone1Indicator.Values.AddRange(values.Select(v => new Dalrilin.Sensors.Values.ValueBase(v.Time, v.SmoothedValue)));
                Indicators.Add(zone1Indicator);
            }

            for (var i = 0; i < loggerSensors.Count; i++)
            {
                const string metrics = "°C";
                const int precision = 1;
                var loggerSensor = loggerSensors[i];

                var loggerIndicator = new LineIndicator(loggerSensor.Name)
                {
                    Color = i < _loggerColors.Length ? _loggerColors[i] : default(Color?),
                    Metrics = metrics,
                    Format = string.Format("{{0,{0}:F{1}}} {2}", 3 + precision, precision, metrics),
                    YAxis = 0
                };

                var values = loggerSensor.GetAnalogValues(connection, from, till);
                ProcessValues(values, from, till);
                loggerIndicator.Values.AddRange(values.Select(v => new Dalrilin.Sensors.Values.ValueBase(v.Time, v.SmoothedValue)));
                Indicators.Add(loggerIndicator);
            }

            if (tpuSensor != null)
            {
                var indicator = new StripLineIndicator(tpuSensor.Name)
                {
                    Color = _tpuColor
                };

                var ranges = tpuSensor.GetRanges(connection, from, till);
                indicator.Values.AddRange(ranges);

                // The counter totals the length of every range in hours: ranges of 08:00–10:30 and
                // 12:00–12:15 give 2.5 + 0.25 = 2.75 час.
                indicator.Counter = ranges.SumEx(r => (r.UpperBound - r.LowerBound).TotalHours);
                indicator.CounterMetrics = "час";

                Indicators.Add(indicator);
            }

            if (engineSensor != null)
            {
                var indicator = new StripLineIndicator(engineSensor.Name)
                {
                    Color = _engineColor
                };

                var ranges = engineSensor.GetRanges(connection, from, till);
                indicator.Values.AddRange(ranges);

                // Engine on-time is totaled in the same way as the unit's.
                indicator.Counter = ranges.SumEx(r => (r.UpperBound - r.LowerBound).TotalHours);
                indicator.CounterMetrics = "час";

                Indicators.Add(indicator);
            }

            if (doorSensor != null)
            {
                var indicator = new StripLineIndicator(doorSensor.Name)
                {
                    Color = _doorColor
                };

                var ranges = doorSensor.GetRanges(connection, from, till);
                indicator.Values.AddRange(ranges);

                // The door strip shows only the ranges and carries no counter.
                Indicators.Add(indicator);
            }
        }
    }
}

/*
 * Builds the chart indicators of a tank-volume view for one equipment over a time interval, from
 * the locally loaded sensors. Each visible volume sensor becomes a line of smoothed values plus a
 * consumption total. Each visible density sensor becomes a line on a separate Y axis, and each
 * visible or engine digital sensor becomes a strip of its ranges with a total in hours. Within
 * each group sensors are sorted by name and colored by position.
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
using DigitalValue = Dalrilin.Domain.Model.Range<System.DateTime>;

namespace Dalrilin.GIS.Layers.Track.Views.OilDepot
{
    public class TankVolumeView : ViewBase
    {
        /// <summary>
        /// Sensors are selected by exact Metrics text; both the superscript and the plain-digit
        /// spellings of cubic units are accepted.
        /// </summary>
        private static readonly string[] VolumeMetrics = new[] {"л", "м³", "м3"};
        private static readonly string[] DensityMetrics = new[] {"кг/м³", "кг/м3"};

        public override Guid Id => new Guid("92d82502-f450-4da6-a5af-ea6aed2d1488");

        public override string Name => "Резервуары - объём";

        private static readonly Color[] TankVolumeColors =
            new[] {Color.Yellow, Color.Gold, Color.Orange, Color.Brown};

        private static readonly Color[] DensityColors =
            new[] {Color.Aquamarine, Color.Aqua, Color.DeepSkyBlue, Color.Blue};

        public TankVolumeView(long equipmentId)
            : base(equipmentId)
        {
        }

        public override void LoadInterval(ISensorUnitOfWork sensorUnitOfWork, PgSqlConnection connection, DateTime from,
            DateTime till)
        {
            var sensorRepository = sensorUnitOfWork.SensorRepository;
            var volumeSensors = sensorRepository.GetLocal().OfType<FuelVolumeSensor>()
                .Where(sensor => sensor.Visible && VolumeMetrics.Contains(sensor.Metrics))
                .OrderBy(sensor => sensor.Name).ToList();
            var densitySensors = sensorRepository.GetLocal().OfType<AnalogSensor>()
                .Where(sensor => sensor.Visible && DensityMetrics.Contains(sensor.Metrics))
                .OrderBy(sensor => sensor.Name).ToList();
            // Engine sensors are included even when hidden.
            var digitalSensors = sensorRepository.GetLocal().OfType<DigitalSensor>()
                .Where(sensor => sensor.Visible || sensor is EngineSensor)
                .OrderBy(sensor => sensor.Name).ToList();

            for (int i = 0; i < volumeSensors.Count; i++)
            {
                var sensor = volumeSensors[i];
                List<AnalogValue> analogResultsList;
                List<IntervalMonotonicity> intervalsMonotonicity;
                // Only the first four sensors get a palette color and later ones get null. Format
                // gives a width of 3 + Precision and Precision decimals, e.g. Precision 2 with
                // metrics л yields {0,5:F2} л.
                var indicator = new LineIndicator(sensor.Name)
                {
                    Color = i < TankVolumeColors.Length ? TankVolumeColors[i] : (Color?) null,
                    Metrics = sensor.Metrics,
                    Format = string.Format("{{0,{0}:F{1}}} {2}", 3 + sensor.Precision, sensor.Precision,
                        sensor.Metrics),
                };
                sensor.GetVolumeData(connection, from, till, out analogResultsList, out intervalsMonotonicity);
                ProcessValues(analogResultsList, from, till);
                // The line plots SmoothedValue rather than a raw reading.
                indicator.Values.AddRange(analogResultsList.Select(v => new ValueBase(v.Time, v.SmoothedValue)));
                // Only consumption intervals count, e.g. consumption intervals of 120 and 30 give
                // 150 in the sensor's metrics; other interval types are left out.
                indicator.Counter = intervalsMonotonicity
                    .Where(interval => interval.IntervalType == IntervalMonotonicity.EIntervalType.Consumption)
                    .Sum(interval => interval.Value);
                indicator.CounterMetrics = sensor.Metrics;
                Indicators.Add(indicator);
            }

            for (int i = 0; i < densitySensors.Count; i++)
            {
                var sensor = densitySensors[i];
                var indicator = new LineIndicator(sensor.Name)
                {
                    Color = i < DensityColors.Length ? DensityColors[i] : (Color?) null,
                    Metrics = sensor.Metrics,
                    Format = string.Format("{{0,{0}:F{1}}} {2}", 3 + sensor.Precision, sensor.Precision,
                        sensor.Metrics),
                    YAxis = 1,
                };
                var analogResultsList = sensor.GetAnalogValues(connection, from, till, null);
                ProcessValues(analogResultsList, from, till);
                indicator.Values.AddRange(analogResultsList.Select(v => new ValueBase(v.Time, v.SmoothedValue)));
                Indicators.Add(indicator);
            }

            for (int i = 0; i < digitalSensors.Count; i++)
            {
                var sensor = digitalSensors[i];
                // Digital sensors take colors by position from the DefaultColors palette, with
                // null past its end.
                var indicator = new StripLineIndicator(sensor.Name)
                {
                    Color = i < DefaultColors.Length ? DefaultColors[i] : (Color?) null,
                };
                var ranges = sensor.GetRanges(connection, from, till);
                indicator.Values.AddRange(ranges);
                // Each range contributes its length in hours, e.g. 08:00 to 10:30 gives 2.5, and
                // SumEx combines these into the counter.
                var counter = ranges.SumEx(r => (r.UpperBound - r.LowerBound).TotalHours);
                indicator.Counter = counter;
                indicator.CounterMetrics = "час";
                Indicators.Add(indicator);
            }
        }
    }
}

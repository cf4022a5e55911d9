/*
 * Builds the fuel chart for one boat track interval from the first total-volume sensor already
 * loaded in the unit of work. It draws that sensor's smoothed volume as a line. Its counter is the
 * sum of the intervals marked as consumption. It then asks GetEstimatedVolumeIndicator for a
 * second, calculated line from the same volume data and the fuel consumption sensors. When no
 * total-volume sensor is loaded, no indicator is added.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Dalrilin.Domain.Repository;
using Dalrilin.Sensors;
using Dalrilin.Sensors.Values;

using Devart.Data.PostgreSql;
using System.Drawing;

namespace Dalrilin.GIS.Layers.Track.Views.Boat
{
    public class BoatFuelView : ViewBase
    {
        public override Guid Id { get { return new Guid("B9356B6D-717B-4557-963D-693B4C8F2E81"); } }

        public override string Name { get { return "Топливо"; } }

        /// <summary>
        /// Silver marks the line read from the volume sensor and lime marks the calculated
        /// estimate, so the two can be told apart on one chart.
        /// </summary>
        private readonly Color _sensorColor = Color.Silver,
            _calculatedColor = Color.Lime;

        public BoatFuelView(long equipmentId)
            : base(equipmentId)
        {
        }

        public override void LoadInterval(ISensorUnitOfWork sensorUnitOfWork, PgSqlConnection connection, DateTime from, DateTime till)
        {
            ISensorRepository sensorRepository = sensorUnitOfWork.SensorRepository;

            // GetLocal only sees sensors already held by the repository, and only the first
            // total-volume sensor is charted even if several are present.
            TotalVolumeOfFuelSensor totalVolumeOfFuel = sensorRepository.GetLocal().OfType<TotalVolumeOfFuelSensor>().FirstOrDefault();

            List<FuelConsumptionSensor> fuelConsumptionSensors = sensorRepository.GetLocal().OfType<FuelConsumptionSensor>().ToList();

            if (totalVolumeOfFuel != null)
            {
                // Metrics and precision are read from the sensor's first item and then used for
                // the whole line, its format and its counter.
                string metrics = totalVolumeOfFuel.Items.First().Metrics;
                int precision = totalVolumeOfFuel.Items.First().Precision;

                // The field width grows with precision; for precision 2 and metrics "л" the format
                // becomes "{0,5:F2} л".
                LineIndicator indicator = new LineIndicator(totalVolumeOfFuel.Name)
                {
                    Color = _sensorColor,
                    Metrics = metrics,
                    Format = string.Format("{{0,{0}:F{1}}} {2}", 3 + precision, precision, metrics)
                };

                List<AnalogValue> volumeData;
                List<IntervalMonotonicity> volumeDynamics;
                totalVolumeOfFuel.GetVolumeData(connection,
                    from, till,
                    out volumeData, out volumeDynamics,
                    9
                    );

                // ProcessValues runs on volumeData before any mapping, so both the drawn line and
                // the estimate below receive the processed list.
                ProcessValues(volumeData, from, till);

                indicator.Values.AddRange(volumeData.Select(v => new ValueBase(v.Time, v.SmoothedValue)));

                // Only Consumption intervals count toward the total, so refuelling or other
                // interval types do not change it; with no such intervals the sum is 0.
                indicator.Counter = volumeDynamics.Where(i => i.IntervalType == IntervalMonotonicity.EIntervalType.Consumption).Sum(i => i.Value);

                indicator.CounterMetrics = metrics;

                Indicators.Add(indicator);

                IndicatorBase estimatedVolumeIndicator = GetEstimatedVolumeIndicator(
                    connection,
                    from, till,
                    volumeData, volumeDynamics,
                    fuelConsumptionSensors,
                    _calculatedColor,
                    metrics, precision);

                // A null estimate leaves the chart with the measured line alone.
                if (estimatedVolumeIndicator != null)
                {
                    Indicators.Add(estimatedVolumeIndicator);
                }
            }
        }
    }
}

/*
 * Builds chart indicators for tank-farm equipment from the repository's locally cached sensors.
 * One view plots tank mass, and the other plots fuel and water levels. Each LoadInterval filters
 * sensors by type, visibility and unit, then sorts them by name. For each sensor it reads the
 * values for the from–till interval, passes them through ProcessValues and appends a LineIndicator
 * of smoothed values to Indicators. A sensor's position in the sorted list picks its color from a
 * fixed palette, so sorting keeps colors stable between loads.
 */
namespace Dalrilin.GIS.Layers.Track.Views.OilDepot
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using Devart.Data.PostgreSql;
    using Dalrilin.Domain.Repository;
    using Dalrilin.Extensions;
    using Dalrilin.Sensors;

    public class TankMassView : ViewBase
    {
        public override Guid Id => new Guid("84102E7C-609F-4242-A1C6-FB681616197A");

        public override string Name => "Резервуары - масса";

        public TankMassView(long equipmentId) : base(equipmentId)
        {
        }

        public override void LoadInterval(ISensorUnitOfWork sensorUnitOfWork, PgSqlConnection connection, DateTime from, DateTime till)
        {
            var sensorRepository = sensorUnitOfWork.SensorRepository;
            // Only visible fuel volume sensors whose Metrics exactly equals an entry of
            // MassMetrics qualify, so a unit spelled "Кг" would be left out.
            var fuelSensors = sensorRepository.GetLocal()
                .OfType<FuelVolumeSensor>()
                .Where(sensor => sensor.Visible && MassMetrics.Contains(sensor.Metrics))
                .OrderBy(sensor => sensor.Name)
                .ToList();

            for (var i = 0; i < fuelSensors.Count; i++)
            {
                var sensor = fuelSensors[i];

                var indicator = new LineIndicator(sensor.Name)
                {
                    Color = i < TankMassColors.Length? TankMassColors[i]: default(Color?),
                    Metrics = sensor.Metrics,
                    Format = string.Format("{{0,{0}:F{1}}} {2}", 3 + sensor.Precision, sensor.Precision, sensor.Metrics)
                };

                List<Dalrilin.Sensors.Values.AnalogValue> values;
                List<Dalrilin.Sensors.Values.IntervalMonotonicity> intervals;
                // Both lists are filled through out parameters: the points to plot and the
                // monotonic intervals used for the counter below.
                sensor.GetVolumeData(connection, from, till, out values, out intervals);

                ProcessValues(values, from, till);

                // Only the time and the smoothed reading of each point are carried onto the chart.
                indicator.Values.AddRange(values.Select(v => new Dalrilin.Sensors.Values.ValueBase(v.Time, v.SmoothedValue)));
                // The counter totals the Value of Consumption intervals only, and every other
                // interval type is ignored. The lambda names its parameter i1 because i is already
                // the loop index.
                indicator.Counter = intervals.Where(i1 => i1.IntervalType == Dalrilin.Sensors.Values.IntervalMonotonicity.EIntervalType.Consumption).Sum(i1 => i1.Value);
                indicator.CounterMetrics = sensor.Metrics;
                Indicators.Add(indicator);
            }
            
        }

        /// <summary>
        /// Units are matched by ordinal string equality against Metrics.
        /// </summary>
        private static readonly string[] MassMetrics = { "кг", "т" };

        private static readonly Color[] TankMassColors = { Color.Yellow, Color.Gold, Color.Orange, Color.Brown };
    }

    public class TankDepthView : ViewBase
    {
        public override Guid Id => new Guid("e168c71e-f910-4a50-9294-ccfd2b2acf23");

        public override string Name => "Резервуары - уровень";

        public TankDepthView(long equipmentId) : base(equipmentId)
        {
        }

        public override void LoadInterval(ISensorUnitOfWork sensorUnitOfWork, PgSqlConnection connection, DateTime from, DateTime till)
        {
            // Fuel levels are height sensors whose invariant-lowercased name contains neither
            // "вода" nor "воды". The query below takes the exact complement, so each visible
            // height sensor lands in exactly one group.
            var fuelSensors = sensorUnitOfWork.SensorRepository.GetLocal()
                .OfType<AnalogSensor>()
                .Where(sensor => sensor.Visible && HeightMetrics.Contains(sensor.Metrics))
                .Where(sensor=>!sensor.Name.ToLowerInvariant().Contains("вода") && !sensor.Name.ToLowerInvariant().Contains("воды"))
                .OrderBy(sensor => sensor.Name)
                .ToList();

            for (var i = 0; i < fuelSensors.Count; i++)
            {
                var sensor = fuelSensors[i];

                var indicator = new LineIndicator(sensor.Name)
                {
                    Color = i < FuelHeightColors.Length ? FuelHeightColors[i] : default(Color?),
                    Metrics = sensor.Metrics,
                    Format = string.Format("{{0,{0}:F{1}}} {2}", 3 + sensor.Precision, sensor.Precision, sensor.Metrics)
                };

                var values = sensor.GetAnalogValues(connection, from, till);
                ProcessValues(values, from, till);
                indicator.Values.AddRange(values.Select(v => new Dalrilin.Sensors.Values.ValueBase(v.Time, v.SmoothedValue)));

                Indicators.Add(indicator);
            }

            
            // Water sensors are indexed from zero again, so their colors come from their own
            // palette independently of how many fuel sensors exist.
            var waterSensors = sensorUnitOfWork.SensorRepository.GetLocal()
                .OfType<AnalogSensor>()
                .Where(sensor => sensor.Visible && HeightMetrics.Contains(sensor.Metrics))
                .Where(sensor => sensor.Name.ToLowerInvariant().Contains("вода") || sensor.Name.ToLowerInvariant().Contains("воды"))
                .OrderBy(sensor => sensor.Name)
                .ToList();

            for (var i = 0; i < waterSensors.Count; i++)
            {
                var sensor = waterSensors[i];

                var indicator = new LineIndicator(sensor.Name)
                {
                    Color = i < WaterHeightColors.Length ? WaterHeightColors[i] : default(Color?),
                    Metrics = sensor.Metrics,
                    Format = string.Format("{{0,{0}:F{1}}} {2}", 3 + sensor.Precision, sensor.Precision, sensor.Metrics),
                    YAxis = 1
                };

                var values = sensor.GetAnalogValues(connection, from, till);
                ProcessValues(values, from, till);
                indicator.Values.AddRange(values.Select(v => new Dalrilin.Sensors.Values.ValueBase(v.Time, v.SmoothedValue)));
                Indicators.Add(indicator);
            }
            
        }

        /// <summary>
        /// Any of the three length units qualifies, and each line keeps its own sensor's unit in
        /// Metrics and Format.
        /// </summary>
        private static readonly string[] HeightMetrics = { "мм", "см", "м" };

        private static readonly Color[] FuelHeightColors = { Color.Yellow, Color.Gold, Color.Orange, Color.Brown };
        private static readonly Color[] WaterHeightColors = { Color.Aquamarine, Color.Aqua, Color.DeepSkyBlue, Color.Blue };
    }
}

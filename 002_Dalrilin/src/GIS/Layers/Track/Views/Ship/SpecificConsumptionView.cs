/*
 * Builds the specific consumption chart for one piece of equipment over a time interval.
 * LoadInterval gathers analog sensors from the local repository by group name. It appends
 * LineIndicators to the inherited Indicators list in a fixed order: RPM lines only when no shaft
 * sensor exists, then shaft lines on Y axis 0, then specific consumption lines and an optional
 * speed line on Y axis 1. Every line reads its values through the given connection, passes them
 * through ProcessValues and plots the raw Value; no counters are set.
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
    public class SpecificConsumptionView : ViewBase
    {
        /// <summary>
        /// RPM lines appear only when there are no shaft lines, so the two sets are never drawn
        /// together; either way the first line is deep sky blue, the second aqua, and later ones
        /// null.
        /// </summary>
        private readonly Color[] _shaftColors = new Color[]
        {
            Color.DeepSkyBlue,
            Color.Aqua,
        };

        /// <summary>
        /// Colors the specific consumption lines: the first is orange, the second yellow, and later
        /// ones null.
        /// </summary>
        private readonly Color[] _meColors = new Color[]
        {
            Color.Orange,
            Color.Yellow,
        };

        /// <summary>
        /// The one speed line is always lime.
        /// </summary>
        private readonly Color _speedColor = Color.Lime;

        public override Guid Id { get; } = new Guid("a4894af8-fb77-423a-8fa6-820ebca24503");

        public override string Name { get; } = "Удельный расход";

        public SpecificConsumptionView(long equipmentId)
            : base(equipmentId)
        {
        }

        public override void LoadInterval(ISensorUnitOfWork sensorUnitOfWork, PgSqlConnection connection, DateTime from, DateTime till)
        {
            var sensorRepository = sensorUnitOfWork.SensorRepository;

            var shaftSensors = sensorRepository.GetLocal().OfType<AnalogSensor>().Where(s => s.AnalogSensorGroup?.Name == "Гребные валы").OrderBy(s => s.Name).ToList();
            var rpmSensors = sensorRepository.GetLocal().OfType<AnalogSensor>().Where(s => s.AnalogSensorGroup?.Name == "Обороты КВ").OrderBy(s => s.Name).ToList();
            var specificConsumptions = sensorRepository.GetLocal().OfType<AnalogSensor>().Where(s => s.AnalogSensorGroup?.Name == "Удельный расход").OrderBy(s => s.Name).ToList();
            // Speed is found by exact name regardless of group; if several sensors share the name
            // the first in repository order is used, and if none exists no speed line is drawn.
            var speedSensor = sensorRepository.GetLocal().OfType<AnalogSensor>().FirstOrDefault(s => s.Name == "Скорость");

            // RPM is a fallback: with even one shaft sensor, the RPM sensors are fetched but never
            // plotted.
            if (!shaftSensors.Any())
            {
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

                    indicator.Values.AddRange(values.Select(v => new ValueBase(v.Time, v.Value)));

                    Indicators.Add(indicator);
                }
            }

            // When there are no shaft sensors this loop does nothing, and the RPM fallback above
            // has already filled the left axis.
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

                Indicators.Add(indicator);
            }

            // Specific consumption lines are assigned Y axis 1, the same axis as the speed line
            // below.
            for (var i = 0; i < specificConsumptions.Count; i++)
            {
                var sensor = specificConsumptions[i];

                var indicator = new LineIndicator(sensor.Name)
                {
                    Color = i < _meColors.Length ? _meColors[i] : (Color?)null,
                    Metrics = sensor.Metrics,
                    Format = $"{{0,{3 + sensor.Precision}:F{sensor.Precision}}} {sensor.Metrics}",
                    YAxis = 1
                };

                var values = sensor.GetAnalogValues(connection, from, till);
                ProcessValues(values, from, till);

                indicator.Values.AddRange(values.Select(v => new ValueBase(v.Time, v.Value)));

                Indicators.Add(indicator);
            }

            // Format follows the sensor's own precision; precision 1 gives "{0,4:F1} " followed by
            // the sensor's metrics.
            if (speedSensor != null)
            {
                var indicator = new LineIndicator(speedSensor.Name)
                {
                    Color = _speedColor,
                    Metrics = speedSensor.Metrics,
                    Format = $"{{0,{3 + speedSensor.Precision}:F{speedSensor.Precision}}} {speedSensor.Metrics}",
                    YAxis = 1
                };

                var values = speedSensor.GetAnalogValues(connection, from, till);
                ProcessValues(values, from, till);

                indicator.Values.AddRange(values.Select(v => new ValueBase(v.Time, v.Value)));

                Indicators.Add(indicator);
            }
        }
    }
}

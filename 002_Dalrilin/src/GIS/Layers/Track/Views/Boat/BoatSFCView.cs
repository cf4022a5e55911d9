/*
 * Builds the chart lines for the specific fuel consumption view. It picks sensors from the
 * repository's locally held set and reads each one's samples for the requested interval. It passes
 * those samples through ProcessValues and adds one LineIndicator per sensor to Indicators. Shaft
 * speed sensors go on axis 0; specific consumption sensors and the speed sensor go on axis 1.
 * Indicators are appended in that order: shafts, consumption, then speed, and colours come from
 * fixed palettes by position within each name-sorted group.
 */
using AutoMapper.Internal;
using Devart.Data.PostgreSql;
using Dalrilin.Domain.Repository;
using Dalrilin.Extensions;
using Dalrilin.Sensors;
using Dalrilin.Sensors.Values;
using System;
using System.Drawing;
using System.Linq;

namespace Dalrilin.GIS.Layers.Track.Views.Boat
{
    /// <summary>
    /// Представление удельного расхода для лодок с главными двигателями
    /// </summary>
    public class BoatSFCView : ViewBase
    {
        /// <summary>
        /// Constant identifier of this view kind; each call parses the same literal, so every
        /// instance reports the same Id.
        /// </summary>
        public override Guid Id => new Guid("46c42196-789d-4856-b6b3-12ff8ed6c2c4");
        public override string Name => "Удельный расход";

        /// <summary>
        /// Palettes are indexed by a sensor's position after sorting by name; with two entries
        /// here, a third shaft or consumption sensor gets a null colour.
        /// </summary>
        private readonly Color[] _shaftColors = { Color.DeepSkyBlue, Color.Aqua };
        private readonly Color[] _engineColors = { Color.Orange, Color.Yellow };
        private readonly Color _speedColor = Color.Lime;

        public BoatSFCView(long equipmentId) : base(equipmentId) { }

        public override void LoadInterval(ISensorUnitOfWork sensorUnitOfWork, PgSqlConnection connection, DateTime from, DateTime till)
        {
            var sensorRepository = sensorUnitOfWork.SensorRepository;
            var shaftSensors = sensorRepository.GetLocal().                     // Из всех датчиков 
                                            OfType<AnalogSensor>().                 // выберем аналоговые 
                                            Where(s => s.AnalogSensorGroup?.Name == "Обороты").     // главных двигателей (оборотов гребных валов)
                                            OrderBy(s => s.Name).ToList();                // отсортированы по имени
            
            var fuelSensors = sensorRepository.GetLocal().                     // Из всех датчиков 
                                            OfType<AnalogSensor>().                 // выберем аналоговые 
                                            Where(s => s.AnalogSensorGroup?.Name == "Удельный расход").     // удельного расхода
                                            OrderBy(s => s.Name).ToList();                // отсортированы по имени

            // The speed line is found by exact sensor name, not by group, and only the first match
            // is used; if no sensor is named "Скорость" the speed line is skipped.
            var speedSensor = sensorRepository.GetLocal()                     // Из всех датчиков 
                                            .OfType<AnalogSensor>()                 // выберем аналоговые 
                                            .FirstOrDefault(s => s.Name == "Скорость");

            for (int i = 0; i < shaftSensors.Count; i++)
            {
                var sensor = shaftSensors[i];
                // Format for Precision 2 and metrics "rpm" becomes "{0,5:F2} rpm": the doubled
                // braces produce literal braces, and the value is right-aligned in 5 characters
                // with 2 decimals.
                var indicator = new LineIndicator(sensor.Name)
                {
                    Color = i >= _shaftColors.Length ? (Color?)null : _shaftColors[i],
                    Metrics = sensor.Metrics,
                    Format = $"{{0,{sensor.Precision + 3}:F{sensor.Precision}}} {sensor.Metrics}",
                    YAxis = 0,
                };
                var values = sensor.GetAnalogValues(connection, from, till);
                // Samples are processed before being copied into the indicator, so the plotted
                // points are values as ProcessValues leaves them.
                ProcessValues(values, from, till);
                indicator.Values.AddRange(values.Select(v => new ValueBase(v.Time, v.Value)));
                Indicators.Add(indicator);
            }

            for (int i = 0; i < fuelSensors.Count; i++)
            {
                var sensor = fuelSensors[i];
                var indicator = new LineIndicator(sensor.Name)
                {
                    Color = i >= _engineColors.Length ? (Color?)null : _engineColors[i],
                    Metrics = sensor.Metrics,
                    Format = $"{{0,{sensor.Precision + 3}:F{sensor.Precision}}} {sensor.Metrics}",
                    YAxis = 1,
                };
                var values = sensor.GetAnalogValues(connection, from, till);
                ProcessValues(values, from, till);
                indicator.Values.AddRange(values.Select(v => new ValueBase(v.Time, v.Value)));
                Indicators.Add(indicator);
            }

            if (speedSensor != null)
            {
                var indicator = new LineIndicator(speedSensor.Name)
                {
                    Color = _speedColor,
                    Metrics = speedSensor.Metrics,
                    Format = $"{{0,{speedSensor.Precision + 3}:F{speedSensor.Precision}}} {speedSensor.Metrics}",
                    YAxis = 1,
                };
                var values = speedSensor.GetAnalogValues(connection, from, till);
                ProcessValues(values, from, till);
                indicator.Values.AddRange(values.Select(v => new ValueBase(v.Time, v.Value)));
                Indicators.Add(indicator);
            }
        }
    }
}

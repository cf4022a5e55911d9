/*
 * Builds the chart lines for a reefer's refrigeration unit over a time interval. LoadInterval
 * takes visible sensors of the "TRU" analog group from the locally loaded sensor repository. It
 * makes one LineIndicator per temperature sensor on Y axis 0 and one per other analog sensor of
 * that group on Y axis 1. Each line's readings come through the caller's connection, pass through
 * ProcessValues and are appended, as smoothed values, to the inherited Indicators list.
 */
using Devart.Data.PostgreSql;
using Dalrilin.Domain.Repository;
using Dalrilin.Sensors;
using Dalrilin.Sensors.Values;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Dalrilin.GIS.Layers.Track.Views.Reefer
{
    public class TransportRefrigerationUnitView : ViewBase
	{
        public override Guid Id { get; } = new Guid("a5dcb73d-b485-40da-983e-1149aba6f32e");

        public override string Name { get; } = "ХОУ - внешний блок";

        /// <summary>
        /// Colors follow position in the sorted temperature list: the first sensor is red, the
        /// second deep sky blue, and any third or later sensor gets a null color.
        /// </summary>
        private readonly Color[] _truColors = new Color[]
		{
            Color.Red,
            Color.DeepSkyBlue
        };

        /// <summary>
        /// With a single entry, only the first engine-group sensor gets orange and every later one
        /// gets null.
        /// </summary>
        private readonly Color[] _engineColors = new Color[]
        {
            Color.Orange
        };

        private readonly Color _engineColor = Color.FromArgb(120, 255, 165, 0);

        public TransportRefrigerationUnitView(long equipmentId)
            : base(equipmentId)
        {
        }

        public override void LoadInterval(ISensorUnitOfWork sensorUnitOfWork, PgSqlConnection connection, DateTime from, DateTime till)
        {
            var sensorRepository = sensorUnitOfWork.SensorRepository;

            // Sorting by NumberOfTheSensor fixes which temperature sensor takes which color.
            var truSensors = sensorRepository.GetLocal().OfType<TemperatureSensor>().Where(s => s.Visible && s.AnalogSensorGroup?.Name == "TRU").OrderBy(s => s.NumberOfTheSensor).ToList();
            var enginesSensors = sensorRepository.GetLocal().OfType<AnalogSensor>().Where(s => s.Visible && s.AnalogSensorGroup?.Name == "TRU").OrderBy(s => s.Name).ToList();
            var engine = sensorRepository.GetLocal().OfType<EngineSensor>().FirstOrDefault();

            for (var i = 0; i < truSensors.Count; i++)
            {
                // Temperatures use fixed units and precision rather than the sensor's own
                // settings; with precision 1 the format is "{0,4:F1} °C", so 5.24 shows
                // right-aligned as " 5.2 °C".
                var metrics = "°C";
                var precision = 1;

                var truSensor = truSensors[i];

                var indicator = new LineIndicator(truSensor.Name)
                {
                    Color = i < _truColors.Length ? _truColors[i] : (Color?)null,
                    Metrics = metrics,
                    Format = $"{{0,{3 + precision}:F{precision}}} {metrics}",
                    YAxis = 0
                };

                // ProcessValues gets this same list before it is copied into the indicator, and
                // the line plots SmoothedValue rather than the raw reading.
                var analogValues = truSensor.GetAnalogValues(connection, from, till);
                ProcessValues(analogValues, from, till);

                indicator.Values.AddRange(analogValues.Select(v => new ValueBase(v.Time, v.SmoothedValue)));

                Indicators.Add(indicator);
            }

            for (var i = 0; i < enginesSensors.Count; i++)
            {
                var engineSensor = enginesSensors[i];
                var analogValues = engineSensor.GetAnalogValues(connection, from, till);

                // Unlike temperatures, these lines take Metrics and Precision from the sensor;
                // precision 0 gives "{0,3:F0} " followed by the sensor's metrics.
                var indicator = new LineIndicator(engineSensor.Name)
                {
                    Color = i < _engineColors.Length ? _engineColors[i] : (Color?)null,
                    Metrics = engineSensor.Metrics,
                    Format = $"{{0,{3 + engineSensor.Precision}:F{engineSensor.Precision}}} {engineSensor.Metrics}",
                    YAxis = 1
                };

                ProcessValues(analogValues, from, till);

                indicator.Values.AddRange(analogValues.Select(v => new ValueBase(v.Time, v.SmoothedValue)));

                Indicators.Add(indicator);
            }
        }
    }
}

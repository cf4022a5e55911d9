/*
 * Shows heater sensors as lines on axis 1, one per analog sensor in the "Отопитель" group, sorted
 * by name and coloured from a two-entry palette. Each heater line can also carry a fuel counter: a
 * fuel consumption sensor with exactly the same name supplies its consumption over the interval as
 * the indicator's Counter.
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

namespace Dalrilin.GIS.Layers.Track.Views.Boat
{
    /// <summary>
    /// Представление отопителя
    /// </summary>
    public class HeaterView : ViewBase
    {
        public override Guid Id => new Guid("3d6bbfcd-cc80-426e-9fb8-6899ea6ba176");
        public override string Name => "Отопитель";

        private readonly Color[] _heaterColors = { Color.Orange, Color.HotPink };

        public HeaterView(long equipmentId) : base(equipmentId) { }

        public override void LoadInterval(ISensorUnitOfWork sensorUnitOfWork, PgSqlConnection connection, DateTime from, DateTime till)
        {
            var sensorRepository = sensorUnitOfWork.SensorRepository;
            var heaterSensors = sensorRepository.GetLocal().                    // Из всех датчиков 
                                            OfType<AnalogSensor>().                 // выберем аналоговые 
                                            Where(s => s.AnalogSensorGroup?.Name == "Отопитель").    // отопителя
                                            OrderBy(s => s.Name).ToList();                // отсортированы по имени
            // All fuel consumption sensors are loaded once, unfiltered, and matched to heater
            // sensors by name inside the loop.
            var fuelSensors = sensorRepository.GetLocal().                      // Из всех датчиков 
                                            OfType<FuelConsumptionSensor>().        // выберем конуса расхода топлива 
                                            ToList();

            for (int i = 0; i < heaterSensors.Count; i++)
            {
                var sensor = heaterSensors[i];
                // A third heater sensor and any beyond it get a null colour, since the palette has
                // two entries.
                var indicator = new LineIndicator(sensor.Name)
                {
                    Color = i >= _heaterColors.Length ? (Color?)null : _heaterColors[i],
                    Metrics = sensor.Metrics,
                    Format = $"{{0,{sensor.Precision + 3}:F{sensor.Precision}}} {sensor.Metrics}",
                    YAxis = 1,
                };
                var values = sensor.GetAnalogValues(connection, from, till);
                // Samples are copied into a list, and that same list is handed to ProcessValues
                // and then read for the indicator's points, so the line shows the list as
                // ProcessValues leaves it.
                List<AnalogValue> toProcess = new List<AnalogValue>();
                foreach (var value in values)
                {
                    toProcess.Add(value);
                }
                ProcessValues(toProcess, from, till);
                indicator.Values.AddRange(toProcess.Select(v => new ValueBase(v.Time, v.Value)));
                // Only the first name match is used; without one the indicator gets no Counter and
                // no CounterMetrics.
                var fuelSensor = fuelSensors.FirstOrDefault(s => s.Name == sensor.Name);
                if (fuelSensor != null)
                {
                    var consumption = fuelSensor.GetConsumption(connection, from, till);
                    indicator.Counter = consumption;
                    indicator.CounterMetrics = "л";
                }
                Indicators.Add(indicator);
            }
        }
    }
}

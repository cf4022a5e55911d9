/*
 * Draws one line per visible analog sensor in the "Вес" group, sorted by name. Each line is
 * coloured from the base class's DefaultColors by position and plotted from each sample's
 * SmoothedValue after ProcessValues.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Devart.Data.PostgreSql;
using Dalrilin.Domain.Repository;
using Dalrilin.Sensors.Values;

namespace Dalrilin.GIS.Layers.Track.Views
{
    /// <summary>
    /// Представление веса танков
    /// </summary>
    public class WeightView : ViewBase
    {
        public override Guid Id => new Guid("ace89ab5-6c4a-417a-9dad-8c1964f54e39");
        public override string Name => "Вес";

        public WeightView(long equipmentId) : base(equipmentId) { }

        public override void LoadInterval(ISensorUnitOfWork sensorUnitOfWork, PgSqlConnection connection, DateTime from, DateTime till)
        {
            var sensorRepository = sensorUnitOfWork.SensorRepository;
            // Unlike the boat views, sensors with Visible false are excluded here.
            var analogSensors = sensorRepository.GetLocal().           // Из всех датчиков 
                                        OfType<Dalrilin.Sensors.AnalogSensor>().                 // выберем аналоговые 
                                        Where(s => s.Visible && s.AnalogSensorGroup?.Name == "Вес").        // видимые и танков
                                        OrderBy(s => s.Name).ToList();               // отсортированы по имени

            for (int i = 0; i < analogSensors.Count; i++)
            {
                var sensor = analogSensors[i];
                // The axis depends on the name: a sensor whose lower-cased name contains "масса"
                // goes to axis 1 and any other to axis 0, so "Масса танка 1" lands on axis 1.
                var indicator = new LineIndicator(sensor.Name)
                {
                    Color = i >= DefaultColors.Length ? (Color?)null : DefaultColors[i],
                    Metrics = sensor.Metrics,
                    Format = $"{{0,{sensor.Precision + 3}:F{sensor.Precision}}} {sensor.Metrics}",
                    YAxis = sensor.Name.ToLower().Contains("масса") ? 1 : 0,
                };
                var values = sensor.GetAnalogValues(connection, from, till);
                ProcessValues(values, from, till);
                // SmoothedValue is used instead of Value, so every line shows the smoothed series.
                indicator.Values.AddRange(values.Select(v => new ValueBase(v.Time, v.SmoothedValue)));
                Indicators.Add(indicator);
            }
        }
    }
}

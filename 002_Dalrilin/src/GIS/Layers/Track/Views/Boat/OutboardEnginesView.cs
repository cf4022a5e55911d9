/*
 * Builds the outboard engine view from analog and digital sensor sets picked from the repository's
 * local sensors: shaft speed lines go on axis 0, fuel flow and temperature lines on axis 1. A
 * shaft line may carry an engine-hours counter from a digital sensor of the same name. A fuel line
 * may carry a consumption counter from a fuel consumption sensor of the same name. Indicators are
 * added in the order shafts, fuel, temperature, with each group sorted by name, and temperature
 * samples are added as read, without ProcessValues.
 */
using Devart.Data.PostgreSql;
using Dalrilin.Domain.Model;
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
    /// Представление для лодок с подвесными двигателями
    /// </summary>
    public class OutboardEnginesView : ViewBase
    {
        public override Guid Id => new Guid("1f3a3e65-5b51-489f-9e07-c7d66ff40e2c");
        public override string Name => "Двигатели";

        /// <summary>
        /// Each palette has one entry, so only the first sensor of each group gets a colour; later
        /// ones get null.
        /// </summary>
        private readonly Color[] _shaftColors = { Color.DeepSkyBlue };
        private readonly Color[] _engineColors = { Color.Orange };
        private readonly Color[] _temperatureColors = { Color.Red };

        public OutboardEnginesView(long equipmentId) : base(equipmentId) { }

        public override void LoadInterval(ISensorUnitOfWork sensorUnitOfWork, PgSqlConnection connection, DateTime from, DateTime till)
        {
            var sensorRepository = sensorUnitOfWork.SensorRepository;
            var shaftSensors = sensorRepository.GetLocal().                     // Из всех датчиков 
                                            OfType<AnalogSensor>().                 // выберем аналоговые 
                                            Where(s => s.AnalogSensorGroup?.Name == "Обороты").     // главных двигателей (оборотов гребных валов)
                                            OrderBy(s => s.Name).ToList();                // отсортированы по имени
            var temperatureSensors = sensorRepository.GetLocal().                     // Из всех датчиков 
                                            OfType<AnalogSensor>().                 // выберем аналоговые 
                                            Where(s => s.AnalogSensorGroup?.Name == "Температура").  // температуры
                                            OrderBy(s => s.Name).ToList();                // отсортированы по имени
            var fuelSensors = sensorRepository.GetLocal().                     // Из всех датчиков 
                                            OfType<AnalogSensor>().                 // выберем аналоговые 
                                            Where(s => s.AnalogSensorGroup?.Name == "Расход").  // расхода топлива
                                            OrderBy(s => s.Name).ToList();              // отсортированы по имени
            // Digital sensors in the "Моточасы" group are not drawn; they only supply hour
            // counters to shaft lines with matching names.
            var counterSensors = sensorRepository.GetLocal().                     // Из всех датчиков 
                                            OfType<DigitalSensor>().                // выберем дискретные 
                                            Where(s => s.DigitalSensorGroup?.Name == "Моточасы").  // моточасов
                                            OrderBy(s => s.Name).ToList();                // отсортированы по имени
            // Fuel consumption sensors are likewise used only for counters on fuel lines, matched
            // by name.
            var fuelConsumptionSensors = sensorRepository.GetLocal().                      // Из всех датчиков 
                                            OfType<FuelConsumptionSensor>().        // выберем конуса расхода топлива 
                                            ToList();


            for (int i = 0; i < shaftSensors.Count; i++)
            {
                var sensor = shaftSensors[i];
                // Format for Precision 0 becomes "{0,3:F0}" followed by the metrics, i.e. a whole
                // number right-aligned in three characters.
                var indicator = new LineIndicator(sensor.Name)
                {
                    Color = i >= _shaftColors.Length ? (Color?)null : _shaftColors[i],
                    Metrics = sensor.Metrics,
                    Format = $"{{0,{sensor.Precision + 3}:F{sensor.Precision}}} {sensor.Metrics}",
                    YAxis = 0,
                };
                var values = sensor.GetAnalogValues(connection, from, till);
                ProcessValues(values, from, till);
                indicator.Values.AddRange(values.Select(v => new ValueBase(v.Time, v.Value)));
                // A shaft sensor without an equally named digital sensor gets no counter.
                var counterSensor = counterSensors.FirstOrDefault(s => s.Name == sensor.Name);
                if (counterSensor != null)
                {
                    // Engine hours are the summed lengths, in hours, of the ranges GetRanges
                    // returns for the interval; ranges 10:00–11:30 and 14:00–14:15 give 1.5 + 0.25
                    // = 1.75.
                    var hours = counterSensor.GetRanges(connection, from, till).SumEx(r => (r.UpperBound - r.LowerBound).TotalHours);
                    indicator.Counter = hours;
                    indicator.CounterMetrics = "час";
                }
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
                // Fuel samples are copied into a list that ProcessValues receives and that then
                // feeds the indicator, so the line shows the list as ProcessValues leaves it.
                List<AnalogValue> toProcess = new List<AnalogValue>();
                foreach (var value in values)
                {
                    toProcess.Add(value);
                }
                ProcessValues(toProcess, from, till);
                indicator.Values.AddRange(toProcess.Select(v => new ValueBase(v.Time, v.Value)));
                // The first fuel consumption sensor whose name equals the fuel line's name
                // supplies the Counter; without one the line has none.
                var fuelSensor = fuelConsumptionSensors.FirstOrDefault(s => s.Name == sensor.Name);
                if (fuelSensor != null)
                {
                    var consumption = fuelSensor.GetConsumption(connection, from, till);
                    indicator.Counter = consumption;
                    indicator.CounterMetrics = "л";
                }
                Indicators.Add(indicator);
            }

            for (int i = 0; i < temperatureSensors.Count; i++)
            {
                var sensor = temperatureSensors[i];
                var indicator = new LineIndicator(sensor.Name)
                {
                    Color = i >= _temperatureColors.Length ? (Color?)null : _temperatureColors[i],
                    Metrics = sensor.Metrics,
                    Format = $"{{0,{sensor.Precision + 3}:F{sensor.Precision}}} {sensor.Metrics}",
                    YAxis = 1,
                };
                // Temperature values skip ProcessValues and are plotted as GetValues returns them.
                var values = sensor.GetValues(connection, from, till);
                indicator.Values.AddRange(values.Select(v => new ValueBase(v.Time, v.Value)));
                Indicators.Add(indicator);
            }
        }
    }
}

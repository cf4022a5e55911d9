/*
 * Draws one line per analog sensor in the "N2K" group, sorted by name. It reads each sensor's
 * values for the interval with GetValues and passes them through ProcessValues before adding them
 * to Indicators.
 */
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
    /// Настройки строки датчиков NMEA2000
    /// </summary>
    public class NMEA2000View : ViewBase
    {
        public override Guid Id => new Guid("c9fa4afc-a879-4b12-8135-c49c295ba53e");
        public override string Name => "NMEA2000";

        /// <summary>
        /// Only two colours: the third sensor onward gets a null colour.
        /// </summary>
        private readonly Color[] _n2kColors = { Color.DeepSkyBlue, Color.Red };


        public NMEA2000View(long equipmentId) : base(equipmentId) { }

        public override void LoadInterval(ISensorUnitOfWork sensorUnitOfWork, PgSqlConnection connection, DateTime from, DateTime till)
        {
            var sensorRepository = sensorUnitOfWork.SensorRepository;
            var n2kSensors = sensorRepository.GetLocal().                    // Из всех датчиков 
                                            OfType<AnalogSensor>().                 // выберем аналоговые 
                                            Where(s => s.AnalogSensorGroup?.Name == "N2K").    // N2K
                                            OrderBy(s => s.Name).ToList();                // отсортированы по имени

            for (int i = 0; i < n2kSensors.Count; i++)
            {
                var sensor = n2kSensors[i];
                // The axis depends on the sensor count: with exactly two sensors each gets its own
                // axis (first on 0, second on 1), while with one, three or more sensors all share
                // axis 0.
                var indicator = new LineIndicator(sensor.Name)
                {
                    Color = i >= _n2kColors.Length ? (Color?)null : _n2kColors[i],
                    Metrics = sensor.Metrics,
                    Format = $"{{0,{sensor.Precision + 3}:F{sensor.Precision}}} {sensor.Metrics}",
                    YAxis = n2kSensors.Count == 2 ? i : 0,
                };
                // Unlike the other boat views this reads with GetValues rather than
                // GetAnalogValues.
                var values = sensor.GetValues(connection, from, till);
                ProcessValues(values, from, till);
                indicator.Values.AddRange(values.Select(v => new ValueBase(v.Time, v.Value)));
                Indicators.Add(indicator);
            }
        }
    }
}

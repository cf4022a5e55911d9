/*
 * Charts the burner sensors in the "Генераторы" digital group, ordered by name, as on/off step
 * lines. Each sensor's active ranges for the interval become a plateau at the sensor's fixed
 * Output and drop to zero between ranges. The counter is the total running time in hours. Colours
 * follow the sorted position of each sensor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Dalrilin.Domain.Repository;
using Dalrilin.Extensions;
using Dalrilin.Sensors;
using Dalrilin.Sensors.Values;

using Devart.Data.PostgreSql;

namespace Dalrilin.GIS.Layers.Track.Views.Ship
{
    public class AuxiliaryEnginesLiteView : ViewBase
    {
        public override Guid Id
        {
            get { return new Guid("759E3BDD-4903-4C68-8706-DD7A5E1A4C44"); }
        }

        /// <summary>
        /// Colours are picked by sorted index; a fifth or later sensor gets a null colour.
        /// </summary>
        readonly Color[] _auxColors = new Color[] { Color.Lime, Color.Gold, Color.DeepSkyBlue, Color.Aqua };

        public AuxiliaryEnginesLiteView(long equipmentId)
            : base(equipmentId)
        {
        }

        public override string Name
        {
            get { return "Генераторы"; }
        }

        public override void LoadInterval(ISensorUnitOfWork sensorUnitOfWork, PgSqlConnection connection, DateTime from, DateTime till)
        {
            ISensorRepository sensorRepository = sensorUnitOfWork.SensorRepository;

            // The null-conditional check drops sensors that belong to no digital group instead of
            // failing on them.
            List<BurnerSensor> burnerSensors = sensorRepository.GetLocal().OfType<BurnerSensor>().Where(s => s.DigitalSensorGroup?.Name == "Генераторы").OrderBy(s => s.Name).ToList();

            for (int i = 0; i < burnerSensors.Count; i++)
            {
                BurnerSensor burnerSensor = burnerSensors[i];

                LineIndicator indicator = new LineIndicator(burnerSensor.Name)
                {
                    Color = i < _auxColors.Length ? _auxColors[i] : (Color?)null,
                    Metrics = "л/ч",
                    Format = "{0,4:F1} л/ч"
                };

                IList<Domain.Model.Range<DateTime>> ranges = burnerSensor.GetRanges(connection, from, till);

                foreach (Domain.Model.Range<DateTime> range in ranges)
                {
                    // A range that starts after from gets a zero point and an Output point at the
                    // same time, which draws a vertical rising edge. A range starting at or before
                    // from begins straight at Output. For example, with from 10:00, till 12:00 and
                    // a range of 10:30–11:00, the points are (10:30,0), (10:30,Output),
                    // (11:00,Output), (11:00,0).
                    if (range.LowerBound > from)
                    {
                        indicator.Values.Add(new ValueBase(range.LowerBound, 0));
                        indicator.Values.Add(new ValueBase(range.LowerBound, burnerSensor.Output));
                    }
                    else
                    {
                        indicator.Values.Add(new ValueBase(range.LowerBound, burnerSensor.Output));
                    }
                    // This mirrors the start edge: the line drops to zero only when the range ends
                    // before till.
                    if (range.UpperBound < till)
                    {
                        indicator.Values.Add(new ValueBase(range.UpperBound, burnerSensor.Output));
                        indicator.Values.Add(new ValueBase(range.UpperBound, 0));
                    }
                    else
                    {
                        indicator.Values.Add(new ValueBase(range.UpperBound, burnerSensor.Output));
                    }
                }

                // Each range adds its length in hours, so a 30-minute range adds 0.5.
                indicator.Counter = ranges.SumEx(r => (r.UpperBound - r.LowerBound).TotalHours);
                indicator.CounterMetrics = "час";

                Indicators.Add(indicator);
            }
        }
    }
}

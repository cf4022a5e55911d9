/*
 * Charts the burner sensors in the "Бойлеры" digital group, ordered by name, as step lines. Each
 * line sits at the sensor's fixed Output during its active ranges and at zero elsewhere. The
 * counter is the total burning time in hours.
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
    public class BoilersView : ViewBase
    {
        public override Guid Id
        {
            get { return new Guid("B997EB9C-ECB1-45B0-B9BD-A1FAE9A8E38C"); }
        }

        public BoilersView(long equipmentId)
            : base(equipmentId)
        {
        }

        public override string Name
        {
            get { return "Котлы"; }
        }

        /// <summary>
        /// Colours go by sorted index; a third or later boiler gets a null colour.
        /// </summary>
        readonly Color[] _boilerColors = new Color[] { Color.Orange, Color.HotPink };

        public override void LoadInterval(ISensorUnitOfWork sensorUnitOfWork, PgSqlConnection connection, DateTime from, DateTime till)
        {
            ISensorRepository sensorRepository = sensorUnitOfWork.SensorRepository;

            // The null-conditional check skips sensors that have no digital group.
            List<BurnerSensor> burnerSensors = sensorRepository.GetLocal().OfType<BurnerSensor>().Where(s => s.DigitalSensorGroup?.Name == "Бойлеры").OrderBy(s => s.Name).ToList();

            for (int i = 0; i < burnerSensors.Count; i++)
            {
                BurnerSensor burnerSensor = burnerSensors[i];

                LineIndicator indicator = new LineIndicator(burnerSensor.Name)
                {
                    Color = i < _boilerColors.Length ? _boilerColors[i] : (Color?)null,
                    Metrics = "л/ч",
                    Format = "{0,4:F1} л/ч"
                };

                IList<Domain.Model.Range<DateTime>> ranges = burnerSensor.GetRanges(connection, from, till);

                foreach (Domain.Model.Range<DateTime> range in ranges)
                {
                    // A range starting after from gets a zero point and an Output point at its
                    // start time, so the chart rises vertically there. A range that begins at or
                    // before from starts directly at Output with no zero before it. For example,
                    // with from 08:00 and a range from 09:00, the points are (09:00,0) and
                    // (09:00,Output).
                    if (range.LowerBound > from)
                    {
                        indicator.Values.Add(new ValueBase(range.LowerBound, 0));
                        indicator.Values.Add(new ValueBase(range.LowerBound, burnerSensor.Output));
                    }
                    else
                    {
                        indicator.Values.Add(new ValueBase(range.LowerBound, burnerSensor.Output));
                    }
                    // The drop to zero is added only when the range ends before till; otherwise
                    // the line stays at Output up to the end.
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

                // Range lengths are summed in hours; for example, ranges of 90 and 30 minutes give
                // 2.
                indicator.Counter = ranges.SumEx(r => (r.UpperBound - r.LowerBound).TotalHours);
                indicator.CounterMetrics = "час";

                Indicators.Add(indicator);
            }
        }
    }
}

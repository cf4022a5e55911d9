/*
 * Builds the fuel chart in a fixed order: tank volume lines in "м³" or "л", lines for "%" sensors,
 * a total-volume line, estimated-volume lines from GetEstimatedVolumeIndicator, and a strip of
 * engine ranges. Whether a totalVolumeOfFuelSensor was found decides where consumption is
 * reported. When it exists, it alone carries the consumption counter and the estimate. Otherwise
 * each tank gets a counter, and a single tank gets the estimate.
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

namespace Dalrilin.GIS.Layers.Track.Views
{
	public class FuelView : ViewBase
	{
		public override Guid Id { get; } = new Guid("554ddee6-83fa-4e0d-9390-0a4533135fb7");

		public override string Name { get; } = "Топливо";

		private readonly Color[] _tankVolumeColors = { Color.Yellow, Color.Gold, Color.Orange };

		private readonly Color _totalVolumeColor = Color.Silver;

		private readonly Color _calculatedColor = Color.Lime;

		/// <summary>
		/// Alpha 120 out of 255 makes this a partly transparent color.
		/// </summary>
		private readonly Color _engineColor = Color.FromArgb(120, 255, 165, 0);

		public FuelView(long equipmentId)
			: base(equipmentId)
		{
		}

		public override void LoadInterval(ISensorUnitOfWork sensorUnitOfWork, PgSqlConnection connection, DateTime from, DateTime till)
		{
			var sensorRepository = sensorUnitOfWork.SensorRepository;
			var totalVolumeOfFuelSensor = sensorRepository.GetLocal().OfType<TotalVolumeOfFuelSensor>().FirstOrDefault(s => s.Visible);
			// Volume sensors with any other metrics are not shown by this view.
			var fuelVolumeSensors = sensorRepository.GetLocal().OfType<FuelVolumeSensor>().Where(s => s.Visible && (s.Metrics.Equals("м³") || s.Metrics.Equals("л"))).OrderBy(s => s.Name).ToList();
			var fuelVolumePercentSensors = sensorRepository.GetLocal().OfType<FuelVolumeSensor>().Where(s => s.Visible && s.Metrics.Equals("%")).OrderBy(s => s.Name).ToList();
			// Unlike the volume queries, the consumption sensors and the engine sensor are not
			// filtered by Visible.
			var fuelConsumptionSensors = sensorRepository.GetLocal().OfType<FuelConsumptionSensor>().ToList();
			var engineSensor = sensorRepository.GetLocal().OfType<EngineSensor>().FirstOrDefault();
			for (var i = 0; i < fuelVolumeSensors.Count; i++)
			{
				var fuelVolumeSensor = fuelVolumeSensors[i];
				// Tank colors follow name order, so the fourth tank and every later one get null.
				var indicator = new LineIndicator(fuelVolumeSensor.Name)
				{
					Color = i < _tankVolumeColors.Length ? _tankVolumeColors[i] : (Color?)null,
					Metrics = fuelVolumeSensor.Metrics,
					Format = $"{{0,{3 + fuelVolumeSensor.Precision}:F{fuelVolumeSensor.Precision}}} {fuelVolumeSensor.Metrics}"
				};
				List<AnalogValue> analogValues;
				List<IntervalMonotonicity> consumptions;
				// Fills both outputs: the raw series and the monotonic intervals used for the
				// counter and the estimate.
				fuelVolumeSensor.GetVolumeData(connection, from, till, out analogValues, out consumptions);
				ProcessValues(analogValues, from, till);
				indicator.Values.AddRange(analogValues.Select(v => new ValueBase(v.Time, v.SmoothedValue)));
				if (totalVolumeOfFuelSensor == null)
				{
					// For example, Consumption intervals of 12 and 8 plus one interval of another
					// type give a Counter of 20, in the tank's unit.
					indicator.Counter = consumptions.Where(interval => interval.IntervalType == IntervalMonotonicity.EIntervalType.Consumption).Sum(interval => interval.Value);
					indicator.CounterMetrics = fuelVolumeSensor.Metrics;
				}
				Indicators.Add(indicator);

				// The estimate is built per tank only when exactly one tank exists, so two tanks
				// never produce two estimated lines.
				if (fuelVolumeSensors.Count == 1 && totalVolumeOfFuelSensor == null)
				{
					// GetEstimatedVolumeIndicator may return null, and in that case nothing is
					// added.
					var consumptionIndicator = GetEstimatedVolumeIndicator(connection, from, till, analogValues, consumptions, fuelConsumptionSensors, _calculatedColor, fuelVolumeSensor.Metrics, fuelVolumeSensor.Precision);
					if (consumptionIndicator != null)
					{
						Indicators.Add(consumptionIndicator);
					}
				}
			}
			for (var i = 0; i < fuelVolumePercentSensors.Count; i++)
			{
				var fuelVolumePercentSensor = fuelVolumePercentSensors[i];
				var indicator = new LineIndicator(fuelVolumePercentSensor.Name)
				{
					Color = i < DefaultColors.Length ? DefaultColors[i] : (Color?)null,
					Metrics = fuelVolumePercentSensor.Metrics,
					Format = $"{{0,{3 + fuelVolumePercentSensor.Precision}:F{fuelVolumePercentSensor.Precision}}} {fuelVolumePercentSensor.Metrics}"
				};
				var items = fuelVolumePercentSensor.GetAnalogValues(connection, from, till);
				ProcessValues(items, from, till);
				indicator.Values.AddRange(items.Select(v => new ValueBase(v.Time, v.SmoothedValue)));
				Indicators.Add(indicator);
			}
			if (totalVolumeOfFuelSensor?.Visible == true)
			{
				// Items must hold at least one element, because First throws on an empty sequence.
				// The unit and precision of the first item apply to the whole total line.
				var metrics = totalVolumeOfFuelSensor.Items.First().Metrics;
				var precision = totalVolumeOfFuelSensor.Items.First().Precision;
				var indicator = new LineIndicator(totalVolumeOfFuelSensor.Name)
				{
					Color = _totalVolumeColor,
					Metrics = metrics,
					Format = $"{{0,{3 + precision}:F{precision}}} {metrics}",
					YAxis = 1
				};
				List<AnalogValue> totalConsumption;
				List<IntervalMonotonicity> consumptions;
				totalVolumeOfFuelSensor.GetVolumeData(connection, from, till, out totalConsumption, out consumptions);
				ProcessValues(totalConsumption, from, till);
				indicator.Values.AddRange(totalConsumption.Select(v => new ValueBase(v.Time, v.SmoothedValue)));
				// Counter is always set here; with no Consumption intervals, Sum gives 0.
				indicator.Counter = consumptions.Where(i => i.IntervalType == IntervalMonotonicity.EIntervalType.Consumption).Sum(i => i.Value);
				indicator.CounterMetrics = metrics;
				Indicators.Add(indicator);
				var consumptionIndicator = GetEstimatedVolumeIndicator(connection, from, till, totalConsumption, consumptions, fuelConsumptionSensors, _calculatedColor, metrics, precision);
				if (consumptionIndicator != null)
				{
					Indicators.Add(consumptionIndicator);
				}
			}
			if (engineSensor != null)
			{
				var indicator = new StripLineIndicator(engineSensor.Name) { Color = _engineColor };
				var values = engineSensor.GetRanges(connection, from, till);
				indicator.Values.AddRange(values);
				// Each range contributes its length in hours, so a range from 08:00 to 09:30 gives
				// 1.5. The counter is labeled "час".
				var counter = values.SumEx(r => (r.UpperBound - r.LowerBound).TotalHours);
				indicator.Counter = counter;
				indicator.CounterMetrics = "час";
				Indicators.Add(indicator);
			}
		}
	}
}

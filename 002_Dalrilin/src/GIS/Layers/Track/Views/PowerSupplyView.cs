/*
 * Builds the power chart from the first ExternalPowerSensor. A mains line from each reading's
 * Value goes on axis 0. When any reading carries BatteryVoltage, a battery line goes on axis 1.
 * Both lines share the unit "В" and the format "{0,4:F1} В".
 */
using Devart.Data.PostgreSql;
using Dalrilin.Domain.Repository;
using Dalrilin.Sensors;
using Dalrilin.Sensors.Values;
using System;
using System.Drawing;
using System.Linq;

namespace Dalrilin.GIS.Layers.Track.Views
{
	public class PowerSupplyView : ViewBase
	{
		public override Guid Id { get; } = new Guid("c1efd259-4171-42c6-b137-34bdff2f934c");

		public override string Name { get; } = "Питание";

		private readonly Color _lineColor = Color.Lime;

		private readonly Color _batteryColor = Color.Yellow;

		public PowerSupplyView(long equipmentId)
			: base(equipmentId)
		{
		}

		public override void LoadInterval(ISensorUnitOfWork sensorUnitOfWork, PgSqlConnection connection, DateTime from, DateTime till)
		{
			var sensorRepository = sensorUnitOfWork.SensorRepository;
			var dieselSensor = sensorRepository.GetLocal().OfType<ExternalPowerSensor>().FirstOrDefault();
			if (dieselSensor != null)
			{
				const string metrics = "В";
				const int precision = 1;
				// Every returned item must be a PowerSupplyValue, or Cast throws when ToList
				// enumerates it.
				var values = dieselSensor.GetAnalogValues(connection, @from, till).Cast<PowerSupplyValue>().ToList();
				var powers = values.Select(v => new AnalogValue
				{
					Time = v.Time,
					Value = v.Value
				}).ToList();
				// Readings without BatteryVoltage are dropped, so the battery series may have
				// fewer points than the mains series. A reading of 12600 becomes 12.6.
				var batteries = values.Where(v => v.BatteryVoltage.HasValue).Select(
					v => new AnalogValue
					{
						Time = v.Time,
						Value = v.BatteryVoltage / 1000.0 ?? 0
					}).ToList();
				var indicator = new LineIndicator("Сеть")
				{
					Color = _lineColor,
					Metrics = metrics,
					Format = $"{{0,{3 + precision}:F{precision}}} {metrics}",
					YAxis = 0
				};
				ProcessValues(powers, from, till);
				// Unlike the other views, these points use Value rather than SmoothedValue.
				indicator.Values.AddRange(powers.Select(v => new ValueBase(v.Time, v.Value)));
				Indicators.Add(indicator);
				if (batteries.Any())
				{
					indicator = new LineIndicator("Батарея")
					{
						Color = _batteryColor,
						Metrics = metrics,
						Format = $"{{0,{3 + precision}:F{precision}}} {metrics}",
						YAxis = 1
					};
					ProcessValues(batteries, from, till);
					indicator.Values.AddRange(batteries.Select(v => new ValueBase(v.Time, v.Value)));
					Indicators.Add(indicator);
				}
			}
		}
	}
}

/*
 * Builds the engine chart for the interval [from, till]: one line per visible analog sensor in the
 * "Двигатель" group, in name order, followed by at most one temperature line. Each series is read
 * from the connection, passed through ProcessValues, and then copied as time/smoothed-value points
 * into a LineIndicator that is appended to Indicators.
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
	public class EngineView : ViewBase
	{
		public override Guid Id { get; } = new Guid("9762aa5e-a4b0-4d76-911b-b67469f34eb0");

		public override string Name { get; } = "Двигатель";

		private readonly Color _temperatureColor = Color.Red;

		public EngineView(long equipmentId)
			: base(equipmentId)
		{
		}

		public override void LoadInterval(ISensorUnitOfWork sensorUnitOfWork, PgSqlConnection connection, DateTime from, DateTime till)
		{
			var sensorRepository = sensorUnitOfWork.SensorRepository;
			var analogSensors = sensorRepository.GetLocal().OfType<AnalogSensor>().Where(s => s.Visible && s.AnalogSensorGroup?.Name == "Двигатель").OrderBy(s => s.Name)
				.ToList();
			// Only the first visible temperature sensor in the group is used, and any others are
			// ignored.
			var temperatureSensors = sensorRepository.GetLocal().OfType<TemperatureSensor>().FirstOrDefault(s => s.Visible && s.AnalogSensorGroup?.Name == "Двигатель");
			for (var i = 0; i < analogSensors.Count; i++)
			{
				var analogSensor = analogSensors[i];
				// Palette colors go by position, so once i reaches DefaultColors.Length the color
				// stays null. For precision 2 and metrics "В" the format becomes "{0,5:F2} В". A
				// name containing "обороты", in any letter case, goes to axis 1, and every other
				// name goes to axis 0.
				var indicator = new LineIndicator(analogSensor.Name)
				{
					Color = i < DefaultColors.Length ? DefaultColors[i] : (Color?)null,
					Metrics = analogSensor.Metrics,
					Format = $"{{0,{3 + analogSensor.Precision}:F{analogSensor.Precision}}} {analogSensor.Metrics}",
					YAxis = analogSensor.Name.ToLower().Contains("обороты") ? 1 : 0
				};
				var infoItems = analogSensor.GetAnalogValues(connection, from, till);
				// ProcessValues runs before the copy, so the points take whatever it leaves in
				// SmoothedValue.
				ProcessValues(infoItems, from, till);
				indicator.Values.AddRange(infoItems.Select(v => new ValueBase(v.Time, v.SmoothedValue)));
				Indicators.Add(indicator);
			}
			if (temperatureSensors?.Visible == true)
			{
				const string metrics = "°C";
				const int precision = 1;
				var indicator = new LineIndicator(temperatureSensors.Name)
				{
					Color = _temperatureColor,
					Metrics = metrics,
					Format = $"{{0,{3 + precision}:F{precision}}} {metrics}",
					YAxis = 0
				};
				var items = temperatureSensors.GetAnalogValues(connection, @from, till);
				ProcessValues(items, @from, till);
				indicator.Values.AddRange(items.Select(v => new ValueBase(v.Time, v.SmoothedValue)));
				Indicators.Add(indicator);
			}
		}
	}
}

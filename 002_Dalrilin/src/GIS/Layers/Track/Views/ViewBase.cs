using Devart.Data.PostgreSql;
using Dalrilin.Domain.Repository;
using Dalrilin.Sensors;
using Dalrilin.Sensors.Values;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Dalrilin.GIS.Layers.Track.Views
{
	/// <summary>
	/// Вид отслеживания: набор графиков по датчикам объекта за период трека
	/// </summary>
	public abstract class ViewBase
	{
		/// <summary>
		/// Цвета линий по умолчанию
		/// </summary>
		public static Color[] DefaultColors { get; } = { Color.Yellow, Color.LightSkyBlue, Color.Lime, Color.Orange, Color.HotPink, Color.Aqua };

		protected long EquipmentId { get; }

		public abstract Guid Id { get; }

		public abstract string Name { get; }

		public List<IndicatorBase> Indicators { get; } = new List<IndicatorBase>();

		protected ViewBase(long equipmentId)
		{
			EquipmentId = equipmentId;
		}

		/// <summary>
		/// Загрузка индикаторов вида за период
		/// </summary>
		public abstract void LoadInterval(ISensorUnitOfWork sensorUnitOfWork, PgSqlConnection connection, DateTime from, DateTime till);

		/// <summary>
		/// Подготовка значений к выводу на график: остаются только значения периода from..till
		/// </summary>
		protected static void ProcessValues<T>(List<T> values, DateTime from, DateTime till) where T : ValueBase
		{
			values.RemoveAll(v => v.Time < from || v.Time > till);
		}

		/// <summary>
		/// Расчётный объём топлива: начальный объём за вычетом показаний расходомеров и с учётом заправок.
		/// Без расходомеров или без значений объёма возвращает null.
		/// </summary>
		protected static IndicatorBase GetEstimatedVolumeIndicator(PgSqlConnection connection, DateTime from, DateTime till,
			List<AnalogValue> volumeValues, List<IntervalMonotonicity> intervals, List<FuelConsumptionSensor> consumptionSensors,
			Color color, string metrics, int precision)
		{
			if (consumptionSensors == null || consumptionSensors.Count == 0 || volumeValues.Count == 0)
				return null;

			var consumptions = consumptionSensors.Select(s => s.GetDbValues(connection, from, till)).Where(v => v.Count > 0).ToList();
			if (consumptions.Count == 0)
				return null;

			var fillings = intervals.Where(i => i.IntervalType == IntervalMonotonicity.EIntervalType.Filling).ToList();
			var initialValue = volumeValues.First().SmoothedValue;

			var indicator = new LineIndicator("Расчётный объём")
			{
				Color = color,
				Metrics = metrics,
				Format = $"{{0,{3 + precision}:F{precision}}} {metrics}"
			};
			foreach (var time in consumptions.SelectMany(c => c.Select(v => v.Time)).Distinct().OrderBy(t => t))
			{
				// Показания расходомеров нарастающим итогом: берётся последнее значение не позже момента
				var consumed = consumptions.Sum(c => c.LastOrDefault(v => v.Time <= time)?.Value ?? 0.0);
				var filled = fillings.Where(i => i.ToTime <= time).Sum(i => Math.Abs(i.Value));
				indicator.Values.Add(new ValueBase(time, Math.Round(initialValue - consumed + filled, precision)));
			}
			return indicator;
		}

		public override string ToString()
		{
			return Name;
		}
	}
}

using System;

namespace Dalrilin.Sensors.Events
{
	/// <summary> Событие температурного датчика </summary>
	public class TemperatureEvent : IEventData
	{
		/// <summary> Время </summary>
		public DateTime Time { get; set; }

		/// <summary> Идентификатор устройства </summary>
		public long EquipmentId { get; set; }

		/// <summary> Номер датчика </summary>
		public byte Number { get; set; }

		/// <summary> Значение </summary>
		public float Value { get; set; }
	}
}

using System;

namespace Dalrilin.Sensors.Events
{
	/// <summary> Событие аналогового параметра </summary>
	public class AnalogEvent : IEventData
	{
		/// <summary> Время </summary>
		public DateTime Time { get; set; }

		/// <summary> Идентификатор устройства </summary>
		public long EquipmentId { get; set; }

		/// <summary> Номер параметра </summary>
		public byte Number { get; set; }

		/// <summary> Значение </summary>
		public ushort Value { get; set; }
	}
}

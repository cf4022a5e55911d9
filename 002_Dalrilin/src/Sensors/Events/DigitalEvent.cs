using System;

namespace Dalrilin.Sensors.Events
{
	/// <summary> Событие дискретного параметра </summary>
	public class DigitalEvent : IEventData
	{
		/// <summary> Время </summary>
		public DateTime Time { get; set; }

		/// <summary> Идентификатор устройства </summary>
		public long EquipmentId { get; set; }

		/// <summary> Номер параметра </summary>
		public byte Number { get; set; }

		/// <summary> Значение </summary>
		public bool Value { get; set; }
	}
}

using System;

namespace Dalrilin.Sensors.Events
{
	/// <summary> Событие датчика уровня </summary>
	public class LevelEvent : IEventData
	{
		/// <summary> Время </summary>
		public DateTime Time { get; set; }

		/// <summary> Идентификатор устройства </summary>
		public long EquipmentId { get; set; }

		/// <summary> Номер датчика </summary>
		public byte Number { get; set; }

		/// <summary> Значение </summary>
		public ushort Value { get; set; }

		/// <summary> Температура корпуса </summary>
		public byte Temperature { get; set; }
	}
}

using System;

namespace Dalrilin.Sensors.Events
{
	/// <summary> Событие состояния датчиков </summary>
	public class PowerSupplyEvent : IEventData
	{
		/// <summary> Время </summary>
		public DateTime Time { get; set; }

		/// <summary> Идентификатор устройства </summary>
		public long EquipmentId { get; set; }

		/// <summary> Напряжение питания </summary>
		public ushort SupplyVoltage { get; set; }

		/// <summary> Напряжение на АКБ </summary>
		public ushort? BatteryVoltage { get; set; }
	}
}

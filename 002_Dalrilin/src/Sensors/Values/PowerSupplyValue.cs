namespace Dalrilin.Sensors.Values
{
	/// <summary>
	/// Supply voltage reading whose value is derived from the raw value.
	/// </summary>
	public class PowerSupplyValue : AnalogValue
	{
		
		public ushort? BatteryVoltage { get; set; }

		/// <summary> Напряжение питания </summary>
		public override double Value
		{
			// Divides the raw value by 1000, so 12500 becomes 12.5. Assignments are ignored.
			get { return RawValue / 1000; }
			set { }
		}

		/// <summary> Напряжение питания </summary>
		public override double SmoothedValue
		{
			// No smoothing is applied; the smoothed value always equals Value.
			get { return Value; }
			set { }
		}
	}
}

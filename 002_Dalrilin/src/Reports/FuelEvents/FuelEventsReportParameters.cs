/*
 * Options for the fuel-events report; the handler uses SensorId in preference to EquipmentIds, and
 * uses TankReport only for equipment-based lookups.
 */
namespace Dalrilin.Reports.FuelEvents
{
    public class FuelEventsReportParameters :ParametersBase
    {
        public long? SensorId { get; set; }
        public long[] EquipmentIds { get; set; }

        public bool TankReport { get; set; }

        public ReportInterval Interval { get; set; }

        public bool Detailing { get; set; }
    }
}

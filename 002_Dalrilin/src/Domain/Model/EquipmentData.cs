/*
 * Latest telemetry for one equipment id: access, record and position times, an NTS point, speed,
 * course, satellite count, mileage and engine hours; every time is nullable.
 */
using System;
using IPoint = NetTopologySuite.Geometries.Point;

namespace Dalrilin.Domain.Model
{
    public class EquipmentData
    {
        public long EquipmentId { get; set; }
        public DateTime? AccessTime { get; set; }
        public DateTime? RecordTime { get; set; }
        public DateTime? LastPositionTime { get; set; }
        public DateTime? PositionTime { get; set; }
        public IPoint Position { get; set; }
        public float Speed { get; set; }
        public short Course { get; set; }
        public byte SatCount { get; set; }
        public double Mileage { get; set; }
        public double EngineHours { get; set; }
    }
}

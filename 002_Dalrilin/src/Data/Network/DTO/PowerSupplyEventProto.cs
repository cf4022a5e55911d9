/*
 * Power event under ResponseProto tag 206, with the supply voltage and an optional battery voltage
 * that is null when not sent.
 */
using ProtoBuf;

namespace Dalrilin.Data.Network.DTO {
    [ProtoContract]
    public class PowerSupplyEventProto : ResponseProto, IEventDataProto {
        [ProtoMember(1)]
        public int Time { get; set; }
        [ProtoMember(2)]
        public long EquipmentId { get; set; }
        [ProtoMember(3)]        
        public ushort SupplyVoltage { get; set; }
        [ProtoMember(4)]        
        public ushort? BatteryVoltage { get; set; }
    }
}

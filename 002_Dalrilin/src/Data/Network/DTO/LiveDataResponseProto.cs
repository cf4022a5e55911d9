/*
 * Reply to LiveDataRequestProto with lists of equipment, drivers and trailers. A list can
 * deserialize as null when the message holds no entries for it.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Dalrilin.Data.Network.DTO {
    [ProtoContract]
    public class LiveDataResponseProto : ResponseProto {
        [ProtoMember(1)]
        public List<EquipmentDataProto> EquipmentData { get; set; }
        [ProtoMember(2)]
        public List<DriverDataProto> DriverData { get; set; }
        [ProtoMember(3)]
        public List<TrailerDataProto> TrailerData { get; set; }
    }
}

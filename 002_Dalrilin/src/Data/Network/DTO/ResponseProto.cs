/*
 * Base of every server message. Connection deserializes as ResponseProto, and the ProtoInclude
 * tag, 200 to 207, selects the subtype. Renumbering a tag changes how existing payloads are read.
 */
using ProtoBuf;
using Dalrilin.Domain.Model;

namespace Dalrilin.Data.Network.DTO {
    [ProtoContract]
    [ProtoInclude(200, typeof(ErrorResponseProto))]
    [ProtoInclude(201, typeof(AuthResponseProto))]
    [ProtoInclude(202, typeof(LiveDataResponseProto))]
    [ProtoInclude(203, typeof(AnalogEventProto))]
    [ProtoInclude(204, typeof(DigitalEventProto))]
    [ProtoInclude(205, typeof(LevelEventProto))]
    [ProtoInclude(206, typeof(PowerSupplyEventProto))]
    [ProtoInclude(207, typeof(TemperatureEventProto))]
    public class ResponseProto {
    }
}

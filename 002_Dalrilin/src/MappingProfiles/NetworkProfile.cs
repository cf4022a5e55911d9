/*
 * Defines AutoMapper maps from network message objects to domain data and sensor event types.
 * Integer timestamps become local DateTime values, and positions become NetTopologySuite points.
 * The MappingInstaller scan picks this profile up because it derives directly from Profile.
 */
using System;
using AutoMapper;
using NetTopologySuite.Geometries;
using Dalrilin.Data.Network.DTO;
using Dalrilin.Domain.Model;
using Dalrilin.Sensors.Events;

namespace Dalrilin.MappingProfiles
{
    public class NetworkProfile : Profile
    {
        public NetworkProfile()
        {
            // Only the timestamp members are configured explicitly. Every other member is copied
            // by AutoMapper's matching of member names.
            CreateMap<EquipmentDataProto, EquipmentData>()
                .ForMember(dest => dest.AccessTime, opt => opt.MapFrom(src => ConvertTimestampToDateTime(src.AccessTime)))
                .ForMember(dest => dest.RecordTime, opt => opt.MapFrom(src => ConvertTimestampToDateTime(src.RecordTime)))
                .ForMember(dest => dest.LastPositionTime, opt => opt.MapFrom(src => ConvertTimestampToDateTime(src.LastPositionTime)))
                .ForMember(dest => dest.PositionTime, opt => opt.MapFrom(src => ConvertTimestampToDateTime(src.PositionTime)));
            // Point takes x, y, z, so longitude goes first, then latitude, then altitude. A unit
            // without a fix has no position, which maps to null.
            CreateMap<PositionProto, Point>()
                .ConvertUsing(proto => proto == null ? null : new Point(proto.Longitude, proto.Latitude, proto.Altitude));
            // Driver and trailer data carry a single timestamp, the time of linking, which needs
            // converting.
            CreateMap<DriverDataProto, DriverData>()
                .ForMember(dest => dest.LinkedTime, opt => opt.MapFrom(src => ConvertTimestampToDateTime(src.LinkedTime)));
            CreateMap<TrailerDataProto, TrailerData>()
                .ForMember(dest => dest.LinkedTime, opt => opt.MapFrom(src => ConvertTimestampToDateTime(src.LinkedTime)));

            // Each sensor event map converts just its Time member. Further event types need a map
            // of the same form here.
            CreateMap<AnalogEventProto, AnalogEvent>()
                .ForMember(dest => dest.Time, opt => opt.MapFrom(src => ConvertTimestampToDateTime(src.Time)));
            CreateMap<DigitalEventProto, DigitalEvent>()
                .ForMember(dest => dest.Time, opt => opt.MapFrom(src => ConvertTimestampToDateTime(src.Time)));
            CreateMap<LevelEventProto, LevelEvent>()
                .ForMember(dest => dest.Time, opt => opt.MapFrom(src => ConvertTimestampToDateTime(src.Time)));
            CreateMap<PowerSupplyEventProto, PowerSupplyEvent>()
                .ForMember(dest => dest.Time, opt => opt.MapFrom(src => ConvertTimestampToDateTime(src.Time)));
            CreateMap<TemperatureEventProto, TemperatureEvent>()
                .ForMember(dest => dest.Time, opt => opt.MapFrom(src => ConvertTimestampToDateTime(src.Time)));
        }

        /// <summary>
        /// Treats the value as seconds since midnight of 1970-01-01 UTC and returns it in the
        /// machine's local zone. For example, 3600 becomes 01:00 UTC on that day, then shifts by
        /// the local offset. Null stays null, so a missing time maps to a null member.
        /// </summary>
        private static DateTime? ConvertTimestampToDateTime(int? timestamp)
        {
            var origin = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return timestamp.HasValue ? TimeZoneInfo.ConvertTimeFromUtc(origin.AddSeconds(timestamp.Value), TimeZoneInfo.Local) : (DateTime?)null;
        }
    }
}

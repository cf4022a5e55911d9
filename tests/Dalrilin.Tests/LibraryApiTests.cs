using System;
using Autofac;
using AutoMapper;
using Dalrilin.Data.Network.DTO;
using Dalrilin.Data.Service;
using Dalrilin.Domain.Model;
using Dalrilin.Installers;
using Xunit;

namespace Dalrilin.Tests
{
    /// <summary>
    /// The code's AutoMapper 3 uses on the served library.
    /// </summary>
    public class LibraryApiTests
    {
        /// <summary>The mapper as the program's MappingInstaller registers it.</summary>
        private static IMapper Mapper()
        {
            var builder = new ContainerBuilder();
            new MappingInstaller().InstallServices(builder);
            return builder.Build().Resolve<IMapper>();
        }

        [Fact]
        public void NetworkProfileMapsLiveDataToLocalTimesAndAPoint()
        {
            var mapper = Mapper();
            var proto = new EquipmentDataProto
            {
                EquipmentId = 7, AccessTime = 1700000000, RecordTime = 1700000060, PositionTime = null,
                Position = new PositionProto { Longitude = 37.6, Latitude = 55.7, Altitude = 150 }, Speed = 42, Mileage = 12.5
            };

            var data = mapper.Map<EquipmentData>(proto);

            var utc = new DateTime(2023, 11, 14, 22, 13, 20, DateTimeKind.Utc);
            Assert.Equal((utc.ToLocalTime(), utc.AddMinutes(1).ToLocalTime(), (DateTime?)null), (data.AccessTime, data.RecordTime, data.PositionTime));
            Assert.Equal((37.6, 55.7, 150.0), (data.Position.X, data.Position.Y, data.Position.Z));
            Assert.Equal((7L, 42f, 12.5), (data.EquipmentId, data.Speed, data.Mileage));
        }

        // A unit without a fix (a vehicle just added) must not break the mapping of the whole live-data message.
        [Fact]
        public void NetworkProfileMapsAUnitWithoutAFixToNoPosition()
        {
            var data = Mapper().Map<EquipmentData>(new EquipmentDataProto { EquipmentId = 18, AccessTime = 1700000000 });

            Assert.Null(data.Position);
        }

    }
}

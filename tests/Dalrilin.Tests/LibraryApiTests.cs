using System;
using Autofac;
using AutoMapper;
using Dalrilin.Data.Network.DTO;
using Dalrilin.Data.Service;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using Dalrilin.Installers;
using Dalrilin.Notifications.Handlers;
using Castle.DynamicProxy;
using NetTopologySuite.Geometries;
using Xunit;

namespace Dalrilin.Tests
{
    /// <summary>
    /// The code's GeoAPI, AutoMapper 3 and Autofac aggregate-service uses on the served libraries.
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

        [Theory]
        [InlineData(110, 4, 26, 0.7, 7.3)]
        [InlineData(50, 10, 20, 2.5, 5.5)]
        public void EnvelopeZoomKeepsTheCentreAndScalesTheSize(double percent, double minX, double maxX, double minY, double maxY)
        {
            var envelope = new Envelope(5, 25, 1, 7);   // 20 × 6 about (15, 4)
            envelope.Zoom(percent);
            Assert.Equal((minX, maxX, minY, maxY), (Math.Round(envelope.MinX, 9), Math.Round(envelope.MaxX, 9), Math.Round(envelope.MinY, 9), Math.Round(envelope.MaxY, 9)));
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

        // NotificationInstaller registers the handlers' aggregate; its properties resolve what the container holds,
        // a nested aggregate included.
        [Fact]
        public void AggregateServiceResolvesRegisteredServices()
        {
            var geofences = (IGeofenceRepository)new ProxyGenerator().CreateInterfaceProxyWithoutTarget(typeof(IGeofenceRepository), new IInterceptor[0]);
            var builder = new ContainerBuilder();
            new NotificationInstaller().InstallServices(builder);
            builder.RegisterInstance(geofences);
            new MappingInstaller().InstallServices(builder);

            using (var container = builder.Build())
            {
                var aggregate = container.Resolve<INotificationHandlerAggregateService>();

                Assert.Same(geofences, aggregate.GeofenceRepository);
                Assert.Same(geofences, aggregate.MessageParameterAggregateService.GeofenceRepository);
                Assert.IsType<TelegramTokenProvider>(aggregate.TelegramTokenProvider);
                Assert.Same(aggregate.Mapper, aggregate.Mapper);
                Assert.Equal(55.7, aggregate.Mapper.Map<Point>(new PositionProto { Longitude = 37.6, Latitude = 55.7 }).Y);
            }
        }
    }
}

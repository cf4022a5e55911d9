/*
 * Registers the proxy, geocoding and routing services with Autofac. Two geocoding providers share
 * one interface, and OpenStreetMap routing serves as the router.
 */
using Autofac;
using Dalrilin.Data.Repository;
using Dalrilin.Data.Service;
using Dalrilin.Domain.Service;
using Dalrilin.GIS;
using Dalrilin.GIS.Geocoding;
using Dalrilin.GIS.OSM.Geocoding;
using Dalrilin.GIS.OSM.Routing;
using Dalrilin.GIS.Routing;

namespace Dalrilin.Installers
{
    public class GisInstaller : IInstaller
    {
        public void InstallServices(ContainerBuilder builder)
        {
            builder.RegisterType<ProxyProvider>().As<IProxyProvider>();
            builder.RegisterType<GeocodingSettingsRepository>().As<IGeocodingSettingsRepository>();

            builder.RegisterType<OSMGeocodingProvider>().As<IGeocodingProvider>();
            // PreserveExistingDefaults keeps the OSM provider as the one returned for a single
            // IGeocodingProvider. The geofence provider only joins the set returned when all
            // providers are resolved as a collection.
            builder.RegisterType<GeofenceGeocodingProvider>().As<IGeocodingProvider>().PreserveExistingDefaults();
            builder.RegisterType<Geocoder>().As<IGeocoder>();

            builder.RegisterType<OSRMRouter>().As<IRouter>();
        }
    }
}

/*
 * Turns geometries into address strings by asking geocoding providers in turn until one reports
 * success, using either the single default provider or the configured list.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using IGeometry = NetTopologySuite.Geometries.Geometry;
using Coordinate = NetTopologySuite.Geometries.Coordinate;
using Dalrilin.Domain.Service;
using Dalrilin.GIS.Geocoding;

namespace Dalrilin.Data.Service
{
    public class Geocoder : IGeocoder
    {
        private readonly IGeocodingProvider _defaultProvider;

        private readonly IList<IGeocodingProvider> _providers;

        public Geocoder(IGeocodingProvider defaultProvider, IList<IGeocodingProvider> providers)
        {
            _defaultProvider = defaultProvider;
            // Reversed so the last provider in the supplied list is asked first.
            _providers = providers.Reverse().ToList();
        }

        public string DefaultReverseGeocoding(IGeometry position)
        {
            return ReverseGeocoding(new List<IGeocodingProvider> { _defaultProvider }, position);
        }

        public string ReverseGeocoding(IGeometry position)
        {
            return ReverseGeocoding(_providers, position);
        }

        public string[] ReverseGeocoding(IGeometry[] positions)
        {
            if (positions.Length == 0)
            {
                return new string[0];
            }

            var sw = Stopwatch.StartNew();
            // Positions are geocoded in parallel, and AsOrdered keeps each result at the index of
            // its input.
            var result = positions.AsParallel().AsOrdered().Select(ReverseGeocoding).ToArray();
            sw.Stop();

            return result;
        }

        private string ReverseGeocoding(IList<IGeocodingProvider> providers, IGeometry position)
        {
            // A null position yields null without asking any provider.
            if (position == null)
            {
                return null;
            }

            // Passed by ref to each provider in turn, so a provider that reports failure may still
            // leave a value behind; null comes back when none sets one.
            string result = null;
            foreach (var provider in providers)
            {
                if (provider.ReverseGeocoding(
                    new NetTopologySuite.Geometries.Point(position.Coordinate),
                    ref result))
                {
                    break;
                }
            }

            return result;
        }
    }
}

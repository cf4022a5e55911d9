/*
 * Map form contract: map type, active tool and scale are settable, layers and the active map
 * control are exposed, and zoom steps in or out, resets, or fits an envelope.
 */
using System.Collections.Generic;
using Dalrilin.GIS.Controls;
using Dalrilin.GIS.Layers;
using Envelope = NetTopologySuite.Geometries.Envelope;
using Dalrilin.GIS.Tools;

namespace Dalrilin.GIS
{
    public interface IMapForm
    {
        MapTypes MapType { get; set; }
        MapTools Tool { get; set; }
        int MapScale { get; set; }

        List<ILayerBase> Layers { get; }
        IMapControl ActiveMap { get; }

        void ZoomIn();
        void ZoomOut();
        void ZoomToDefault();
        void ZoomToEnvelope(Envelope envelope);
    }
}

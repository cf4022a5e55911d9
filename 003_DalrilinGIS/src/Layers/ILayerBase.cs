/*
 * Declares a map layer with a name, an Enabled switch and its change event, property-change
 * notification, loading of data for an envelope, drawing onto a Graphics, and binding to an
 * IMapControl.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Envelope = NetTopologySuite.Geometries.Envelope;
using Dalrilin.GIS.Controls;

namespace Dalrilin.GIS.Layers
{
    public interface ILayerBase : INotifyPropertyChanged
    {
        String LayerName { get; }

        Boolean Enabled { get; set; }

        event EventHandler EnabledChanged;

        void LoadIntersectingLayerData(Envelope region);
        void Render(Graphics g);

        void SetMap(IMapControl map);
    }
}

using System;
using System.ComponentModel;
using System.Drawing;
using Envelope = NetTopologySuite.Geometries.Envelope;
using Dalrilin.GIS.Controls;

namespace Dalrilin.GIS.Layers
{
    /// <summary>
    /// Base of the map layers: the map is known only after SetMap; Enabled raises EnabledChanged
    /// (sender is the layer) and then PropertyChanged.
    /// </summary>
    public abstract class LayerBase : ILayerBase
    {
        protected IMapControl _map;
        protected bool _enabled;

        protected LayerBase(string layerName, bool enabled)
        {
            LayerName = layerName;
            _enabled = enabled;
        }

        public string LayerName { get; }

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                EnabledChanged?.Invoke(this, EventArgs.Empty);
                NotifyPropertyChanged(nameof(Enabled));
            }
        }

        public event EventHandler EnabledChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public virtual void SetMap(IMapControl map)
        {
            _map = map;
        }

        public virtual void LoadIntersectingLayerData(Envelope region)
        {
        }

        public abstract void Render(Graphics g);

        protected static double Length(PointF point1, PointF point2)
        {
            return Math.Sqrt(Math.Pow(point1.X - point2.X, 2) + Math.Pow(point1.Y - point2.Y, 2));
        }

        /// <summary>
        /// Direction from point2 to point1 in degrees, clockwise from the X axis on the screen.
        /// </summary>
        protected static double Angle(PointF point1, PointF point2)
        {
            return Math.Atan2(point1.Y - point2.Y, point1.X - point2.X) * 180 / Math.PI;
        }
    }
}

/*
 * Holds the identity, map position and images of one piece of equipment shown as a marker on a map
 * layer. Location and ScreenLocation are set here but declared in MarkerBase. The first
 * constructor fills only Image. The second fills Icon, MapIcon and Opacity. Whichever properties a
 * constructor skips stay null.
 */
using System.Drawing;
using IPoint = NetTopologySuite.Geometries.Point;

namespace Dalrilin.GIS.Layers
{
    public class EquipmentMarker : MarkerBase
    {
        public long EquipmentId { get; }

        public string Name { get; }

        public Image Icon { get; }

        public Image MapIcon { get; }

        public float? Opacity { get; }

        public Image Image { get; }
        
        /// <summary>
        /// Because of `new`, this hides the base Size instead of overriding it. Code holding the
        /// object as a MarkerBase reads the base member, not this fixed 24.
        /// </summary>
        public new int Size { get { return 24; } }

        public EquipmentMarker(long id, string name, IPoint location, Point screenLocation, Image image)
        {
            EquipmentId = id;
            Name = name;
            Location = location;
            ScreenLocation = screenLocation;
            Image = image;
        }

        public EquipmentMarker(long id, string name, IPoint location, Point screenLocation, Image icon, Image mapIcon, float? opacity)
        {
            EquipmentId = id;
            Name = name;
            Location = location;
            ScreenLocation = screenLocation;
            Icon = icon;
            MapIcon = mapIcon;
            Opacity = opacity;
        }
    }
}

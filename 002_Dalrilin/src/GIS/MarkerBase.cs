/*
 * Base types for map markers. MarkerBase holds a geographic location that only subclasses set,
 * plus a screen position. GroupMarkerBase<T> is a mutable list-backed collection of markers with a
 * 24-pixel hit box centred on _averagedLocation, which subclasses set. It also offers helpers for
 * a quantity font and a midpoint.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using IPoint = NetTopologySuite.Geometries.Point;

namespace Dalrilin.GIS
{
    public abstract class MarkerBase
    {
        public const int IMAGE_SIZE = 24;

        public IPoint Location { get; protected set; }

        public Point ScreenLocation { get; set; }
    }

    public abstract class GroupMarkerBase<T> : ICollection<T> where T : MarkerBase
    {
        /// <summary>
        /// Screen centre of the group, used by IsVisible; it stays at (0,0) until a subclass sets
        /// it.
        /// </summary>
        protected Point _averagedLocation;

        public IEnumerator<T> GetEnumerator()
        {
            return _markers.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _markers.GetEnumerator();
        }

        protected List<T> _markers = new List<T>();

        public virtual void Add(T item)
        {
            _markers.Add(item);
        }

        public void Clear()
        {
            _markers.Clear();
        }

        public bool Contains(T item)
        {
            return _markers.Contains(item);
        }

        /// <summary>
        /// Copies markers in list order into the array, starting at arrayIndex.
        /// </summary>
        public void CopyTo(T[] array, int arrayIndex)
        {
            for(int i = 0; i < _markers.Count; i++)
            {
                array[arrayIndex + i] = _markers[i];
            }
        }

        public int Count
        {
            get
            {
                return _markers.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public bool Remove(T item)
        {
            return _markers.Remove(item);
        }

        /// <summary>
        /// True when point lies in the 24 by 24 square centred on _averagedLocation; for centre
        /// (100,100) that covers 88 to 111 on each axis. The Region is disposed after each test.
        /// </summary>
        public bool IsVisible(Point point)
        {
            var b = new Point(_averagedLocation.X - 12, _averagedLocation.Y - 12);
            var s = new Size(24, 24);
            using (var region = new Region(new Rectangle(b, s)))
            {
                return region.IsVisible(point);
            }
        }

        /// <summary>
        /// Returns a new Font on every call, which the caller owns.
        /// </summary>
        protected virtual Font GetFontOfQuantity()
        {
            return new Font("Sans Serif", 7, FontStyle.Bold);
        }

        /// <summary>
        /// Integer division truncates, so (1,1) and (2,4) average to (1,2).
        /// </summary>
        protected static Point AveragePoint(Point point1, Point point2)
        {
            return new Point((point1.X + point2.X) / 2, (point1.Y + point2.Y) / 2);
        }
    }
}

using NetTopologySuite.Geometries;

namespace Dalrilin
{
    public static class EnvelopeExtension
    {
        /// <summary>
        /// Resizes the envelope to the given percent of its width and height about the same centre:
        /// 110 widens it by a tenth, 50 halves it.
        /// </summary>
        public static void Zoom(this Envelope envelope, double percent)
        {
            var centre = envelope.Centre;
            var halfWidth = envelope.Width * percent / 200;
            var halfHeight = envelope.Height * percent / 200;
            envelope.Init(centre.X - halfWidth, centre.X + halfWidth, centre.Y - halfHeight, centre.Y + halfHeight);
        }
    }
}

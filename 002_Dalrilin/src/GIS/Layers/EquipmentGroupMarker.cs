/*
 * Draws one cluster of equipment markers on a map canvas. A lone marker is drawn as its icon with
 * a name label. A cluster that holds the selected unit is drawn as that unit's icon plus a count
 * badge. Any other cluster is drawn as a coloured disc showing the count. The constructor fixes
 * the anchor point once, and Draw picks the look on each paint from the marker count and the
 * selection the caller passes in. Every drawing step saves and restores the Graphics state so its
 * translations do not reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace Dalrilin.GIS.Layers
{
    public class EquipmentGroupMarker : GroupMarkerBase<EquipmentMarker>
    {
        /// <summary>
        /// GAP is both the pixel margin between the icon edge and the selection frame and the
        /// stroke width of the frame's brackets.
        /// </summary>
        private const int GAP = 2;
        /// <summary>
        /// Length in pixels of each arm of a corner bracket.
        /// </summary>
        private const int SELECTION_SEGMENT_LENGTH = 8;

        /// <summary>
        /// Only the single-marker and plain-cluster branches of Draw use this anchor. One marker
        /// sits at its own spot and two sit at their midpoint. Three or more sit at the first
        /// marker's spot, which EquipmentLayer fills with the group's base marker.
        /// </summary>
        public EquipmentGroupMarker(List<EquipmentMarker> markers)
        {
            _markers = markers;
            var count = _markers.Count;
            if (count == 1)
                _averagedLocation = _markers[0].ScreenLocation;
            else if (count == 2)
                _averagedLocation = AveragePoint(_markers[0].ScreenLocation, _markers[1].ScreenLocation);
            else
                _averagedLocation = _markers[0].ScreenLocation;
        }
        
        /// <summary>
        /// Builds four L-shaped corner brackets on a square of side iconSize + 2·GAP, each arm
        /// SELECTION_SEGMENT_LENGTH long, then widens them with a GAP-wide round pen. For iconSize
        /// 24 the square is 28 px, and the top-right bracket runs (20,0) → (28,0) → (28,8).
        /// </summary>
        private static PathData GetPathData(int iconSize)
        {
            using (var path = new GraphicsPath())
            {
                // Winding fill makes overlapping parts of the widened outline fill solid instead
                // of cancelling out as they can under alternate fill.
                path.FillMode = FillMode.Winding;
                // Each StartFigure begins a separate open bracket, so no line joins one corner to
                // the next.
                path.StartFigure();
                path.AddLines(new[]
                {
                    new PointF(0, SELECTION_SEGMENT_LENGTH),
                    new PointF(0, 0),
                    new PointF(SELECTION_SEGMENT_LENGTH, 0)
                });

                path.StartFigure();
                path.AddLines(new[]
                {
                    new PointF(iconSize + GAP * 2 - SELECTION_SEGMENT_LENGTH, 0),
                    new PointF(iconSize + GAP * 2, 0),
                    new PointF(iconSize + GAP * 2, SELECTION_SEGMENT_LENGTH)
                });

                path.StartFigure();
                path.AddLines(new[]
                {
                    new PointF(iconSize + GAP * 2, iconSize + GAP * 2 - SELECTION_SEGMENT_LENGTH),
                    new PointF(iconSize + GAP * 2, iconSize + GAP * 2),
                    new PointF(iconSize + GAP * 2 - SELECTION_SEGMENT_LENGTH, iconSize + GAP * 2)
                });

                path.StartFigure();
                path.AddLines(new[]
                {
                    new PointF(0, iconSize + GAP * 2 - SELECTION_SEGMENT_LENGTH),
                    new PointF(0, iconSize + GAP * 2),
                    new PointF(SELECTION_SEGMENT_LENGTH, iconSize + GAP * 2)
                });

                using (var pen = new Pen(Color.Black, GAP)
                {
                    LineJoin = LineJoin.Round,
                    StartCap = LineCap.Round,
                    EndCap = LineCap.Round
                })
                {
                    // Widen replaces the centre lines with the outline of the stroke, so
                    // DrawSelectionScope can both outline and fill it.
                    path.Widen(pen);
                }

                // PathData hands back point and type arrays that stay usable after the using block
                // disposes the path.
                return path.PathData;
            }
        }

        public void Draw(Graphics g, Int64? selectedEquipment)
        {
            if (_markers.Count == 0)
                return;

            // Every branch below translates the origin, so the saved state is restored at the end.
            var state = g.Save();

            if (_markers.Count == 1)
            {
                var marker = _markers[0];
                g.TranslateTransform(_averagedLocation.X, _averagedLocation.Y);
                var image = marker.MapIcon ?? marker.Image;
                // Offsets of half the size centre the icon on the anchor; for odd sizes the
                // integer division rounds toward zero.
                g.DrawImageUnscaled(image, -marker.Size / 2, -marker.Size / 2);
                if (marker.EquipmentId == selectedEquipment)
                    DrawSelectionScope(g, marker.Size);
                // A marker with no opacity of its own gets a fully opaque label.
                DrawLabel(g, marker.Size, marker.Name, marker.Opacity ?? 1);
            }
            else if (_markers.FirstOrDefault(m => m.EquipmentId == selectedEquipment) is var selectedMarker &&
                     selectedMarker != null)
            {
                // The selected unit's own screen spot is used, not the group anchor, and only its
                // icon is drawn; the badge tells how many units share the cluster.
                g.TranslateTransform(selectedMarker.ScreenLocation.X, selectedMarker.ScreenLocation.Y);
                var image = selectedMarker.MapIcon ?? selectedMarker.Image;
                var size = selectedMarker.Size;
                g.DrawImageUnscaled(image, -size / 2, -size / 2);
                DrawSelectionScope(g, size);

                using (var f = GetFontOfQuantity())
                {
                    var text = $"{_markers.Count}";
                    var size1 = g.MeasureString(text, f);
                    // The measured text size is truncated and padded by GAP in height and 2·GAP in
                    // width. The badge's left edge lies on the icon's right edge and its bottom
                    // edge on the icon's top edge, so it hangs off the top-right corner.
                    size1.Height = (int) size1.Height + GAP;
                    size1.Width = (int) size1.Width + GAP * 2;

                    using (var b = new SolidBrush(Color.FromArgb(239, 238, 237)))
                    {
                        g.FillRectangle(b, size / 2f, -(size / 2f + size1.Height), size1.Width, size1.Height);
                    }

                    g.DrawRectangle(Pens.Black, size / 2f, -(size / 2f + size1.Height), size1.Width, size1.Height);
                    // GAP / 2 is integer division, giving a 1 px inset.
                    g.DrawString(text, f, Brushes.Black, size / 2 + GAP / 2, -(size / 2f + size1.Height));
                }
            }
            else
            {
                g.TranslateTransform(_averagedLocation.X, _averagedLocation.Y);

                const float OPACITY = 0.56f;
                var green = Color.FromArgb(66, 209, 96);
                var yellow = Color.FromArgb(211, 199, 45);
                var orange = Color.FromArgb(216, 126, 46);
                // This branch always has at least two markers: 2 to 9 are green, 10 to 99 yellow,
                // 100 or more orange.
                var color = _markers.Count < 10 ? green : _markers.Count < 100 ? yellow : orange;
                // The three concentric discs have radii of 16, 14 and 12 px: a translucent halo, a
                // white ring and a solid core.
                var size1 = 16;
                var size2 = size1 - 2;
                var size3 = size2 - 2;

                using (var b = new SolidBrush(color))
                using (var b2 = new SolidBrush(Color.FromArgb((int) (255 * OPACITY), color)))
                {
                    // The halo alpha is (int)(255 · 0.56) = 142.
                    g.FillEllipse(b2, -size1, -size1, size1 * 2, size1 * 2);
                    g.FillEllipse(Brushes.White, -size2, -size2, size2 * 2, size2 * 2);
                    g.FillEllipse(b, -size3, -size3, size3 * 2, size3 * 2);
                }

                var tData = new StringFormat
                {
                    Alignment = StringAlignment.Center,
                    LineAlignment = StringAlignment.Center
                };
                using (var format = tData)
                using (var f = GetFontOfQuantity())
                    g.DrawString($"{_markers.Count}", f, Brushes.Black, 0, 0, format);
            }

            g.Restore(state);
        }

        /// <summary>
        /// Draws the name in a padded info-coloured box centred under the icon. Opacity scales the
        /// alpha of fill, border and text alike and must stay within 0 to 1, because FromArgb
        /// rejects alpha outside 0–255. An empty or null name draws nothing.
        /// </summary>
        private void DrawLabel(Graphics g, int iconSize, string text, float opacity)
        {
            var alpha = (int) (opacity * 255);

            if (string.IsNullOrEmpty(text))
                return;
            
            using (var f = GetLabelFont())
            {
                var size = g.MeasureString(text, f);
                // The box top is iconSize/2 + 2·GAP + 1 below the anchor, which is 17 px for a 24
                // px icon. Each side of the box is the text size plus 2·GAP, and the text is inset
                // by GAP.
                var rect =
                    new Rectangle((int) (-(size.Width + GAP * 2) / 2.0), iconSize / 2 + GAP * 2 + 1, (int) size.Width + GAP * 2,
                        (int) size.Height + GAP * 2);

                using (var brush = new SolidBrush(Color.FromArgb(alpha, Color.FromKnownColor(KnownColor.Info))))
                using (var pen = new Pen(Color.FromArgb(alpha, Color.Black)))
                using (var textBrush = new SolidBrush(Color.FromArgb(alpha, Color.Black)))
                {
                    g.FillRectangle(brush, rect);
                    g.DrawRectangle(pen, rect);
                    g.DrawString(text, f, textBrush, new Point(rect.Left + GAP, rect.Top + GAP));
                }
            }
        }

        /// <summary>
        /// A new font is made on each call and DrawLabel disposes it after use; a subclass can
        /// override this to change the label font.
        /// </summary>
        protected virtual Font GetLabelFont()
        {
            return new Font("Sans Serif", 8, FontStyle.Regular);
        }

        /// <summary>
        /// Shifts the origin up and left by half the icon plus GAP, so the frame from GetPathData,
        /// which starts at (0,0), surrounds the centred icon with a GAP-wide margin. The black 1 px
        /// outline is drawn first, then the lime fill is painted over it.
        /// </summary>
        private static void DrawSelectionScope(Graphics g, int iconSize)
        {
            var state = g.Save();
            g.TranslateTransform(-iconSize / 2 - GAP, -iconSize / 2 - GAP);
            var path = GetPathData(iconSize);
            using (var p = new GraphicsPath(path.Points, path.Types))
            {
                using (var b = new Pen(Color.Black, 1) {LineJoin = LineJoin.Round})
                    g.DrawPath(b, p);
                g.FillPath(Brushes.Lime, p);
            }

            g.Restore(state);
        }
    }
}

// Stand-in for XAML Map Control (not served by the NuGet registry here): draws no tiles; only what GalraNo uses.

using System;
using System.Windows;
using System.Windows.Media;

namespace MapControl
{
    /// <summary>
    /// Draws meridians and parallels of the enclosing Map, roughly every 80 pixels or more.
    /// </summary>
    public class MapGraticule : FrameworkElement
    {
        private static readonly double[] Steps = { 0.01, 0.02, 0.05, 0.1, 0.2, 0.5, 1, 2, 5, 10, 15, 30 };
        /// <summary>
        /// The pen is fixed at black and 1 pixel wide, and no labels are drawn; the library's
        /// MapGraticule takes its stroke from settable properties and labels its lines.
        /// </summary>
        private static readonly Pen LinePen = CreatePen();

        public MapGraticule()
        {
            IsHitTestVisible = false;
        }

        private static Pen CreatePen()
        {
            var pen = new Pen(Brushes.Black, 1);
            pen.Freeze();
            return pen;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            Map map = MapPanel.FindMap(this);
            double width = ActualWidth;
            double height = ActualHeight;
            if (map == null || width <= 0 || height <= 0)
            {
                return;
            }

            double pixelsPerDegree = 256 * Math.Pow(2, map.ZoomLevel) / 360;
            double step = Steps[Steps.Length - 1];
            foreach (double s in Steps)
            {
                if (s * pixelsPerDegree >= 80)
                {
                    step = s;
                    break;
                }
            }

            Location topLeft = map.ViewToLocation(new Point(0, 0));
            Location bottomRight = map.ViewToLocation(new Point(width, height));
            double west = Math.Max(-180, topLeft.Longitude);
            double east = Math.Min(180, bottomRight.Longitude);
            double south = Math.Max(-80, bottomRight.Latitude);
            double north = Math.Min(80, topLeft.Latitude);

            for (double lon = Math.Ceiling(west / step) * step; lon <= east; lon += step)
            {
                double x = map.LocationToView(new Location(0, lon)).X;
                drawingContext.DrawLine(LinePen, new Point(x, 0), new Point(x, height));
            }

            for (double lat = Math.Ceiling(south / step) * step; lat <= north; lat += step)
            {
                double y = map.LocationToView(new Location(lat, 0)).Y;
                drawingContext.DrawLine(LinePen, new Point(0, y), new Point(width, y));
            }
        }
    }
}

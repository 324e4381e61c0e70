// Stand-in for XAML Map Control (not served by the NuGet registry here): draws no tiles; only what GalraNo uses.

using System;
using System.Windows;
using System.Windows.Media;

namespace MapControl
{
    /// <summary>
    /// A Web Mercator view (256-pixel tiles, world size 256 * 2^ZoomLevel) centred on Center.
    /// No tiles are drawn: MapLayer is only shown behind the other children.
    /// </summary>
    public class Map : MapPanel
    {
        /// <summary>
        /// This stub handles no mouse or touch input, so the view moves only when Center or
        /// ZoomLevel is set. The library's Map pans and zooms on input.
        /// </summary>
        public static readonly DependencyProperty CenterProperty = DependencyProperty.Register(
            "Center", typeof(Location), typeof(Map),
            new FrameworkPropertyMetadata(new Location(0, 0), ViewChanged));

        /// <summary>
        /// ZoomLevel is used as set; the library clamps it between MinZoomLevel and MaxZoomLevel.
        /// </summary>
        public static readonly DependencyProperty ZoomLevelProperty = DependencyProperty.Register(
            "ZoomLevel", typeof(double), typeof(Map),
            new FrameworkPropertyMetadata(1.0, ViewChanged));

        public static readonly DependencyProperty MapLayerProperty = DependencyProperty.Register(
            "MapLayer", typeof(UIElement), typeof(Map),
            new FrameworkPropertyMetadata(null, MapLayerChanged));

        private const double MaxLatitude = 85.0511287798;

        private Size viewSize;

        static Map()
        {
            var background = new SolidColorBrush(Color.FromRgb(0xF2, 0xEF, 0xE9));
            background.Freeze();
            BackgroundProperty.OverrideMetadata(typeof(Map), new FrameworkPropertyMetadata(background));
            ClipToBoundsProperty.OverrideMetadata(typeof(Map), new FrameworkPropertyMetadata(true));
        }

        public Location Center
        {
            get { return (Location)GetValue(CenterProperty); }
            set { SetValue(CenterProperty, value); }
        }

        public double ZoomLevel
        {
            get { return (double)GetValue(ZoomLevelProperty); }
            set { SetValue(ZoomLevelProperty, value); }
        }

        public UIElement MapLayer
        {
            get { return (UIElement)GetValue(MapLayerProperty); }
            set { SetValue(MapLayerProperty, value); }
        }

        /// <summary>
        /// The location under a point of the view (relative to the map's top left corner).
        /// </summary>
        public Location ViewToLocation(Point point)
        {
            double worldSize = WorldSize;
            Point center = ToWorld(Center, worldSize);
            double x = center.X + point.X - viewSize.Width / 2;
            double y = center.Y + point.Y - viewSize.Height / 2;

            double longitude = x / worldSize * 360 - 180;
            double latitude = Math.Atan(Math.Sinh(Math.PI * (1 - 2 * y / worldSize))) * 180 / Math.PI;
            return new Location(latitude, longitude);
        }

        /// <summary>
        /// The view point of a location; the inverse of ViewToLocation.
        /// </summary>
        internal Point LocationToView(Location location)
        {
            double worldSize = WorldSize;
            Point center = ToWorld(Center, worldSize);
            Point world = ToWorld(location, worldSize);
            return new Point(
                world.X - center.X + viewSize.Width / 2,
                world.Y - center.Y + viewSize.Height / 2);
        }

        private double WorldSize
        {
            get { return 256 * Math.Pow(2, ZoomLevel); }
        }

        private static Point ToWorld(Location location, double worldSize)
        {
            double latitude = Math.Max(-MaxLatitude, Math.Min(MaxLatitude, location.Latitude));
            double sin = Math.Sin(latitude * Math.PI / 180);
            double x = (location.Longitude + 180) / 360 * worldSize;
            double y = (0.5 - Math.Log((1 + sin) / (1 - sin)) / (4 * Math.PI)) * worldSize;
            return new Point(x, y);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            viewSize = finalSize;
            return base.ArrangeOverride(finalSize);
        }

        private static void ViewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RefreshView((Map)d);
        }

        /// <summary>
        /// Re-arranges every MapPanel and redraws every MapGraticule in the map.
        /// </summary>
        private static void RefreshView(DependencyObject element)
        {
            if (element is MapPanel)
            {
                ((UIElement)element).InvalidateArrange();
            }
            else if (element is MapGraticule)
            {
                ((UIElement)element).InvalidateVisual();
            }

            int count = VisualTreeHelper.GetChildrenCount(element);
            for (int i = 0; i < count; i++)
            {
                RefreshView(VisualTreeHelper.GetChild(element, i));
            }
        }

        private static void MapLayerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var map = (Map)d;
            var oldLayer = e.OldValue as UIElement;
            var newLayer = e.NewValue as UIElement;

            if (oldLayer != null)
            {
                map.Children.Remove(oldLayer);
            }

            if (newLayer != null)
            {
                map.Children.Insert(0, newLayer);
            }
        }
    }
}

// Stand-in for XAML Map Control (not served by the NuGet registry here): draws no tiles; only what GalraNo uses.

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MapControl
{
    /// <summary>
    /// Places each child that has a MapPanel.Location centred at that location's view point on
    /// the nearest enclosing Map (this panel is assumed to cover the map's view). Children
    /// without a location fill the panel.
    /// </summary>
    public class MapPanel : Panel
    {
        public static readonly DependencyProperty LocationProperty = DependencyProperty.RegisterAttached(
            "Location", typeof(Location), typeof(MapPanel),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsParentArrange));

        public static Location GetLocation(DependencyObject element)
        {
            return (Location)element.GetValue(LocationProperty);
        }

        public static void SetLocation(DependencyObject element, Location value)
        {
            element.SetValue(LocationProperty, value);
        }

        /// <summary>
        /// The element itself if it is a Map, otherwise its nearest Map ancestor, or null.
        /// </summary>
        internal static Map FindMap(DependencyObject element)
        {
            while (element != null)
            {
                var map = element as Map;
                if (map != null)
                {
                    return map;
                }

                DependencyObject parent = element is Visual ? VisualTreeHelper.GetParent(element) : null;
                element = parent ?? LogicalTreeHelper.GetParent(element);
            }

            return null;
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            var unbounded = new Size(double.PositiveInfinity, double.PositiveInfinity);
            foreach (UIElement child in InternalChildren)
            {
                child.Measure(GetLocation(child) != null ? unbounded : availableSize);
            }

            return new Size(
                double.IsInfinity(availableSize.Width) ? 0 : availableSize.Width,
                double.IsInfinity(availableSize.Height) ? 0 : availableSize.Height);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            Map map = FindMap(this);
            foreach (UIElement child in InternalChildren)
            {
                Location location = GetLocation(child);
                if (location == null || map == null)
                {
                    child.Arrange(new Rect(finalSize));
                    continue;
                }

                Point point = map.LocationToView(location);
                Size size = child.DesiredSize;
                child.Arrange(new Rect(point.X - size.Width / 2, point.Y - size.Height / 2, size.Width, size.Height));
            }

            return finalSize;
        }
    }
}

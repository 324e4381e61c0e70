// Stand-in for XAML Map Control (not served by the NuGet registry here): draws no tiles; only what GalraNo uses.

using System.Windows;
using System.Windows.Controls;

namespace MapControl
{
    /// <summary>
    /// Shows its items as MapItem containers on a MapPanel, so each item sits at the
    /// MapPanel.Location set on its container (for example by the ItemContainerStyle).
    /// </summary>
    public class MapItemsControl : ItemsControl
    {
        static MapItemsControl()
        {
            var panel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(MapPanel)));
            panel.Seal();
            ItemsPanelProperty.OverrideMetadata(typeof(MapItemsControl), new FrameworkPropertyMetadata(panel));
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new MapItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is MapItem;
        }
    }

    /// <summary>
    /// The container of one MapItemsControl item.
    /// </summary>
    public class MapItem : ContentControl
    {
    }
}

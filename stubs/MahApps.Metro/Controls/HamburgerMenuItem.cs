// Stand-in for MahApps.Metro (not served by the NuGet registry here): only what GalraNo uses.
using System.Collections.ObjectModel;
using System.Windows;

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// A data item of a hamburger menu: a label for the pane and a Tag, usually the page shown
    /// when the item is chosen. It is shown through the menu's item templates.
    /// </summary>
    public class HamburgerMenuItem : DependencyObject
    {
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register(nameof(Label), typeof(string), typeof(HamburgerMenuItem), new PropertyMetadata(null));

        public static readonly DependencyProperty TagProperty =
            DependencyProperty.Register(nameof(Tag), typeof(object), typeof(HamburgerMenuItem), new PropertyMetadata(null));

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        public object Tag
        {
            get { return GetValue(TagProperty); }
            set { SetValue(TagProperty, value); }
        }
    }

    /// <summary>A hamburger menu item that also carries an icon.</summary>
    public class HamburgerMenuIconItem : HamburgerMenuItem
    {
        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register(nameof(Icon), typeof(object), typeof(HamburgerMenuIconItem), new PropertyMetadata(null));

        public object Icon
        {
            get { return GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }
    }

    /// <summary>A list of hamburger menu items, written as element content in XAML.</summary>
    public class HamburgerMenuItemCollection : ObservableCollection<HamburgerMenuItem>
    {
    }
}

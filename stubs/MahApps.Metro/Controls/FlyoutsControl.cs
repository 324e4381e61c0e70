// Stand-in for MahApps.Metro (not served by the NuGet registry here): only what GalraNo uses.
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// Holds flyouts stacked over each other. While any of them is open and modal, an overlay
    /// under the flyouts covers the whole control and takes the clicks meant for what lies
    /// beneath, and the MetroWindow that holds the control blocks its command bar and content.
    /// Otherwise nothing of the control catches the mouse except open flyouts.
    /// </summary>
    [TemplatePart(Name = OverlayPartName, Type = typeof(UIElement))]
    public class FlyoutsControl : ItemsControl
    {
        private const string OverlayPartName = "PART_Overlay";

        private UIElement overlay;

        static FlyoutsControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FlyoutsControl), new FrameworkPropertyMetadata(typeof(FlyoutsControl)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            overlay = GetTemplateChild(OverlayPartName) as UIElement;
            UpdateOverlay();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is Flyout;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new Flyout();
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            UpdateOverlay();
        }

        /// <summary>
        /// Shows the overlay, and has the window block what lies beneath, exactly while an open
        /// modal flyout is present.
        /// </summary>
        internal void UpdateOverlay()
        {
            if (overlay == null)
            {
                return;
            }

            bool blocking = false;
            foreach (object item in Items)
            {
                Flyout flyout = item as Flyout ?? ItemContainerGenerator.ContainerFromItem(item) as Flyout;
                if (flyout != null && flyout.IsOpen && flyout.IsModal)
                {
                    blocking = true;
                    break;
                }
            }
            overlay.Visibility = blocking ? Visibility.Visible : Visibility.Collapsed;
            MetroWindow window = Window.GetWindow(this) as MetroWindow;
            if (window != null)
            {
                window.SetModalFlyoutOpen(blocking);
            }
        }
    }
}

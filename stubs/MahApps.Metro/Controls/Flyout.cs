// Stand-in for MahApps.Metro (not served by the NuGet registry here): only what GalraNo uses.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// A panel with a header that slides in from one side of its FlyoutsControl. It is visible
    /// only while IsOpen; its close button sets IsOpen to false.
    /// </summary>
    [TemplatePart(Name = CloseButtonPartName, Type = typeof(ButtonBase))]
    public class Flyout : HeaderedContentControl
    {
        private const string CloseButtonPartName = "PART_CloseButton";

        public static readonly DependencyProperty PositionProperty =
            DependencyProperty.Register(nameof(Position), typeof(Position), typeof(Flyout),
                new FrameworkPropertyMetadata(Position.Left, OnPositionChanged));

        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register(nameof(IsOpen), typeof(bool), typeof(Flyout),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsOpenChanged));

        public static readonly DependencyProperty IsModalProperty =
            DependencyProperty.Register(nameof(IsModal), typeof(bool), typeof(Flyout),
                new FrameworkPropertyMetadata(false, OnIsModalChanged));

        public static readonly DependencyProperty CloseButtonVisibilityProperty =
            DependencyProperty.Register(nameof(CloseButtonVisibility), typeof(Visibility), typeof(Flyout),
                new FrameworkPropertyMetadata(Visibility.Visible));

        private ButtonBase closeButton;

        static Flyout()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Flyout), new FrameworkPropertyMetadata(typeof(Flyout)));
        }

        public Flyout()
        {
            UpdateVisibility();
            UpdateAlignment();
        }

        public Position Position
        {
            get { return (Position)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        public bool IsModal
        {
            get { return (bool)GetValue(IsModalProperty); }
            set { SetValue(IsModalProperty, value); }
        }

        public Visibility CloseButtonVisibility
        {
            get { return (Visibility)GetValue(CloseButtonVisibilityProperty); }
            set { SetValue(CloseButtonVisibilityProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            if (closeButton != null)
            {
                closeButton.Click -= CloseButton_Click;
            }
            base.OnApplyTemplate();
            closeButton = GetTemplateChild(CloseButtonPartName) as ButtonBase;
            if (closeButton != null)
            {
                closeButton.Click += CloseButton_Click;
            }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            IsOpen = false;
        }

        private static void OnPositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((Flyout)d).UpdateAlignment();
        }

        private static void OnIsOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Flyout flyout = (Flyout)d;
            flyout.UpdateVisibility();
            flyout.UpdateOwnerOverlay();
        }

        private static void OnIsModalChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((Flyout)d).UpdateOwnerOverlay();
        }

        private void UpdateVisibility()
        {
            // Shows or hides the panel at once, unlike MahApps, whose flyout slides in and out
            // with an animation when IsOpen changes.
            Visibility = IsOpen ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>Docks the flyout on its Position side, stretched along that side.</summary>
        private void UpdateAlignment()
        {
            HorizontalAlignment horizontal = HorizontalAlignment.Stretch;
            VerticalAlignment vertical = VerticalAlignment.Stretch;
            switch (Position)
            {
                case Position.Left:
                    horizontal = HorizontalAlignment.Left;
                    break;
                case Position.Right:
                    horizontal = HorizontalAlignment.Right;
                    break;
                case Position.Top:
                    vertical = VerticalAlignment.Top;
                    break;
                case Position.Bottom:
                    vertical = VerticalAlignment.Bottom;
                    break;
            }
            HorizontalAlignment = horizontal;
            VerticalAlignment = vertical;
        }

        private void UpdateOwnerOverlay()
        {
            FlyoutsControl owner = ItemsControl.ItemsControlFromItemContainer(this) as FlyoutsControl;
            DependencyObject parent = this;
            while (owner == null && parent != null)
            {
                parent = VisualTreeHelper.GetParent(parent);
                owner = parent as FlyoutsControl;
            }
            if (owner != null)
            {
                owner.UpdateOverlay();
            }
        }
    }
}

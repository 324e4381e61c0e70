// Stand-in for MahApps.Metro (not served by the NuGet registry here): only what GalraNo uses.
using System.Windows;

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// A window whose template shows a command bar at the top right, the content below it and
    /// the flyouts over both. While one of its dialogs is open an overlay blocks the window.
    /// </summary>
    [TemplatePart(Name = DialogOverlayPartName, Type = typeof(UIElement))]
    public class MetroWindow : Window
    {
        private const string DialogOverlayPartName = "PART_DialogOverlay";

        public static readonly DependencyProperty RightWindowCommandsProperty =
            DependencyProperty.Register(nameof(RightWindowCommands), typeof(WindowCommands), typeof(MetroWindow),
                new PropertyMetadata(null));

        public static readonly DependencyProperty FlyoutsProperty =
            DependencyProperty.Register(nameof(Flyouts), typeof(FlyoutsControl), typeof(MetroWindow),
                new PropertyMetadata(null));

        private UIElement dialogOverlay;
        private int openDialogCount;

        static MetroWindow()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MetroWindow), new FrameworkPropertyMetadata(typeof(MetroWindow)));
        }

        public WindowCommands RightWindowCommands
        {
            get { return (WindowCommands)GetValue(RightWindowCommandsProperty); }
            set { SetValue(RightWindowCommandsProperty, value); }
        }

        public FlyoutsControl Flyouts
        {
            get { return (FlyoutsControl)GetValue(FlyoutsProperty); }
            set { SetValue(FlyoutsProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            dialogOverlay = GetTemplateChild(DialogOverlayPartName) as UIElement;
            UpdateDialogOverlay();
        }

        /// <summary>Called by a dialog of this window when it opens.</summary>
        internal void DialogOpened()
        {
            openDialogCount++;
            UpdateDialogOverlay();
        }

        /// <summary>Called by a dialog of this window when it has closed.</summary>
        internal void DialogClosed()
        {
            if (openDialogCount > 0)
            {
                openDialogCount--;
            }
            UpdateDialogOverlay();
        }

        private void UpdateDialogOverlay()
        {
            if (dialogOverlay != null)
            {
                dialogOverlay.Visibility = openDialogCount > 0 ? Visibility.Visible : Visibility.Collapsed;
            }
        }
    }
}

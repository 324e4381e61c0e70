// Stand-in for MahApps.Metro (not served by the NuGet registry here): only what GalraNo uses.
using System.Windows;

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// A window whose template shows a command bar at the top right, the content below it and
    /// the flyouts over the content. While a modal flyout is open the command bar and the content
    /// take no mouse or keyboard input; while one of its dialogs is open an overlay covers the
    /// window and nothing of it takes input.
    /// </summary>
    [TemplatePart(Name = CommandsPartName, Type = typeof(UIElement))]
    [TemplatePart(Name = ContentPartName, Type = typeof(UIElement))]
    [TemplatePart(Name = FlyoutsPartName, Type = typeof(UIElement))]
    [TemplatePart(Name = DialogOverlayPartName, Type = typeof(UIElement))]
    public class MetroWindow : Window
    {
        private const string CommandsPartName = "PART_Commands";
        private const string ContentPartName = "PART_Content";
        private const string FlyoutsPartName = "PART_Flyouts";
        private const string DialogOverlayPartName = "PART_DialogOverlay";

        public static readonly DependencyProperty RightWindowCommandsProperty =
            DependencyProperty.Register(nameof(RightWindowCommands), typeof(WindowCommands), typeof(MetroWindow),
                new PropertyMetadata(null));

        public static readonly DependencyProperty FlyoutsProperty =
            DependencyProperty.Register(nameof(Flyouts), typeof(FlyoutsControl), typeof(MetroWindow),
                new PropertyMetadata(null));

        private UIElement commands;
        private UIElement content;
        private UIElement flyouts;
        private UIElement dialogOverlay;
        private int openDialogCount;
        private bool modalFlyoutOpen;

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
            commands = GetTemplateChild(CommandsPartName) as UIElement;
            content = GetTemplateChild(ContentPartName) as UIElement;
            flyouts = GetTemplateChild(FlyoutsPartName) as UIElement;
            dialogOverlay = GetTemplateChild(DialogOverlayPartName) as UIElement;
            UpdateInputBlocking();
        }

        /// <summary>Called by the window's FlyoutsControl when an open modal flyout comes or goes.</summary>
        internal void SetModalFlyoutOpen(bool open)
        {
            modalFlyoutOpen = open;
            UpdateInputBlocking();
        }

        /// <summary>Called by a dialog of this window when it opens.</summary>
        internal void DialogOpened()
        {
            openDialogCount++;
            UpdateInputBlocking();
        }

        /// <summary>Called by a dialog of this window when it has closed.</summary>
        internal void DialogClosed()
        {
            if (openDialogCount > 0)
            {
                openDialogCount--;
            }
            UpdateInputBlocking();
        }

        /// <summary>
        /// Disabled parts neither take focus nor receive mouse or keyboard input, and a part that
        /// holds the keyboard focus loses it.
        /// </summary>
        private void UpdateInputBlocking()
        {
            bool dialogOpen = openDialogCount > 0;
            if (commands != null)
            {
                commands.IsEnabled = !dialogOpen && !modalFlyoutOpen;
            }
            if (content != null)
            {
                content.IsEnabled = !dialogOpen && !modalFlyoutOpen;
            }
            if (flyouts != null)
            {
                flyouts.IsEnabled = !dialogOpen;
            }
            if (dialogOverlay != null)
            {
                dialogOverlay.Visibility = dialogOpen ? Visibility.Visible : Visibility.Collapsed;
            }
        }
    }
}

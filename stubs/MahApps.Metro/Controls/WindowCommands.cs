// Stand-in for MahApps.Metro (not served by the NuGet registry here): only what GalraNo uses.
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// A row of commands (usually buttons) for a window's top bar, laid out left to right.
    /// </summary>
    public class WindowCommands : ItemsControl
    {
        static WindowCommands()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(WindowCommands), new FrameworkPropertyMetadata(typeof(WindowCommands)));
        }
    }
}

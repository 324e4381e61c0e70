// Stand-in for MahApps.Metro (not served by the NuGet registry here): only what GalraNo uses.
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// A tab control; it keeps the look and behaviour of the standard one.
    /// </summary>
    public class MetroTabControl : TabControl
    {
    }
}

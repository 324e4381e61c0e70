// Stand-in for XAML Map Control (not served by the NuGet registry here): draws no tiles; only what GalraNo uses.

using System.Windows;
using System.Windows.Controls;

namespace MapControl
{
    /// <summary>
    /// A small bordered label with a pointer below it; its look is in Themes/Generic.xaml.
    /// The template pads the bottom so that the pointer's tip is at the control's centre.
    /// </summary>
    public class Pushpin : ContentControl
    {
        static Pushpin()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Pushpin), new FrameworkPropertyMetadata(typeof(Pushpin)));
        }
    }
}

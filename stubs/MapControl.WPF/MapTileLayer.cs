// Stand-in for XAML Map Control (not served by the NuGet registry here): draws no tiles; only what GalraNo uses.

using System.Windows;

namespace MapControl
{
    /// <summary>
    /// A map layer that would show the tiles of its TileSource; this stand-in draws none.
    /// </summary>
    public class MapTileLayer : FrameworkElement
    {
        public TileSource TileSource { get; set; }
    }

    /// <summary>
    /// Where tiles come from: a URI with {x}, {y}, {z} (and {c} or {s} for a server letter).
    /// </summary>
    public class TileSource
    {
        public string UriFormat { get; set; }
    }
}

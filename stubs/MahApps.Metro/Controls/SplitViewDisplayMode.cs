// Stand-in for MahApps.Metro (not served by the NuGet registry here): only what GalraNo uses.
namespace MahApps.Metro.Controls
{
    /// <summary>
    /// How a hamburger menu's pane sits next to its content. The Compact modes keep a narrow
    /// strip of the pane visible while it is closed; the Overlay modes lay the open pane over
    /// the content, the Inline modes push the content aside.
    /// </summary>
    public enum SplitViewDisplayMode
    {
        Overlay,
        Inline,
        CompactOverlay,
        CompactInline
    }
}

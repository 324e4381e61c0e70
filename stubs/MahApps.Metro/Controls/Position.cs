// Stand-in for MahApps.Metro (not served by the NuGet registry here): only what GalraNo uses.
namespace MahApps.Metro.Controls
{
    /// <summary>The side of its host that a flyout is docked to.</summary>
    public enum Position
    {
        Left,
        Right,
        Top,
        Bottom
    }
}

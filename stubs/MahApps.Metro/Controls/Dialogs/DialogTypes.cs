// Stand-in for MahApps.Metro (not served by the NuGet registry here): only what GalraNo uses.
namespace MahApps.Metro.Controls.Dialogs
{
    /// <summary>Which buttons a message dialog offers.</summary>
    public enum MessageDialogStyle
    {
        /// <summary>An OK button only.</summary>
        Affirmative,

        /// <summary>OK and Cancel buttons.</summary>
        AffirmativeAndNegative
    }

    /// <summary>The button a message dialog was closed with.</summary>
    public enum MessageDialogResult
    {
        Negative,
        Affirmative
    }

    /// <summary>Options for a dialog. This stand-in has none; callers pass null or a default.</summary>
    public class MetroDialogSettings
    {
    }
}

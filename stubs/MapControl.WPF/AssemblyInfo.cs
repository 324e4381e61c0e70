// Stand-in for XAML Map Control (not served by the NuGet registry here): draws no tiles; only what GalraNo uses.

using System.Windows;

// Default styles (the Pushpin look) live in Themes/Generic.xaml of this assembly.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

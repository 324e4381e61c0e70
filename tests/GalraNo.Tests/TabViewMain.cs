namespace GalraNo.Views
{
    /// <summary>
    /// Test-side stand-in for the view that holds the site's depths: the models read only this
    /// field, which the program fills after a rainfall lookup.
    /// </summary>
    public sealed partial class TabViewMain
    {
        public static GalraNo.Models.IntensityValues intensityValues;
    }
}

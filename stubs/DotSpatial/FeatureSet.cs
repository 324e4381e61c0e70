// Stand-in for DotSpatial (not served by the NuGet registry here): reads shapefiles through NetTopologySuite.IO.Esri.Shapefile; only what GalraNo uses.

using System.Collections.Generic;

namespace DotSpatial.Data
{
    /// <summary>
    /// An ordered list of features.
    /// </summary>
    public class FeatureSet
    {
        private readonly List<Feature> features = new List<Feature>();

        public IList<Feature> Features
        {
            get { return features; }
        }

        public void AddFeature(Feature feature)
        {
            features.Add(feature);
        }
    }
}

// Stand-in for DotSpatial (not served by the NuGet registry here): reads shapefiles through NetTopologySuite.IO.Esri.Shapefile; only what GalraNo uses.

namespace DotSpatial.Topology
{
    /// <summary>
    /// A planar position: X is the longitude and Y the latitude for geographic data.
    /// </summary>
    public class Coordinate
    {
        public Coordinate(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }

        public double Y { get; set; }
    }
}

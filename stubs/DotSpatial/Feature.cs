// Stand-in for DotSpatial (not served by the NuGet registry here): reads shapefiles through NetTopologySuite.IO.Esri.Shapefile; only what GalraNo uses.

using System.Data;
using NetTopologySuite.Geometries;
using Coordinate = DotSpatial.Topology.Coordinate;

namespace DotSpatial.Data
{
    /// <summary>
    /// A geometry with, when read from a shapefile, its attribute record.
    /// </summary>
    public class Feature
    {
        private static readonly GeometryFactory Factory = new GeometryFactory();

        /// <summary>
        /// Makes a point feature at the coordinate (X = longitude, Y = latitude), with no record.
        /// </summary>
        public Feature(Coordinate coordinate)
        {
            Geometry = Factory.CreatePoint(new NetTopologySuite.Geometries.Coordinate(coordinate.X, coordinate.Y));
        }

        internal Feature(Geometry geometry, DataRow dataRow)
        {
            Geometry = geometry;
            DataRow = dataRow;
        }

        /// <summary>
        /// The attribute record: one column per .dbf field, in the file's field order. Null for a
        /// feature that was not read from a file.
        /// </summary>
        public DataRow DataRow { get; private set; }

        internal Geometry Geometry { get; private set; }

        /// <summary>
        /// True when no point of the other feature lies outside this one. A point on this
        /// feature's boundary counts as contained.
        /// </summary>
        public bool Contains(Feature other)
        {
            return Geometry.Covers(other.Geometry);
        }
    }
}

// Stand-in for DotSpatial (not served by the NuGet registry here): reads shapefiles through NetTopologySuite.IO.Esri.Shapefile; only what GalraNo uses.

using System;
using System.Data;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri.Shapefiles.Readers;
using EsriShapefile = NetTopologySuite.IO.Esri.Shapefile;

namespace DotSpatial.Data
{
    /// <summary>
    /// The polygon features of a shapefile, each with its .dbf record, read whole into memory.
    /// </summary>
    public class Shapefile : FeatureSet
    {
        private Shapefile()
        {
        }

        /// <summary>
        /// Reads every polygon and multipolygon record of the .shp file at the path, together with
        /// the matching .dbf record. Deleted records and other shape types are skipped.
        /// </summary>
        public static Shapefile OpenFile(string path)
        {
            var shapefile = new Shapefile();
            var table = new DataTable();

            using (ShapefileReader reader = EsriShapefile.OpenRead(path))
            {
                for (int i = 0; i < reader.Fields.Count; i++)
                {
                    table.Columns.Add(reader.Fields[i].Name, typeof(object));
                }

                bool deleted;
                while (reader.Read(out deleted))
                {
                    Geometry geometry = reader.Geometry;
                    if (deleted || !(geometry is IPolygonal) || geometry.IsEmpty)
                    {
                        continue;
                    }

                    object[] values = reader.Fields.GetValues();
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (values[i] == null)
                        {
                            values[i] = DBNull.Value;
                        }
                    }

                    DataRow row = table.Rows.Add(values);
                    shapefile.AddFeature(new Feature(geometry, row));
                }
            }

            return shapefile;
        }
    }
}

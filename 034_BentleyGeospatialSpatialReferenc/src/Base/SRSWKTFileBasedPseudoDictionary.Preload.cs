using System.IO;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    public partial class SRSWKTFileBasedPseudoDictionary
    {
        /// <summary>
        /// Reads every .wkt and .prj file of the folders that the search path names (separated by ';') through the
        /// WKT converter, and keeps each system it gives under the file's name without extension.
        /// </summary>
        protected void PreloadAllPath(string searchPath)
        {
            foreach (string folder in searchPath.Split(';'))
            {
                if (folder.Length == 0 || !Directory.Exists(folder))
                    continue;
                foreach (string file in Directory.GetFiles(folder))
                {
                    string extension = Path.GetExtension(file).ToLowerInvariant();
                    if (extension != ".wkt" && extension != ".prj")
                        continue;
                    IOgcCoordinateReferenceSystem crs = GetWKTConverter().CreateCoordinateReferenceSystemFromWKT(File.ReadAllText(file).Trim());
                    string key = Path.GetFileNameWithoutExtension(file);
                    if (crs is IOgcProjectedCoordinateReferenceSystem)
                        m_ProjectedCache[key] = crs;
                    else if (crs is IOgcGeographicCoordinateReferenceSystem)
                        m_GeographicCache[key] = crs;
                    else if (crs is IOgcLocalCoordinateReferenceSystem)
                        m_LocalCache[key] = crs;
                }
            }
        }
    }
}

/*
 * Loads ground profile points for links from a binary file and serves them by link ID through
 * IDTMSurfaceReader. The constructor reads the whole file at once. After a successful read,
 * HasValidDTMData is true and LinkIDs lists the IDs in file order. When the file is found neither
 * at the given path nor in any fallback folder, nothing is loaded: the map and ID list stay null
 * and HasValidDTMData stays false.
 */
using System.Collections.Generic;
using Syrofen.Support.NumericalMethods;
using System.IO;
using Syrofen.Domain;

namespace Syrofen.Calculations.StormSewer.Support
{
    public class LinkDTMElevationReader : IDTMSurfaceReader
    {
        IDictionary<int, IList<Point>> m_idGroundPointListMap;
        IList<int> m_linkIDs;
        bool m_hasValidDTMData;

        public LinkDTMElevationReader(string conduitDTMFileName)
        {
            ReadLinkDTMDataFromFile(conduitDTMFileName);
        }

        /// <summary>
        /// Returns the stored list itself, or null when the link has no entry.
        /// </summary>
        public IList<Point> ReadLinkSurfaceElevations(int linkId)
        {
            if (m_idGroundPointListMap.ContainsKey(linkId))
            {
                return m_idGroundPointListMap[linkId];
            }
            return null;
        }

        public IList<int> LinkIDs
        {
            get { return m_linkIDs; }
        }

        public bool HasValidDTMData
        {
            get
            {
               return m_hasValidDTMData;
            }
            set
            {
                m_hasValidDTMData = value;
            }
        }

        /// <summary>
        /// This reader carries no terrain model name and always returns an empty string.
        /// </summary>
        public string TerrainModelLabel
        {
            get
            {
                return string.Empty;
            }
        }

        private void ReadLinkDTMDataFromFile(string conduitDTMFileName)
        {
            // The given name is tried first as it is, then joined to four fixed relative folders
            // in turn, each resolved against the current working directory. The first path that
            // exists is used.
            if (!File.Exists(conduitDTMFileName))
            {
                string rational_path = Path.Combine(Path.GetFullPath("../../../../../Copper/GVF-Rational/Base/Design/"), conduitDTMFileName);
                if (File.Exists(rational_path)) { conduitDTMFileName = rational_path; }
                else
                {
                    string convex_path = Path.Combine(Path.GetFullPath("../../../../../Copper/GVF-Convex/Base/Design/"), conduitDTMFileName);
                    if (File.Exists(convex_path)) { conduitDTMFileName = convex_path; }
                    else
                    {
                        string rational_path2 = Path.Combine(Path.GetFullPath("../../../../../../../../Copper/GVF-Rational/Base/Design/"), conduitDTMFileName);
                        if (File.Exists(rational_path2)) { conduitDTMFileName = rational_path2; }
                        else
                        {
                            string convex_path2 = Path.Combine(Path.GetFullPath("../../../../../../../../Copper/GVF-Convex/Base/Design/"), conduitDTMFileName);
                            if (File.Exists(convex_path2)) { conduitDTMFileName = convex_path2; }
                            else { return; }
                        }
                    }
                }
            }
            // File layout, read with BinaryReader's little-endian encoding: an Int32 link count,
            // then for each link an Int32 ID, an Int32 point count, and that many pairs of 32-bit
            // floats for x and y.
            FileStream stream = new System.IO.FileStream(conduitDTMFileName, FileMode.Open, FileAccess.Read);
            BinaryReader reader = new BinaryReader(stream);

            long offset = 0;
            stream.Seek(offset, SeekOrigin.Begin); // Move to the very beginning of the file?
            int count = reader.ReadInt32();
            offset += 4;

            m_idGroundPointListMap = new Dictionary<int, IList<Point>>(count);
            m_linkIDs = new List<int>(count);
            for (int j = 0; j < count; j++)
            {
                // offset counts the bytes consumed so far, so each Seek lands where the reader
                // already is.
                stream.Seek(offset, SeekOrigin.Begin);
                int id = reader.ReadInt32();
                offset += 4;
                stream.Seek(offset, SeekOrigin.Begin);
                int numPoint = reader.ReadInt32();
                offset += 4;

                IList<Point> list = new List<Point>(numPoint);
                for (int i = 0; i < numPoint; i++)
                {
                    stream.Seek(offset, SeekOrigin.Begin);
                    double x = reader.ReadSingle();
                    offset += 4;
                    stream.Seek(offset, SeekOrigin.Begin);
                    double y = reader.ReadSingle();
                    offset += 4;
                    // The 32-bit floats were widened to double when assigned to x and y.
                    Point pt = new Point(x, y);
                    list.Add(pt);
                }
                // Dictionary.Add throws if the file holds the same link ID twice.
                m_idGroundPointListMap.Add(id, list);
                m_linkIDs.Add(id);
            }
            HasValidDTMData = true;
            // Closing the BinaryReader also closes the underlying FileStream.
            reader.Close();
        }
    }
}

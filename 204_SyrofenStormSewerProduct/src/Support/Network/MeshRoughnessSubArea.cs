namespace Syrofen.StormSewerProduct.Support.Network {

    /// <summary>
    /// One roughness zone: a Manning's n value and a label whose polygon is kept as points in its
    /// own manager. It uses storage id 71, version 3.
    /// </summary>
    public class MeshRoughnessSubArea : Syrofen.Support.Storage.IStorageElement,
        Syrofen.Support.Storage.IStorageAtom,
        Syrofen.Support.Support.INamable {

        public MeshRoughnessSubArea(
            Syrofen.Framework.Application.IProjectApplicationModel appModel
            ) {
            m_appModel = appModel;
            m_SettingsFileID = 71;//new instance for this class
            m_PointsManager = new MeshRoughnessSubAreaPointsManager(appModel);
        }

        public double ManningsN {
            get { return m_ManningsN; }
            set { m_ManningsN = value; }
        }

        public string MaterialCategory {
            get { return m_MaterialCategory; }
            set { m_MaterialCategory = value; }
        }

        public string Label {
            get { return m_Label; }
            set { m_Label = value; }
        }

        public string GeometryCount {
            // Shows a localized text built from the point count; the setter discards its value.
            get { return Syrofen.Support.Support.TextManager.Current["meshSubareaManningsPtsCount", PointsManager.Count.ToString(System.Globalization.CultureInfo.InvariantCulture)]; }
            set { m_stringDummy = value; }
        }

        public MeshRoughnessSubAreaPointsManager PointsManager {
            get { return m_PointsManager; }
        }
        /// <summary>
        /// Returns Points array representing the geometry point collection for a given sub area
        /// </summary>
        public Syrofen.Support.Support.GeometryPoint[][] GetGeometryPoints(bool shouldReturnInMeters) {
            if (PointsManager.Count <= 0) {
                return null;
            }
            Syrofen.Support.Support.GeometryPoint[][] result = null;
            System.Collections.IList pts = PointsManager.Elements();
            Syrofen.Support.Support.GeometryPoint[] points = new Syrofen.Support.Support.GeometryPoint[pts.Count];
            int count = 0;
            foreach (MeshRoughnessSubArea2DPoint pt in pts) {
                // The feet values are written first and then overwritten when metres are
                // requested, so each point ends up in exactly one unit.
                points[count].X = pt.X;
                points[count].Y = pt.Y;
                if (shouldReturnInMeters) {
                    points[count].X = Syrofen.Support.Units.Unit.Meters.ConvertFrom(pt.X,Syrofen.Support.Units.Unit.Feet);
                    points[count].Y = Syrofen.Support.Units.Unit.Meters.ConvertFrom(pt.Y, Syrofen.Support.Units.Unit.Feet);
                }
                count++;
            }
            result = new Syrofen.Support.Support.GeometryPoint[1][];
            result[0] = points;
            return result;
        }

        /// <summary>
        /// Batch adds one new point to the MeshRoughnessSubArea Points Manager for each given geometry point
        /// </summary>
        /// <param name="subAreaPts">Values of subarea geometry points</param>
        public void BatchAddPointsToSubArea(Syrofen.Support.Support.GeometryPoint[] subAreaPts) {
            // Throws on a null array. Each added point is created from the manager id and
            // takes the given coordinates.
            if (subAreaPts.Length == 0) {
                return;
            }
            foreach (Syrofen.Support.Support.GeometryPoint pt in subAreaPts) {
                MeshRoughnessSubArea2DPoint point = new MeshRoughnessSubArea2DPoint(m_appModel, PointsManager.Id);
                point.X = pt.X;
                point.Y = pt.Y;
                m_PointsManager.Add(point);
            }
        }

        #region IStorageElement Members

        public void Write(
            Syrofen.Support.Storage.IStorageWriteStream astream
            ) {
            Syrofen.Support.Storage.IStorageXmlWriteStream xs = astream as Syrofen.Support.Storage.IStorageXmlWriteStream;
            xs.WriteAttribute("Label", Label);
            xs.WriteAttribute("ManningsN", ManningsN);
            xs.WriteAttribute("MaterialCategory", MaterialCategory);

            // The points follow the sub-area attributes, and Read expects the same order.
            m_PointsManager.Write(astream);
        }

        public void Read(
            Syrofen.Support.Storage.IStorageReadStream astream, int aiVersion
            ) {
            Syrofen.Support.Storage.IStorageXmlReadStream xs = astream as Syrofen.Support.Storage.IStorageXmlReadStream;
            m_Label = xs.ReadStringAttribute("Label", string.Empty);
            m_ManningsN = xs.ReadDoubleAttribute("ManningsN", 0);
            // Version is this class's own constant 3, so the check is always true regardless of
            // the stored version.
            if (Version >= 3) {
                m_MaterialCategory = xs.ReadStringAttribute("MaterialCategory", string.Empty);
            }

            // The file's version is passed on so the points manager can handle older layouts.
            m_PointsManager.Read(astream, aiVersion);
        }

        /// <summary>
        /// Post Read operations should occur when all of parts of the domain
        /// object have been loaded.  As an example: if an element should
        /// have its contents read AFTER the subarea collection had been completely
        /// read in, attach the element to the subarea collection and updating information
        /// would occur in this stage.
        /// </summary>
        public void PostRead() {
        }
        #endregion

        #region Implementation
        public System.Int32 Id {
            get { return m_SettingsFileID; }
        }

        public bool LazyRead {
            get { return false; }
        }

        public int Version {
            get { return 3; }
        }

        #endregion
        public string Name {
            get { return "MeshRoughnessSubArea"; }
        }
        #region Fields

        private Syrofen.Framework.Application.IProjectApplicationModel m_appModel;
        private double m_ManningsN = 0.03;
        private string m_Label = string.Empty;
        private string m_MaterialCategory = string.Empty;
        private string m_stringDummy = string.Empty;
        private MeshRoughnessSubAreaPointsManager m_PointsManager;
        int m_SettingsFileID = 71;
        #endregion //Fields
    }
}

using System.Collections;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support.Network
{
    // Their callers are the project and its settings file (which keep and store the sub-areas),
    // the 2D mesh generator (which takes each sub-area's Manning's n) and the sub-area and vertex
    // tables (which edit them through these lists).

    /// <summary>
    /// The project's roughness sub-areas of the 2D mesh, stored in the settings file under id 100014:
    /// each sub-area as an element holding its attributes and then its vertices.
    /// </summary>
    public class MeshRoughnessSubAreaManager : ObjectListManagerBase, IStorageElement
    {
        public MeshRoughnessSubAreaManager(IProjectApplicationModel appModel)
        {
            m_appModel = appModel;
        }

        /// <summary>
        /// Adds the given sub-areas; empty slots (rings without points) are skipped.
        /// </summary>
        public void BatchAdd(IList subAreas)
        {
            foreach (MeshRoughnessSubArea subArea in subAreas)
            {
                if (subArea != null)
                {
                    Add(subArea);
                }
            }
        }

        public override FieldCollection SupportedFields()
        {
            if (m_fields == null)
            {
                m_fields = new FieldCollection();
                m_fields.Add(new ObjectListAttributeModel(new DisconnectedAttributeDefinition(MeshRoughnessSubAreaNames.Label, typeof(string), null, null,
                    ChoiceValidaterFactory.Current.None(), MeshRoughnessSubAreaNames.Label, string.Empty, string.Empty, string.Empty), this, MeshRoughnessSubAreaNames.Label));
                m_fields.Add(new ObjectListAttributeModel(new DisconnectedAttributeDefinition(MeshRoughnessSubAreaNames.ManningsN, typeof(double),
                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ManningsFriction), null,
                    ChoiceValidaterFactory.Current.None(), MeshRoughnessSubAreaNames.ManningsN, string.Empty, string.Empty, 0.03), this, MeshRoughnessSubAreaNames.ManningsN));
                m_fields.Add(new ObjectListAttributeModel(new DisconnectedAttributeDefinition(MeshRoughnessSubAreaNames.MaterialCategory, typeof(string), null, null,
                    ChoiceValidaterFactory.Current.None(), MeshRoughnessSubAreaNames.MaterialCategory, string.Empty, string.Empty, string.Empty), this, MeshRoughnessSubAreaNames.MaterialCategory));
                m_fields.Add(new ObjectListAttributeModel(new DisconnectedAttributeDefinition(MeshRoughnessSubAreaNames.GeometryCount, typeof(string), null, null,
                    ChoiceValidaterFactory.Current.None(), MeshRoughnessSubAreaNames.GeometryCount, string.Empty, string.Empty, null), this, MeshRoughnessSubAreaNames.GeometryCount));
            }
            return m_fields;
        }

        public override System.Type ElementType
        {
            get { return typeof(MeshRoughnessSubArea); }
        }

        /// <summary>
        /// A sub-area given to Add is kept as it is; Add with no arguments makes an empty one.
        /// </summary>
        protected override object NewElement(object[] aarrayArgs)
        {
            if (aarrayArgs != null && aarrayArgs.Length > 0 && aarrayArgs[0] is MeshRoughnessSubArea)
            {
                return aarrayArgs[0];
            }
            return new MeshRoughnessSubArea(m_appModel);
        }

        /// <summary>
        /// A sub-area keeps the values it was made with.
        /// </summary>
        protected override void SetDefaultValues(int aiPosition)
        {
        }

        #region IStorageElement Members

        public void Write(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream xmlStream = (IStorageXmlWriteStream)astream;
            // Read relies on this count to know how many sub-area nodes follow.
            xmlStream.WriteAttribute("Count", Count);
            for (int i = 0; i < Count; i++)
            {
                xmlStream.WriteStartElement(MeshRoughnessSubAreaNames.TypeName_MeshRoughnessSubArea);
                try
                {
                    ((MeshRoughnessSubArea)Elements()[i]).Write(astream);
                }
                finally
                {
                    xmlStream.WriteEndElement();
                }
            }
        }

        public void Read(IStorageReadStream astream, int aiVersion)
        {
            IStorageXmlReadStream xmlStream = (IStorageXmlReadStream)astream;
            Elements().Clear();
            int count = xmlStream.ReadIntAttribute("Count", 0);
            for (int i = 0; i < count; i++)
            {
                xmlStream.NextContentNode();
                MeshRoughnessSubArea subArea = new MeshRoughnessSubArea(m_appModel);
                subArea.Read(astream, aiVersion);
                // A sub-area with vertices was written with child nodes, so its end node is
                // passed before the next sub-area.
                if (subArea.PointsManager.Count > 0)
                {
                    xmlStream.NextContentNode();
                }
                Add(subArea);
            }
        }

        public void PostRead()
        {
        }

        public int Id
        {
            get { return 100014; } // 73 is taken by another storage element of the settings file; the product's own elements take 1000xx ids
        }

        public bool LazyRead
        {
            get { return false; }
        }

        public int Version
        {
            get { return 3; }
        }

        public string Name
        {
            get { return "MeshRoughnessSubAreaManager"; }
        }

        #endregion

        private IProjectApplicationModel m_appModel;
        private FieldCollection m_fields;
    }

    /// <summary>
    /// The vertices of one roughness sub-area, in feet, in the order of its polygon. Id is the
    /// storage id of the sub-areas (71), which each vertex takes as its parent's.
    /// </summary>
    public class MeshRoughnessSubAreaPointsManager : ObjectListManagerBase
    {
        public MeshRoughnessSubAreaPointsManager(IProjectApplicationModel appModel)
        {
            m_appModel = appModel;
        }

        public int Id
        {
            get { return 71; }
        }

        public void BatchAdd(MeshRoughnessSubArea2DPoint[] points)
        {
            foreach (MeshRoughnessSubArea2DPoint point in points)
            {
                Add(point);
            }
        }

        public override FieldCollection SupportedFields()
        {
            if (m_fields == null)
            {
                m_fields = new FieldCollection();
                m_fields.Add(new ObjectListAttributeModel(new DisconnectedAttributeDefinition(MeshRoughnessSubArea2DPointNames.X, typeof(double),
                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Coordinate), Unit.Feet,
                    ChoiceValidaterFactory.Current.None(), MeshRoughnessSubArea2DPointNames.X, string.Empty, string.Empty, 0.0), this, MeshRoughnessSubArea2DPointNames.X));
                m_fields.Add(new ObjectListAttributeModel(new DisconnectedAttributeDefinition(MeshRoughnessSubArea2DPointNames.Y, typeof(double),
                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Coordinate), Unit.Feet,
                    ChoiceValidaterFactory.Current.None(), MeshRoughnessSubArea2DPointNames.Y, string.Empty, string.Empty, 0.0), this, MeshRoughnessSubArea2DPointNames.Y));
            }
            return m_fields;
        }

        public override System.Type ElementType
        {
            get { return typeof(MeshRoughnessSubArea2DPoint); }
        }

        /// <summary>
        /// A vertex given to Add is kept as it is; Add with no arguments makes one at (0, 0).
        /// </summary>
        protected override object NewElement(object[] aarrayArgs)
        {
            if (aarrayArgs != null && aarrayArgs.Length > 0 && aarrayArgs[0] is MeshRoughnessSubArea2DPoint)
            {
                return aarrayArgs[0];
            }
            return new MeshRoughnessSubArea2DPoint(m_appModel, Id);
        }

        /// <summary>
        /// A vertex keeps the coordinates it was made with.
        /// </summary>
        protected override void SetDefaultValues(int aiPosition)
        {
        }

        /// <summary>
        /// Writes the vertex count as an attribute of the sub-area's node, then one child node per
        /// vertex.
        /// </summary>
        public void Write(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream xmlStream = (IStorageXmlWriteStream)astream;
            xmlStream.WriteAttribute("PointCount", Count);
            for (int i = 0; i < Count; i++)
            {
                MeshRoughnessSubArea2DPoint point = (MeshRoughnessSubArea2DPoint)Elements()[i];
                xmlStream.WriteStartElement(MeshRoughnessSubArea2DPointNames.TypeName_MeshRoughnessSubArea2DPoint);
                try
                {
                    xmlStream.WriteAttribute(MeshRoughnessSubArea2DPointNames.X, point.X);
                    xmlStream.WriteAttribute(MeshRoughnessSubArea2DPointNames.Y, point.Y);
                }
                finally
                {
                    xmlStream.WriteEndElement();
                }
            }
        }

        public void Read(IStorageReadStream astream, int aiVersion)
        {
            IStorageXmlReadStream xmlStream = (IStorageXmlReadStream)astream;
            Elements().Clear();
            int count = xmlStream.ReadIntAttribute("PointCount", 0);
            for (int i = 0; i < count; i++)
            {
                xmlStream.NextContentNode();
                MeshRoughnessSubArea2DPoint point = new MeshRoughnessSubArea2DPoint(m_appModel, Id);
                point.X = xmlStream.ReadDoubleAttribute(MeshRoughnessSubArea2DPointNames.X, 0.0);
                point.Y = xmlStream.ReadDoubleAttribute(MeshRoughnessSubArea2DPointNames.Y, 0.0);
                Add(point);
            }
        }

        private IProjectApplicationModel m_appModel;
        private FieldCollection m_fields;
    }

    /// <summary>
    /// One vertex of a roughness sub-area, in feet.
    /// </summary>
    public class MeshRoughnessSubArea2DPoint
    {
        public MeshRoughnessSubArea2DPoint(IProjectApplicationModel appModel, int parentId)
        {
            m_appModel = appModel;
            m_parentId = parentId;
        }

        public double X
        {
            get { return m_x; }
            set { m_x = value; }
        }

        public double Y
        {
            get { return m_y; }
            set { m_y = value; }
        }

        public int ParentId
        {
            get { return m_parentId; }
        }

        private IProjectApplicationModel m_appModel;
        private int m_parentId;
        private double m_x;
        private double m_y;
    }
}

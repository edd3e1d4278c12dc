// Stand-in for ESRI ArcObjects' Geodatabase (outside GIS host library, not rebuilt): the field,
// feature-class and workspace declarations that 075's Thiessen-polygon sources name. Fields,
// geometry definitions and name objects keep what is set on them. MemoryWorkspace is the stand-in's
// own workspace in memory (a host such as ArcMap hands its workspaces in): its feature classes keep
// the features inserted through their cursors, and deleting a class by name removes it.
using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
	public partial interface IField
	{
		string Name { get; }
		bool IsNullable { get; }
		int Precision { get; }
		IGeometryDef GeometryDef { get; }
	}

	public interface IFieldEdit : IField
	{
		string Name_2 { set; }
		esriFieldType Type_2 { set; }
		string AliasName_2 { set; }
		bool IsNullable_2 { set; }
		bool Editable_2 { set; }
		IGeometryDef GeometryDef_2 { set; }
		int Length_2 { set; }
		int Precision_2 { set; }
	}

	public interface IFieldsEdit : IFields
	{
		int FieldCount_2 { set; }
		void set_Field(int index, IField field);
		void AddField(IField field);
	}

	public interface IGeometryDef
	{
		esriGeometryType GeometryType { get; }
		ISpatialReference SpatialReference { get; }
	}

	public interface IGeometryDefEdit : IGeometryDef
	{
		int AvgNumPoints_2 { set; }
		esriGeometryType GeometryType_2 { set; }
		int GridCount_2 { set; }
		void set_GridSize(int index, double size);
		bool HasM_2 { set; }
		bool HasZ_2 { set; }
		ISpatialReference SpatialReference_2 { set; }
	}

	public interface IFeatureBuffer
	{
		IGeometry Shape { get; set; }
		object get_Value(int index);
		void set_Value(int index, object value);
	}

	public partial interface IFeature
	{
		IFields Fields { get; }
		IGeometry ShapeCopy { get; }
	}

	public partial interface IFeatureCursor
	{
		object InsertFeature(IFeatureBuffer buffer);
		void Flush();
	}

	public partial interface IFeatureClass
	{
		IFeatureCursor Insert(bool useBuffering);
		IFeatureBuffer CreateFeatureBuffer();
	}

	public partial interface IWorkspace
	{
		IPropertySet ConnectionProperties { get; }
		string PathName { get; }
	}

	public partial interface IDataset
	{
		string BrowseName { get; }
		IName FullName { get; }
	}

	public interface IEnumDataset
	{
		IDataset Next();
		void Reset();
	}

	public partial interface IFeatureDataset
	{
		IWorkspace Workspace { get; }
		string BrowseName { get; }
		IEnumDataset Subsets { get; }
		IFeatureClass CreateFeatureClass(string name, IFields fields, UID clsid, UID extClsid, esriFeatureType featureType, string shapeFieldName, string configKeyword);
	}

	public partial interface IFeatureWorkspace
	{
		IFeatureClass CreateFeatureClass(string name, IFields fields, UID clsid, UID extClsid, esriFeatureType featureType, string shapeFieldName, string configKeyword);
	}

	public interface IFeatureWorkspaceManage
	{
		void DeleteByName(IDatasetName name);
	}

	public partial interface ISelectionSet { }

	public interface ITableName { }

	public interface IRelationshipClassName { }

	public class FeatureClassNameClass : NameClassBase, IDatasetName, IFeatureClassName
	{
		public string Name { get; set; }
		public IWorkspaceName WorkspaceName { get; set; }
		public IDatasetName FeatureDatasetName { get; set; }
	}

	public class TableNameClass : NameClassBase, IDatasetName, ITableName
	{
		public string Name { get; set; }
		public IWorkspaceName WorkspaceName { get; set; }
	}

	public class RelationshipClassNameClass : NameClassBase, IDatasetName, IRelationshipClassName
	{
		public string Name { get; set; }
		public IWorkspaceName WorkspaceName { get; set; }
	}

	public class FieldClass : IFieldEdit
	{
		public string Name { get; set; }
		public string AliasName { get; set; }
		public esriFieldType Type { get; set; }
		public bool IsNullable { get; set; } = true;
		public bool Editable { get; set; } = true;
		public int Length { get; set; }
		public int Precision { get; set; }
		public IGeometryDef GeometryDef { get; set; }
		public string Name_2 { set { Name = value; } }
		public esriFieldType Type_2 { set { Type = value; } }
		public string AliasName_2 { set { AliasName = value; } }
		public bool IsNullable_2 { set { IsNullable = value; } }
		public bool Editable_2 { set { Editable = value; } }
		public IGeometryDef GeometryDef_2 { set { GeometryDef = value; } }
		public int Length_2 { set { Length = value; } }
		public int Precision_2 { set { Precision = value; } }
	}

	public class FieldsClass : IFieldsEdit, IClone
	{
		private readonly List<IField> m_Fields = new List<IField>();

		public int FieldCount { get { return m_Fields.Count; } }

		public int FieldCount_2
		{
			set
			{
				while (m_Fields.Count < value) m_Fields.Add(null);
				if (m_Fields.Count > value) m_Fields.RemoveRange(value, m_Fields.Count - value);
			}
		}

		public IField get_Field(int index) { return m_Fields[index]; }

		public void set_Field(int index, IField field) { m_Fields[index] = field; }

		public void AddField(IField field) { m_Fields.Add(field); }

		public int FindField(string name)
		{
			return m_Fields.FindIndex(f => f != null && string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
		}

		public IClone Clone()
		{
			FieldsClass copy = new FieldsClass();
			copy.m_Fields.AddRange(m_Fields);
			return copy;
		}
	}

	public class GeometryDefClass : IGeometryDefEdit
	{
		private readonly Dictionary<int, double> m_GridSizes = new Dictionary<int, double>();

		public esriGeometryType GeometryType { get; private set; }
		public ISpatialReference SpatialReference { get; private set; }
		/// <summary>
		/// AvgNumPoints_2, GridCount_2, HasM_2 and HasZ_2 drop what is set in this stub, and grid
		/// sizes are kept but never read back; in ArcObjects the geometry definition keeps them and
		/// reports them through IGeometryDef.
		/// </summary>
		public int AvgNumPoints_2 { set { } }
		public esriGeometryType GeometryType_2 { set { GeometryType = value; } }
		public int GridCount_2 { set { } }
		public void set_GridSize(int index, double size) { m_GridSizes[index] = size; }
		public bool HasM_2 { set { } }
		public bool HasZ_2 { set { } }
		public ISpatialReference SpatialReference_2 { set { SpatialReference = value; } }
	}

	/// <summary>The stand-in's own workspace in memory; a GIS host hands its workspaces in instead.</summary>
	public class MemoryWorkspace : IWorkspace, IFeatureWorkspace, IFeatureWorkspaceManage
	{
		private readonly Dictionary<string, MemoryFeatureClass> m_Classes = new Dictionary<string, MemoryFeatureClass>(StringComparer.OrdinalIgnoreCase);

		private static readonly Dictionary<string, MemoryWorkspace> s_Opened = new Dictionary<string, MemoryWorkspace>(StringComparer.OrdinalIgnoreCase);
		private readonly Dictionary<string, MemoryFeatureDataset> m_Datasets = new Dictionary<string, MemoryFeatureDataset>(StringComparer.OrdinalIgnoreCase);

		/// <summary>Makes the workspace; a workspace name with its path opens it until it is closed.</summary>
		public MemoryWorkspace(string pathName)
		{
			PathName = pathName;
			ConnectionProperties = new PropertySetClass();
			lock (s_Opened)
				s_Opened[pathName] = this;
		}

		public static MemoryWorkspace Find(string pathName)
		{
			MemoryWorkspace workspace;
			lock (s_Opened)
				return pathName != null && s_Opened.TryGetValue(pathName, out workspace) ? workspace : null;
		}

		public void Close()
		{
			lock (s_Opened)
				s_Opened.Remove(PathName);
		}

		public IFeatureDataset CreateFeatureDataset(string name, ISpatialReference spatialReference)
		{
			// The spatial reference is not kept in this stub, unlike ArcObjects, which gives the
			// new dataset that spatial reference.
			MemoryFeatureDataset dataset = new MemoryFeatureDataset(this, name);
			m_Datasets.Add(name, dataset);
			return dataset;
		}

		public esriWorkspaceType Type { get { return esriWorkspaceType.esriLocalDatabaseWorkspace; } }
		public IPropertySet ConnectionProperties { get; private set; }
		public string PathName { get; private set; }

		public IFeatureClass CreateFeatureClass(string name, IFields fields, UID clsid, UID extClsid, esriFeatureType featureType, string shapeFieldName, string configKeyword)
		{
			if (m_Classes.ContainsKey(name))
				throw new InvalidOperationException("A feature class named " + name + " already exists.");
			// clsid, extClsid and configKeyword are ignored here, and CLSID is the fixed value set
			// in the constructor. The fields are stored as a copy of the list, so fields added to
			// the caller's set later do not reach the class.
			MemoryFeatureClass featureClass = new MemoryFeatureClass(name, (IFields)((IClone)fields).Clone(), shapeFieldName, featureType);
			featureClass.Workspace = this;
			m_Classes.Add(name, featureClass);
			return featureClass;
		}

		/// <summary>The workspace's feature datasets, then its feature classes.</summary>
		public IEnumDataset get_Datasets(esriDatasetType datasetType)
		{
			if (datasetType != esriDatasetType.esriDTAny)
				throw new NotSupportedException("The memory workspace lists all its datasets only.");
			return new MemoryFeatureDataset.DatasetEnumerator(m_Datasets.Values.Cast<IDataset>().Concat(m_Classes.Values).ToList());
		}

		public IFeatureClass OpenFeatureClass(string name)
		{
			MemoryFeatureClass featureClass;
			if (!m_Classes.TryGetValue(name, out featureClass))
				throw new InvalidOperationException("No feature class named " + name + ".");
			return featureClass;
		}

		public IFeatureDataset OpenFeatureDataset(string name)
		{
			MemoryFeatureDataset dataset;
			if (!m_Datasets.TryGetValue(name, out dataset))
				throw new InvalidOperationException("No feature dataset named " + name + ".");
			return dataset;
		}

		public void DeleteByName(IDatasetName name)
		{
			if (!m_Classes.Remove(name.Name))
				throw new InvalidOperationException("No dataset named " + name.Name + ".");
		}
	}

	/// <summary>Opens the memory workspace made with the name's path; other workspaces open inside the ArcGIS host only.</summary>
	public partial class WorkspaceNameClass : IName
	{
		object IName.Open()
		{
			MemoryWorkspace workspace = MemoryWorkspace.Find(PathName);
			if (workspace == null)
				throw new NotSupportedException("Geodatabases are opened inside the ArcGIS host only.");
			return workspace;
		}
	}

	/// <summary>A feature dataset of a memory workspace: its feature classes in the order made.</summary>
	public class MemoryFeatureDataset : IFeatureDataset, IDataset
	{
		private readonly List<IFeatureClass> m_Classes = new List<IFeatureClass>();
		private readonly MemoryWorkspace m_Workspace;

		public MemoryFeatureDataset(MemoryWorkspace workspace, string name)
		{
			m_Workspace = workspace;
			Name = name;
		}

		public string Name { get; private set; }
		public string BrowseName { get { return Name; } }
		public IName FullName { get { return new FeatureDatasetNameClass { Name = Name }; } }
		public IWorkspace Workspace { get { return m_Workspace; } }
		public IEnumDataset Subsets { get { return new DatasetEnumerator(m_Classes.Cast<IDataset>().ToList()); } }

		public IFeatureClass CreateFeatureClass(string name, IFields fields, UID clsid, UID extClsid, esriFeatureType featureType, string shapeFieldName, string configKeyword)
		{
			IFeatureClass featureClass = m_Workspace.CreateFeatureClass(name, fields, clsid, extClsid, featureType, shapeFieldName, configKeyword);
			((MemoryFeatureClass)featureClass).FeatureDataset = this;
			m_Classes.Add(featureClass);
			return featureClass;
		}

		internal class DatasetEnumerator : IEnumDataset
		{
			private readonly List<IDataset> m_Datasets;
			private int m_Index;

			public DatasetEnumerator(List<IDataset> datasets) { m_Datasets = datasets; }
			public IDataset Next() { return m_Index < m_Datasets.Count ? m_Datasets[m_Index++] : null; }
			public void Reset() { m_Index = 0; }
		}
	}

	/// <summary>A feature class in memory; object ids count from 1 in insertion order.</summary>
	public class MemoryFeatureClass : IFeatureClass, IDataset
	{
		private readonly List<MemoryFeature> m_Features = new List<MemoryFeature>();
		private readonly string m_ShapeFieldName;

		public MemoryFeatureClass(string name, IFields fields, string shapeFieldName, esriFeatureType featureType)
		{
			CLSID = new UIDClass { Value = "esriGeoDatabase.Feature" };
			AliasName = name;
			Fields = fields;
			FeatureType = featureType;
			m_ShapeFieldName = shapeFieldName;
		}

		public IFields Fields { get; private set; }
		public string AliasName { get; private set; }
		public UID CLSID { get; private set; }
		public string Name { get { return AliasName; } }
		public string BrowseName { get { return AliasName; } }
		public IName FullName { get { return new FeatureClassNameClass { Name = AliasName }; } }
		public string ShapeFieldName { get { return m_ShapeFieldName; } }
		public IWorkspace Workspace { get; internal set; }
		public IFeatureDataset FeatureDataset { get; internal set; }
		public int FeatureClassID { get { return -1; } }
		public esriFeatureType FeatureType { get; private set; }

		public string OIDFieldName
		{
			get
			{
				for (int i = 0; i < Fields.FieldCount; i++)
					if (Fields.get_Field(i).Type == esriFieldType.esriFieldTypeOID)
						return Fields.get_Field(i).Name;
				return null;
			}
		}

		public esriGeometryType ShapeType
		{
			get
			{
				int index = Fields.FindField(m_ShapeFieldName);
				return index < 0 || Fields.get_Field(index).GeometryDef == null ? esriGeometryType.esriGeometryNull : Fields.get_Field(index).GeometryDef.GeometryType;
			}
		}

		/// <summary>
		/// Answers every feature, or with a spatial filter those whose shape intersects the filter's
		/// geometry; the stand-in does not evaluate where clauses.
		/// </summary>
		public IFeatureCursor Search(IQueryFilter filter, bool recycling)
		{
			if (filter != null && !string.IsNullOrEmpty(filter.WhereClause))
				throw new NotSupportedException("The memory feature class does not evaluate where clauses.");
			ISpatialFilter spatial = filter as ISpatialFilter;
			// SpatialRel and SubFields are not read: any spatial filter with a geometry is taken
			// as intersects, and features come back with all fields. ArcObjects applies the
			// relation the filter names.
			if (spatial != null && spatial.Geometry != null)
				return new Cursor(this, m_Features.Where(f => f.Shape != null && Intersects(f.Shape, spatial.Geometry)).ToList());
			return new Cursor(this, m_Features.ToList());
		}

		/// <summary>Two rings intersect when an edge of one crosses an edge of the other or one holds a vertex of the other.</summary>
		private static bool Intersects(IGeometry a, IGeometry b)
		{
			IPointCollection pa = (IPointCollection)a, pb = (IPointCollection)b;
			if (pa.PointCount == 0 || pb.PointCount == 0)
				return false;
			if (((IRelationalOperator)b).Contains(pa.get_Point(0)) || ((IRelationalOperator)a).Contains(pb.get_Point(0)))
				return true;
			// Each geometry's points are walked as one closed ring, the index wrapping from the
			// last point to the first, whatever its geometry type or number of parts. ArcObjects
			// tests the real shapes.
			for (int i = 0; i < pa.PointCount; i++)
				for (int j = 0; j < pb.PointCount; j++)
					if (Cross(pa.get_Point(i), pa.get_Point((i + 1) % pa.PointCount), pb.get_Point(j), pb.get_Point((j + 1) % pb.PointCount)))
						return true;
			return false;
		}

		private static bool Cross(IPoint p1, IPoint p2, IPoint q1, IPoint q2)
		{
			Func<IPoint, IPoint, IPoint, double> side = (a, b, c) => (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);
			double d1 = side(q1, q2, p1), d2 = side(q1, q2, p2), d3 = side(p1, p2, q1), d4 = side(p1, p2, q2);
			return d1 * d2 <= 0 && d3 * d4 <= 0;
		}

		public IFeatureCursor Update(IQueryFilter filter, bool recycling)
		{
			return Search(filter, recycling);
		}

		public IFeature CreateFeature()
		{
			MemoryFeature feature = new MemoryFeature(this, m_Features.Count + 1);
			m_Features.Add(feature);
			return feature;
		}

		public IFeatureCursor Insert(bool useBuffering)
		{
			return new Cursor(this, new List<MemoryFeature>());
		}

		public IFeatureBuffer CreateFeatureBuffer()
		{
			return new MemoryFeature(this, 0);
		}

		internal int ShapeIndex { get { return Fields.FindField(m_ShapeFieldName); } }

		private class Cursor : IFeatureCursor
		{
			private readonly MemoryFeatureClass m_Class;
			private readonly List<MemoryFeature> m_Rows;
			private int m_Index;

			public Cursor(MemoryFeatureClass featureClass, List<MemoryFeature> rows)
			{
				m_Class = featureClass;
				m_Rows = rows;
			}

			public IFeature NextFeature()
			{
				return m_Index < m_Rows.Count ? m_Rows[m_Index++] : null;
			}

			/// <summary>
			/// Update hands back a search cursor over the stored feature objects themselves, so
			/// this stub has nothing to write here. In ArcObjects, UpdateFeature writes the changed
			/// row back.
			/// </summary>
			public void UpdateFeature(IFeature feature) { }

			public int FindField(string name)
			{
				return m_Class.Fields.FindField(name);
			}

			public void DeleteFeature()
			{
				m_Class.m_Features.Remove(m_Rows[m_Index - 1]);
			}

			/// <summary>Stores a copy of the buffer's values as a new feature and answers its object id.</summary>
			public object InsertFeature(IFeatureBuffer buffer)
			{
				MemoryFeature source = (MemoryFeature)buffer;
				MemoryFeature feature = new MemoryFeature(m_Class, m_Class.m_Features.Count + 1);
				for (int i = 0; i < m_Class.Fields.FieldCount; i++)
					feature.set_Value(i, source.get_Value(i));
				feature.Shape = source.Shape == null ? null : (IGeometry)((IClone)source.Shape).Clone();
				m_Class.m_Features.Add(feature);
				return feature.OID;
			}

			/// <summary>
			/// This stub has nothing to flush because InsertFeature stores each feature at once,
			/// whatever useBuffering was. In ArcObjects, a buffered insert cursor writes its
			/// features on Flush.
			/// </summary>
			public void Flush() { }
		}
	}

	/// <summary>A feature (or feature buffer) of a memory feature class.</summary>
	public class MemoryFeature : IFeature, IFeatureBuffer
	{
		private readonly MemoryFeatureClass m_Class;
		private readonly object[] m_Values;

		public MemoryFeature(MemoryFeatureClass featureClass, int oid)
		{
			m_Class = featureClass;
			m_Values = new object[featureClass.Fields.FieldCount];
			OID = oid;
		}

		public int OID { get; private set; }
		public IFields Fields { get { return m_Class.Fields; } }
		public IGeometry Shape { get; set; }
		public IGeometry ShapeCopy { get { return Shape == null ? null : (IGeometry)((IClone)Shape).Clone(); } }

		public object get_Value(int index)
		{
			if (index == m_Class.ShapeIndex) return Shape;
			if (Fields.get_Field(index).Type == esriFieldType.esriFieldTypeOID) return OID;
			return m_Values[index];
		}

		public void set_Value(int index, object value)
		{
			if (index == m_Class.ShapeIndex) Shape = (IGeometry)value;
			else m_Values[index] = value;
		}

		/// <summary>
		/// Store does nothing in this stub because set_Value and Shape already change the object
		/// the class holds, and CreateFeature adds it at once. In ArcObjects, changes reach the
		/// table only on Store.
		/// </summary>
		public void Store() { }
	}
}

// Stand-in for ESRI ArcObjects' Geodatabase (outside GIS host library, not rebuilt): the interfaces
// and enumerations that 177's geodatabase and geometric-network sources name. The workspaces, feature
// classes and networks behind them come from the ArcGIS host, which no program here is; the name
// objects below only keep what is set on them, and opening one is refused (but for a workspace name
// whose path is that of a MemoryWorkspace, see Tables.cs).
using System;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
	public enum esriFeatureType { esriFTSimple = 1, esriFTSimpleJunction = 7, esriFTSimpleEdge = 8, esriFTComplexJunction = 9, esriFTComplexEdge = 10 }
	public enum esriFieldType { esriFieldTypeSmallInteger = 0, esriFieldTypeInteger = 1, esriFieldTypeSingle = 2, esriFieldTypeDouble = 3, esriFieldTypeString = 4, esriFieldTypeDate = 5, esriFieldTypeOID = 6, esriFieldTypeGeometry = 7, esriFieldTypeBlob = 8 }
	public enum esriElementType { esriETNone = 0, esriETJunction = 1, esriETEdge = 2 }
	public enum esriWorkspaceType { esriFileSystemWorkspace = 0, esriLocalDatabaseWorkspace = 1, esriRemoteDatabaseWorkspace = 2 }
	public enum esriDatasetType { esriDTAny = 1, esriDTFeatureDataset = 4, esriDTFeatureClass = 5, esriDTGeometricNetwork = 6, esriDTTable = 10, esriDTRelationshipClass = 11 }

	public partial interface IField
	{
		esriFieldType Type { get; }
		int Length { get; }
		string AliasName { get; }
		bool Editable { get; }
	}

	public partial interface IFields
	{
		int FieldCount { get; }
		IField get_Field(int index);
		int FindField(string name);
	}

	public partial interface IFeature
	{
		int OID { get; }
		IGeometry Shape { get; }
		object get_Value(int index);
		void set_Value(int index, object value);
		void Store();
	}

	/// <summary>The features of a selection, one at a time (null after the last), as 219's commands walk them (the attach command, the graph commands).</summary>
	public interface IEnumFeature
	{
		IFeature Next();
	}

	public partial interface IFeatureCursor
	{
		IFeature NextFeature();
		void UpdateFeature(IFeature feature);
		void DeleteFeature();
	}

	public interface IEnumFeatureSetup
	{
		/// <summary>Whether Next gives the features with all their fields.</summary>
		bool AllFields { get; set; }
	}

	public interface IQueryFilter
	{
		string WhereClause { get; set; }
		string SubFields { get; set; }
	}

	public class QueryFilterClass : IQueryFilter
	{
		public string WhereClause { get; set; }
		public string SubFields { get; set; }
	}

	public interface ITable
	{
		IFields Fields { get; }
	}

	public partial interface IFeatureClass
	{
		IFields Fields { get; }
		string OIDFieldName { get; }
		string AliasName { get; }
		int FeatureClassID { get; }
		esriFeatureType FeatureType { get; }
		esriGeometryType ShapeType { get; }
		IFeatureCursor Search(IQueryFilter filter, bool recycling);
		IFeatureCursor Update(IQueryFilter filter, bool recycling);
		IFeature CreateFeature();
	}

	public interface IRowSubtypes
	{
		int SubtypeCode { get; set; }
	}

	public interface IEnumSubtype
	{
		string Next(out int subtypeCode);
		void Reset();
	}

	public interface ISubtypes
	{
		bool HasSubtype { get; }
		IEnumSubtype Subtypes { get; }
	}

	public partial interface IWorkspace
	{
		esriWorkspaceType Type { get; }
	}

	/// <summary>A workspace's edit session, which the host's editor starts: its edits are grouped in operations that the host undoes one at a time.</summary>
	public interface IWorkspaceEdit
	{
		bool IsBeingEdited();
		void StartEditOperation();
		void StopEditOperation();
	}

	public partial interface IFeatureDataset { }

	public partial interface IFeatureWorkspace
	{
		IFeatureClass OpenFeatureClass(string name);
		IFeatureDataset OpenFeatureDataset(string name);
	}

	public partial interface IDataset
	{
		string Name { get; }
	}

	public interface IWorkspaceName
	{
		string PathName { get; set; }
		string WorkspaceFactoryProgID { get; set; }
		IPropertySet ConnectionProperties { get; set; }
		esriWorkspaceType Type { get; }
	}

	public partial interface IDatasetName
	{
		string Name { get; set; }
		IWorkspaceName WorkspaceName { get; set; }
	}

	public partial interface IFeatureDatasetName { }

	public interface IFeatureClassName
	{
		IDatasetName FeatureDatasetName { get; set; }
	}

	public interface IGeometricNetworkName
	{
		IDatasetName FeatureDatasetName { get; set; }
	}

	public interface IEnumFeatureClass
	{
		IFeatureClass Next();
		void Reset();
	}

	public interface IFeatureClassContainer
	{
		int ClassCount { get; }
		IEnumFeatureClass Classes { get; }
		IFeatureClass get_ClassByName(string name);
	}

	public interface IEnumNetEID
	{
		int Count { get; }
		int Next();
		void Reset();
	}

	public interface INetwork
	{
		IEnumNetEID CreateNetBrowser(esriElementType elementType);
	}

	public interface INetElements
	{
		void QueryIDs(int eid, esriElementType elementType, out int userClassID, out int userID, out int userSubID);
	}

	public interface INetTopology
	{
		void GetFromToJunctionEIDs(int edgeEID, out int fromJunctionEID, out int toJunctionEID);
	}

	public interface IGeometricNetwork
	{
		INetwork Network { get; }
		IEnumFeatureClass get_ClassesByType(esriFeatureType featureType);
	}

	public interface INetworkCollection
	{
		int GeometricNetworkCount { get; }
	}

	public interface IEIDInfo
	{
		int EID { get; }
		IGeometry Geometry { get; }
	}

	public interface IEnumEIDInfo
	{
		int Count { get; }
		IEIDInfo Next();
		void Reset();
	}

	public interface IEIDHelper
	{
		IGeometricNetwork GeometricNetwork { get; set; }
		bool ReturnFeatures { get; set; }
		bool ReturnGeometries { get; set; }
		bool PartialComplexEdgeGeometry { get; set; }
		IEnumEIDInfo CreateEnumEIDInfo(IEnumNetEID eids);
	}

	/// <summary>Keeps the settings; it finds elements only inside the ArcGIS host.</summary>
	public class EIDHelperClass : IEIDHelper
	{
		public IGeometricNetwork GeometricNetwork { get; set; }
		public bool ReturnFeatures { get; set; }
		public bool ReturnGeometries { get; set; }
		public bool PartialComplexEdgeGeometry { get; set; }

		public IEnumEIDInfo CreateEnumEIDInfo(IEnumNetEID eids)
		{
			throw new NotSupportedException("Geometric networks are read inside the ArcGIS host only.");
		}
	}

	/// <summary>A name object: it keeps what is set on it; opening it needs the ArcGIS host.</summary>
	public class NameClassBase : IName
	{
		public object Open()
		{
			throw new NotSupportedException("Geodatabases are opened inside the ArcGIS host only.");
		}
	}

	public partial class WorkspaceNameClass : NameClassBase, IWorkspaceName
	{
		public string PathName { get; set; }
		public string WorkspaceFactoryProgID { get; set; }
		public IPropertySet ConnectionProperties { get; set; }
		public esriWorkspaceType Type { get { return esriWorkspaceType.esriFileSystemWorkspace; } }
	}

	public class FeatureDatasetNameClass : NameClassBase, IDatasetName, IFeatureDatasetName
	{
		public string Name { get; set; }
		public IWorkspaceName WorkspaceName { get; set; }
	}

	public class GeometricNetworkNameClass : NameClassBase, IDatasetName, IGeometricNetworkName
	{
		public string Name { get; set; }
		public IWorkspaceName WorkspaceName { get; set; }
		public IDatasetName FeatureDatasetName { get; set; }
	}
}

namespace ESRI.ArcGIS.Geodatabase
{
	// The workspace's spatial cache that 219's node tools fill around a click and empty after the search.
	public interface ISpatialCacheManager
	{
		void FillCache(ESRI.ArcGIS.Geometry.IEnvelope extent);
		void EmptyCache();
		bool CacheIsFull { get; }
	}
}

// Stand-in for ESRI ArcObjects' Geodatabase (outside GIS host library): the declarations 177 names.
namespace ESRI.ArcGIS.Geodatabase
{
	public enum esriFeatureType { esriFTSimple = 1, esriFTSimpleJunction = 7, esriFTSimpleEdge = 8, esriFTComplexJunction = 9, esriFTComplexEdge = 10 }
	public enum esriFieldType { esriFieldTypeSmallInteger = 0, esriFieldTypeInteger = 1, esriFieldTypeSingle = 2, esriFieldTypeDouble = 3, esriFieldTypeString = 4, esriFieldTypeDate = 5, esriFieldTypeOID = 6, esriFieldTypeGeometry = 7, esriFieldTypeBlob = 8 }
	public enum esriElementType { esriETNone = 0, esriETJunction = 1, esriETEdge = 2 }
	public enum esriWorkspaceType { esriFileSystemWorkspace = 0, esriLocalDatabaseWorkspace = 1, esriRemoteDatabaseWorkspace = 2 }
	public enum esriDatasetType { esriDTFeatureDataset = 4, esriDTFeatureClass = 5, esriDTGeometricNetwork = 6 }
	public interface IField { }
	public interface IFields { }
	public interface IFeature { }
	public interface IFeatureCursor { }
	public interface IQueryFilter { }
	public interface ITable { }
	public interface IFeatureClass { }
	public interface IRowSubtypes { }
	public interface ISubtypes { }
	public interface IEnumSubtype { }
	public interface IWorkspace { }
	public interface IFeatureWorkspace { }
	public interface IDataset { }
	public interface IDatasetName { }
	public interface IFeatureDataset { }
	public interface IFeatureDatasetName { }
	public interface IFeatureClassName { }
	public interface IWorkspaceName { }
	public interface IFeatureClassContainer { }
	public interface IEnumFeatureClass { }
	public interface IGeometricNetwork { }
	public interface IGeometricNetworkName { }
	public interface INetworkCollection { }
	public interface INetwork { }
	public interface INetElements { }
	public interface INetTopology { }
	public interface IEnumNetEID { }
	public interface IEIDInfo { }
	public interface IEnumEIDInfo { }
	public interface IEIDHelper { }
}

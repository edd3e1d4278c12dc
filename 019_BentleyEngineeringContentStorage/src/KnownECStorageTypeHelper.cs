using Bentley.Geospatial.Support;

namespace Bentley.EngineeringContent.Storage
{
	/// <summary>
	/// Resolves the known storage type of an IECStorage implementation.
	/// </summary>
	public static class KnownECStorageTypeHelper
	{
		/// <summary>
		/// Returns the known storage type matching the runtime type of the given storage,
		/// or Unknown if the storage is not one of the known types.
		/// </summary>
		public static KnownECStorageType ResolveKnownECStorageType(IECStorage ecStorage)
		{
			// Rejects null up front, so GetType is never called on a null storage.
			ArgumentChecker.ThrowIfNull(ecStorage, "ecStorage");

			// The match is an exact, case-sensitive comparison of full type names. A subclass or a
			// renamed or moved type of a known storage falls through to Unknown.
			string storageTypeName = ecStorage.GetType().FullName;

			switch (storageTypeName)
			{
				case "Bentley.Geospatial.Storage.GmlStorage":
					return KnownECStorageType.Gml;

				case "Bentley.Geospatial.Storage.OGRStorage":
					return KnownECStorageType.Ogr;

				case "Bentley.EngineeringContent.Storage.Oracle.ECObjectToOracleStorage":
					return KnownECStorageType.Oracle;

				case "Bentley.EngineeringContent.Storage.SqlServer.ECObjectToSqlStorage":
					return KnownECStorageType.SqlServer;

				case "Bentley.Storage.Wfs.WfsStorage":
					return KnownECStorageType.Wfs;

				case "Bentley.EngineeringContent.Storage.Xfm.ECObjectToXfmWorkingStorage":
					return KnownECStorageType.Xfm;

				case "Bentley.EngineeringContent.Storage.ESRIFileGeodatabase.ECObjectToFileGDBStorage":
					return KnownECStorageType.EsriFileGeodatabase;

				// Any storage not listed here, including a wrapper around a known one, gets
				// Unknown and therefore the generic policy reader.
				default:
					return KnownECStorageType.Unknown;
			}
		}
	}
}

namespace Bentley.EngineeringContent.Storage
{
	/// <summary>
	/// Describes the known IECStorage classes whose behavior for EC policy 
	/// discovery is described by the product.
	/// </summary>
	/// <remarks>
	/// The specific storage implementations are selected based on an extenal
	/// storage description -- such as the connection string provided by
	/// user, or a transform query, etc. -- so applications can readily
	/// be written to run against any EC provider.  If an application
	/// requires only one type of provider, then it does not need to have
	/// access to a string literal to initialize its EC storage.  
	/// </remarks>
	public enum KnownECStorageType : int
	{
		/// <summary>
		/// Indicates the IECStorage implementation is not one of the 
		/// known types.  This is the default runtime value.
		/// </summary>
		Unknown = 0,
		/// <summary>
		/// These members take 1, 2, 3 and so on in declaration order, so inserting or reordering a
		/// member changes the numeric value of every member after it.
		/// </summary>
		EsriFileGeodatabase,
		Gml,
		Ogr,
		Oracle,
		SqlServer,
		Wfs,
		Xfm
	}
}

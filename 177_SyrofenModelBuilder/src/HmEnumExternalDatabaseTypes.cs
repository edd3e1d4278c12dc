namespace Syrofen.ModelBuilder
{
	public enum HmEnumExternalDatabaseTypes
	{
		/// <summary>
		/// Kept so stored models that use this value still load; its position must not change,
		/// since the numbering of later members depends on it.
		/// </summary>
		ArcGISGeometricNetwork,	// legacy - ESRI geometric network. don't use this anymore. it's left here to help old models not blow up
		ArcGISGeodatabaseFeatures,
		ArcGISGeodatabaseShapefiles,
        OleDB,
		Oracle,
		SQLServer,
		dBaseIII,
		dBaseIV,
		dBase50,
		Excel30,
		Excel40,
		Excel50,
		Excel80,
		FoxPro20,
		FoxPro25,
		FoxPro26,
		FoxPro30,
		FoxProDBC,
		HTMLExport,
		HTMLImport,
		AccessJet2x,
		AccessJet3x,
		AccessJet4x,
		LotusWK1,
		LotusWK3,
		LotusWK4,
		LotusWJ2,
		LotusWJ3,
		Paradox3x,
		Paradox4x,
		Paradox5x,
		Paradox7x,
        ArcGISGeodatabaseCoverages,
        AutoCAD,
        Excel120,
        Access2007,
        BentleyMap,
        DgnDb,
        HAMReadWrite,
        HAMReadOnly,
        GISReadWrite,
        GISReadOnly,
        DBQSQLite
    }
}

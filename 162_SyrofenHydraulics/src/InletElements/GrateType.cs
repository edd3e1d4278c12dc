namespace Syrofen.Hydraulics.InletElements
{
	///<summary>
	///Enumeration containing types of stock grates.
	///</summary>
    public enum GrateType
    {
		///<summary>
		///Rectangle
		///</summary>
        P50_MM,
		///<summary>
		///Rectangle
		///</summary>
        P30_MM,
		///<summary>
		///Rectangle
		///</summary>
        CURVED_VANE,
		///<summary>
		///Circle
		///</summary>
        FORTYFIVE_DEGREE_TILT_BAR,
		///<summary>
		///Circle
		///</summary>
        THIRTY_DEGREE_TILT_BAR,
		///<summary>
		///Rectangle
		///</summary>
        P50_MM_X_100_MM,
		///<summary>
		///Rectangle
		///</summary>
        RETICULINE,
        // Kinds the SWMM input builder (107) names.
        Grated_area = 10701,
        // Members the storm manhole and conduit readers (100) name.
        CVPermeable = 100201, Generic = 100202, Longitudinal = 100203, PavedImperforateType1 = 100204, PavedImperforateType2 = 100205, Transverse = 100206
    }
}

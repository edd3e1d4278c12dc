namespace Syrofen.FlowMaster.Domain
{
	/// <summary>
	/// Specifies the different types of solutions that ProjectExplorer supports.
	/// </summary>
	public enum FlowMasterSupportElementTypes
	{
		/// <summary>
		/// Specifies the folder element type.
		/// </summary>
		Folder = 1,
		
		/// <summary>
		/// Specifies the rectangular channel element type.
		/// </summary>
		RectangularChannel = 2,

		/// <summary>
		/// Specifies the trapeziodal channel element type.
		/// </summary>
		TrapezoidalChannel = 3,

		/// <summary>
		/// Specifies the triangular channel element type.
		/// </summary>
		TriangularChannel = 4,

		/// <summary>
		/// Specifies the circular channel element type.
		/// </summary>
		CircularChannel = 5,

		/// <summary>
		/// Specifies the irregular channel element type.
		/// </summary>
		IrregularChannel = 6,

        /// <summary>
        /// Specifies the pressure pipe element type.
        /// </summary>
		PressurePipe = 7,

        /// <summary>
        /// Specifies the gutter channel element type.
        /// </summary>
		GutterChannel = 8,

        /// <summary>
        /// Specifies the generic orifice element type.
        /// </summary>
		GenericOrifice = 9,

        /// <summary>
        /// Specifies the circular orifice element type.
        /// </summary>
		CircularOrifice = 10,

        /// <summary>
        /// Specifies the rectangular orifice element type.
        /// </summary>
		RectangularOrifice = 11,

        /// <summary>
        /// Specifies the rectangular weir element type.
        /// </summary>
		RectangularWeir = 12,

        /// <summary>
        /// Specifies the V-notch weir element type.
        /// </summary>
		VNotchWeir = 13,

        /// <summary>
        /// Specifies the Cipolletti weir element type.
        /// </summary>
		CipollettiWeir = 14,

        /// <summary>
        /// Specifies the generic weir element type.
        /// </summary>
		GenericWeir = 15,

        /// <summary>
        /// Specifies the broad crested weir element type.
        /// </summary>
		BroadCrested = 16,

        /// <summary>
        /// Specifies the combination inlet in a sag type.
        /// </summary>
		CombinationInletInSag = 17,

        /// <summary>
        /// Specifies the combination inlet on grade typpe.
        /// </summary>
		CombinationInletOnGrade = 18,

        /// <summary>
        /// Specifies the curb inlet in sag type.
        /// </summary>
		CurbInletInSag = 19,

        /// <summary>
        ///  Specifies the curb inlet on grade type.
        /// </summary>
		CurbInletOnGrade = 20,

        /// <summary>
        ///   DitchInletInSag
        /// </summary>
		DitchInletInSag = 21,

        /// <summary>
        ///  Specifies the ditch inlet on grade type.
        /// </summary>
		DitchInletOnGrade = 22,

        /// <summary>
        ///   GrateInletInSag rating element type
        /// </summary>
		GrateInletInSag = 23,

        /// <summary>
        /// Specifies the grate inlet on grade rating element type.
        /// </summary>
		GrateInletOnGrade = 24,

        /// <summary>
        /// Specifies the slot inlet in sag rating element.
        /// </summary>
		SlotInletInSag = 25,

        /// <summary>
        /// Specifies the slot inlet on grade rating element.
        /// </summary>
		SlotInletOnGrade = 26,

        /// <summary>
        /// Specifies the box section rating element.
        /// </summary>
        Box = 27,

        /// <summary>
        /// Specifies the ellipse section rating element.
        /// </summary>
        Ellipse = 28,

        /// <summary>
        /// Specifies the parabolic section rating element.
        /// </summary>
        Parabolic = 29,
    }
}

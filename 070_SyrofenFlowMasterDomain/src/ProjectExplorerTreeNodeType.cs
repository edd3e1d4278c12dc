namespace Syrofen.FlowMaster.Domain
{
	/// <summary>
	/// Kind of node shown in the project tree. The members have no set values, so their numbers
	/// follow their order and adding a member in the middle renumbers every member after it.
	/// </summary>
	public enum ProjectExplorerTreeNodeType
	{
		Root,
		Project,
		Folder,

		// Open Channel Rating Elements
		RectangularWorksheet,
		TriangularWorksheet,
		TrapezoidalWorksheet,
		CircularWorksheet,
		PressurePipeWorksheet,
		IrregularWorksheet,
		IrregularPipeWorksheet,
		GutterWorksheet,

		// Orifice Rating Elements
		GenericOrificeWorksheet,
		CircularOrificeWorksheet,
		RectangularOrificeWorksheet,

		// Weir Rating Elements
		RectangularWeirWorksheet,
		VNotchWeirWorksheet,
		CipollettiWeirWorksheet,
		GenericWeirWorksheet,
		BroadCrestedWeirWorksheet,

		// Stormwater Catch Basin Inlets
		CombinationInletInSagWorksheet,
		CombinationInletOnGradeWorksheet,
		CurbInletInSagWorksheet,
		CurbInletOnGradeWorksheet,
		DitchInletInSagWorksheet,
		DitchInletOnGradeWorksheet,
		GrateInletInSagWorksheet,
		GrateInletOnGradeWorksheet,
		SlotInletInSagWorksheet,
		SlotInletOnGradeWorksheet,

		// Culverts
		BoxSectionWorksheet,
		EllipseSectionWorksheet,
		ParabolicWorksheet,

		// No worksheet type chosen (the worksheet type list before a choice).
		Invalid = -1,



	}
}

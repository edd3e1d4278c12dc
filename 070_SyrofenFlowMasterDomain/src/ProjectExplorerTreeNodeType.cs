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

		// Other names the worksheet type list (067) uses for the members above.
		RectangularChannelSection = RectangularWorksheet, TrapezoidalChannelSection = TrapezoidalWorksheet,
		TriangularChannelSection = TriangularWorksheet, ParabolicChannelSection = ParabolicWorksheet,
		GutterSection = GutterWorksheet, IrregularChannelSection = IrregularWorksheet,
		CircularPipeSection = CircularWorksheet, BoxPipeSection = BoxSectionWorksheet,
		EllipticalPipeSection = EllipseSectionWorksheet, PressurePipeSection = PressurePipeWorksheet,
		RectangularWeirSection = RectangularWeirWorksheet, CipollettiWeirSection = CipollettiWeirWorksheet,
		VNotchWeirSection = VNotchWeirWorksheet, GenericWeirSection = GenericWeirWorksheet,
		BroadCrestedWeirSection = BroadCrestedWeirWorksheet, GenericOrificeSection = GenericOrificeWorksheet,
		CircularOrificeSection = CircularOrificeWorksheet, RectangularOrificeSection = RectangularOrificeWorksheet,
		GrateInletInSag = GrateInletInSagWorksheet, GrateInletOnGrade = GrateInletOnGradeWorksheet,
		CurbInletInSag = CurbInletInSagWorksheet, CurbInletOnGrade = CurbInletOnGradeWorksheet,
		DitchInletInSag = DitchInletInSagWorksheet, DitchInletOnGrade = DitchInletOnGradeWorksheet,
		SlottedDrainInletInSag = SlotInletInSagWorksheet, SlottedDrainInletOnGrade = SlotInletOnGradeWorksheet,
		CombinationInletInSag = CombinationInletInSagWorksheet, CombinationInletOnGrade = CombinationInletOnGradeWorksheet,

		// Other names the project explorer and the parent window's menus (067) use for the members above.
		RectangularElement = RectangularWorksheet, TriangularElement = TriangularWorksheet, TrapezoidalElement = TrapezoidalWorksheet,
		CircularElement = CircularWorksheet, PressurePipeElement = PressurePipeWorksheet, IrregularElement = IrregularWorksheet,
		GutterElement = GutterWorksheet, GenericOrificeElement = GenericOrificeWorksheet, CircularOrificeElement = CircularOrificeWorksheet,
		RectangularOrificeElement = RectangularOrificeWorksheet, RectangularWeirElement = RectangularWeirWorksheet,
		VNotchWeirElement = VNotchWeirWorksheet, CipollettiWeirElement = CipollettiWeirWorksheet, GenericWeirElement = GenericWeirWorksheet,
		BroadCrestedWeirElement = BroadCrestedWeirWorksheet, CombinationInletInSagElement = CombinationInletInSagWorksheet,
		CombinationInletOnGradeElement = CombinationInletOnGradeWorksheet, CurbInletInSagElement = CurbInletInSagWorksheet,
		CurbInletOnGradeElement = CurbInletOnGradeWorksheet, DitchInletInSagElement = DitchInletInSagWorksheet,
		DitchInletOnGradeElement = DitchInletOnGradeWorksheet, GrateInletInSagElement = GrateInletInSagWorksheet,
		GrateInletOnGradeElement = GrateInletOnGradeWorksheet, SlotInletInSagElement = SlotInletInSagWorksheet,
		SlotInletOnGradeElement = SlotInletOnGradeWorksheet, BoxElement = BoxSectionWorksheet,
		EllipseWorksheetElement = EllipseSectionWorksheet, ParabolicElement = ParabolicWorksheet,
		RectangularChannel = RectangularWorksheet, TriangularChannel = TriangularWorksheet, TrapezoidalChannel = TrapezoidalWorksheet,
		Gutter = GutterWorksheet, IrregularChannel = IrregularWorksheet, ParabolicChannel = ParabolicWorksheet,
		PressurePipe = PressurePipeWorksheet, CircularPipe = CircularWorksheet, BoxPipe = BoxSectionWorksheet,
		EllipticalPipe = EllipseSectionWorksheet, IrregularPipe = IrregularPipeWorksheet, GenericOrifice = GenericOrificeWorksheet,
		CircularOrifice = CircularOrificeWorksheet, RectangularOrifice = RectangularOrificeWorksheet, RectangularWeir = RectangularWeirWorksheet,
		VNotchWeir = VNotchWeirWorksheet, CipollettiWeir = CipollettiWeirWorksheet, GenericWeir = GenericWeirWorksheet,
		BroadCrestedWeir = BroadCrestedWeirWorksheet, SlotInletInSag = SlotInletInSagWorksheet, SlotInletOnGrade = SlotInletOnGradeWorksheet,
		RectangularOpenChannel = RectangularWorksheet, TriangularOpenChannel = TriangularWorksheet, TrapezoidalOpenChannel = TrapezoidalWorksheet,
		GutterOpenChannel = GutterWorksheet, ParabolicOpenChannel = ParabolicWorksheet, IrregularOpenChannel = IrregularWorksheet,
		CircularClosedConduit = CircularWorksheet, BoxClosedConduit = BoxSectionWorksheet,
		RectangularNotch = RectangularWeirWorksheet, VNotch = VNotchWeirWorksheet, CipollettiNotch = CipollettiWeirWorksheet,
		BroadCrested = BroadCrestedWeirWorksheet, GenericNotch = GenericWeirWorksheet,
		SagGrateInlet = GrateInletInSagWorksheet, OnGradeGrateInlet = GrateInletOnGradeWorksheet, SagCurbInlet = CurbInletInSagWorksheet,
		OnGradeCurbInlet = CurbInletOnGradeWorksheet, SagDitchInlet = DitchInletInSagWorksheet, OnGradeDitchInlet = DitchInletOnGradeWorksheet,
		SagSlottedDrainInlet = SlotInletInSagWorksheet, OnGradeSlottedDrainInlet = SlotInletOnGradeWorksheet,
		SagCombination = CombinationInletInSagWorksheet, OnGradeCombination = CombinationInletOnGradeWorksheet,

		// The names the parent window's new-worksheet request uses: a closed conduit of irregular
		// section (Pipes > Irregular Pipe) is added as an irregular section worksheet, as the
		// worksheet type list's pipes add it; no worksheet element is of the irregular pipe type.
		StormSewerWorksheets = IrregularWorksheet,
		StormSewerClosedConduits = IrregularPipeWorksheet
	}
}

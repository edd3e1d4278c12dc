/*
 * Writes weir control structures, and the roadway overtopping of conduits, into a SWMM input file
 * as paired rows in the WEIRS and XSECTIONS sections. BuildSwmmInputSections reads the crest and
 * top elevations and derives the opening height from them. It then fills in columns that depend on
 * the weir type and finally hands the weir row to the inherited outlet logic. BuildCulvertWeir
 * builds a roadway weir named after a conduit, reading that conduit's fields directly.
 * ApplyOutletFieldsToDataChunk lists the weir fields, with their validation message keys, that are
 * applied to a data chunk.
 */
using System;
using System.Globalization;

using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.SwmmInputBuilder;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using OvertoppingWeirRoadSurfaceType = Syrofen.Hydraulics.UniformFlowSections.CrestSurfaceType;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
	/// <summary>
	/// Extends the outlet adapter with weir-specific columns; the shared outlet columns are left to
	/// the base class.
	/// </summary>
	public class WeirSwmmInputAdapater : OutletSwmmInputAdapter
	{
		#region Construction

		public WeirSwmmInputAdapater(DynamicDomainDataSet proj, 
									SwmmInputFile file, 
									ControlElementInputAdapter elementAdapter,
									GarvivikSwmmInputBuilder builder)
			: base(proj, file, elementAdapter, builder)
		{ }

		#endregion

		#region Public Methods

		/// <summary>
		/// Creates one weir row and one cross-section row per call; the row returned by each
		/// NewInputRow call is filled in place.
		/// </summary>
		public override void BuildSwmmInputSections()
		{
			SwmmWeirsSection weirSection = (SwmmWeirsSection)InputFile.GetSection("WEIRS");
			SwmmInputRow weirGeomRow = weirSection.NewInputRow();

			// CurrentRow points at the new weir row for the rest of the call, including the base
			// call at the end.
			CurrentRow = weirGeomRow;

			SwmmXSectionInputSection xSectionInput =
				(SwmmXSectionInputSection)InputFile.GetSection("XSECTIONS");

			SwmmInputRow xSectionRow = xSectionInput.NewInputRow();

			// The cross-section row is tied to the weir through its Link column, set to the
			// current element's label.
			xSectionRow.SetValue("Link", CurrentLabel);

			double crestElev = (double)ControlStructureDataChunk.GetValue("ControlStructureElement_CsCrestElevation", CurrentID);

			double weirTopElev = (double)ControlStructureDataChunk.GetValue("CsWeirStructureType_CsTopElevation", CurrentID);

			// Reports a message when the crest is not below the top elevation; the rise below is
			// computed from the same two values.
			SwmmValidatorLibrary.Instance[MessageKeys.CrestElevationMustBeLessThanTopElevation].Validate(
				new SwmmGenericLessThan.SwmmGenericLessThanArgs(
					"ControlStructureElement_CsCrestElevation",
					CurrentID,
					(int)SupportElementType.ControlStructureElementElementManager,
					crestElev,
					"CsWeirStructureType_CsTopElevation",
					weirTopElev));

			// Opening height, e.g. crest 100.0 and top 103.5 give a rise of 3.5 ft, written as
			// Geom1 after conversion from feet to the file's unit system.
			double rise = weirTopElev - crestElev;

			xSectionRow.SetValue("Geom1", rise, Unit.Feet, InputFile.UnitSystem);

			// Only these five weir types write a Type and section shape; any other value leaves
			// only Link, Geom1 and the surcharge flag set by this method.
			switch ((CsStructureWeirTypeEnum)ControlStructureDataChunk.GetValue("CsStructureWeirType", CurrentID))
			{
				// Side-flow weirs use the side weir coefficient rather than the ordinary weir
				// coefficient.
				case (CsStructureWeirTypeEnum.CsSideFlowWeirType):
					MapValueToSection("SIDEFLOW", weirGeomRow, "Type");

					MapUnitizedValueToSection(ControlStructureDataChunk,
													weirGeomRow,
													"CsWeirStructureType_CsSideWeirCoefficient",
													"SideDischargeCoefficient",
													Unit.SideWeirCoefficientUs);

					MapRectangularSection(xSectionRow);
					break;

				case (CsStructureWeirTypeEnum.CsTransverseWeirType):
					MapValueToSection("TRANSVERSE", weirGeomRow, "Type");

					MapUnitizedValueToSection(ControlStructureDataChunk,
													weirGeomRow,
													"CsWeirStructureType_CsWeirCoefficient",
													"DischargeCoefficient",
													Unit.WeirCoefficientUs);

					// The contraction count is copied as is, with no unit conversion.
					MapValueToSection(ControlStructureDataChunk,
										weirGeomRow,
										"CsNumberOfContractions",
										"EndContraction");

					MapRectangularSection(xSectionRow);
					break;

				case (CsStructureWeirTypeEnum.CsRoadWeirType):
					MapValueToSection("ROADWAY", weirGeomRow, "Type");

					MapUnitizedValueToSection(ControlStructureDataChunk,
													weirGeomRow,
													"CsWeirStructureType_CsWeirCoefficient",
													"DischargeCoefficient",
													Unit.WeirCoefficientUs);

					// A surface type id of 1 becomes PAVED; every other id becomes GRAVEL.
					MapValueToSection<int>(ControlStructureDataChunk,
													weirGeomRow,
													"CsrRoadSurfaceType",
													"WeirRoadSurface",
													(typeID) => typeID == 1 ? "PAVED" : "GRAVEL");

					// The road width is a length, so it is converted from feet like Geom1.
					MapUnitizedValueToSection(ControlStructureDataChunk,
												weirGeomRow,
												"CsRoadwayWeirType_CsWeirRoadWidth",
												"WeirRoadWidth",
												Unit.Feet);

					MapRectangularSection(xSectionRow);
					break;

				case (CsStructureWeirTypeEnum.CsTrapezoidalWeirType):
					MapValueToSection("TRAPEZOIDAL", weirGeomRow, "Type");

					MapValueToSection(ControlStructureDataChunk,
										weirGeomRow,
										"CsNumberOfContractions",
										"EndContraction");

					MapUnitizedValueToSection(ControlStructureDataChunk,
													weirGeomRow,
													"CsWeirStructureType_CsWeirCoefficient",
													"DischargeCoefficient",
													Unit.WeirCoefficientUs);

					MapUnitizedValueToSection(ControlStructureDataChunk,
												weirGeomRow,
												"CsTrapezoidalWeirType_WeirEndCoefficient",
												"EndCoeff",
												Unit.WeirCoefficientUs);

					// The trapezoid uses the weir length for Geom2, its bottom width.
					MapValueToSection(SwmmXSectionInputSection.SectionTypes.TRAPEZOIDAL.ToString(),
									xSectionRow,
									"Type");

					MapUnitizedValueToSection(ControlStructureDataChunk,
												xSectionRow,
												"CsWeirStructureType_CsWeirLength",
												"Geom2",
												Unit.Feet);

					// Geom3 and Geom4 both come from the single side-slope field, so both sides
					// get the same slope; invariant culture keeps '.' as the decimal separator
					// whatever the machine's locale.
					MapValueToSection<double>(ControlStructureDataChunk,
											xSectionRow,
											"CsTrapezoidalWeirType_TrapSideSlope",
											"Geom3",
											val => val.ToString(CultureInfo.InvariantCulture));

					MapValueToSection<double>(ControlStructureDataChunk,
											xSectionRow,
											"CsTrapezoidalWeirType_TrapSideSlope",
											"Geom4",
											val => val.ToString(CultureInfo.InvariantCulture));
					break;

				case (CsStructureWeirTypeEnum.CsVNotchWeirType):
					MapValueToSection("V-NOTCH", weirGeomRow, "Type");

					// Converts the stored coefficient by multiplying it by (8/15)·sqrt(2g), with g
					// = 32.174 ft/s². For example, 0.6 × 0.5333 × 8.0217 ≈ 2.567.
					MapUnitizedValueToSection(ControlStructureDataChunk,
						weirGeomRow,
						"CsVNotchWeirType_WeirCoefficient",
						"DischargeCoefficient",
						Unit.WeirCoefficientUs,
						cv => cv * (8.0 / 15.0) * Math.Sqrt(2 * 32.174));

					MapValueToSection(SwmmXSectionInputSection.SectionTypes.TRIANGULAR.ToString(),
						xSectionRow,
						"Type");

					// The triangle's Geom2 is its top width at the full rise. The width is
					// 2·rise·tan(angle/2): for 90° and a 2 ft rise, tan 45° = 1, giving 4 ft. It
					// is then converted as a length in feet.
					MapUnitizedValueToSection(ControlStructureDataChunk,
						xSectionRow,
						"CsVNotchWeirType_WeirAngle",
						"Geom2",
						Unit.Feet,
						angleInDegrees =>
						{
							var angleInRadians = Unit.AngleRadians.ConvertFrom(angleInDegrees, Unit.AngleDegrees);

							return 2 * rise * Math.Tan(.5 * angleInRadians);
						});

					break;
			}

			// The surcharge flag is written for every weir type, as YES or NO.
			this.MapValueToSection<bool>(ControlStructureDataChunk,
				weirGeomRow,
				"CsWeirStructureType_CsWeirCanSurcharge",
				"WeirCanSurcharge",
				canSurcharge => canSurcharge ? "YES" : "NO");

			// Build the WEIR input section.
			base.BuildSwmmInputSections();
		}

		/// <summary>
		/// Gives the cross-section an open rectangular shape whose Geom2 is the weir length.
		/// Despite its parameter name, every caller here passes the cross-section row.
		/// </summary>
		private void MapRectangularSection(SwmmInputRow weirGeomRow)
		{
			MapValueToSection(SwmmXSectionInputSection.SectionTypes.RECT_OPEN.ToString(),
				weirGeomRow,
				"Type");

			MapUnitizedValueToSection(ControlStructureDataChunk,
				weirGeomRow,
				"CsWeirStructureType_CsWeirLength",
				"Geom2",
				Unit.Feet);
		}

		/// <summary>
		/// Models flow over the road above a conduit as a ROADWAY weir named after the conduit's
		/// label with "_OW" added, e.g. "C-12" becomes "C-12_OW". Values are read from the
		/// conduit's domain fields, not from the control-structure data chunk.
		/// </summary>
		public void BuildCulvertWeir(DomainElementBase conduit, int startNodeID)
		{
			int inputID = conduit.Id;
			string inputLabel = conduit.Label;
			string outputLabel = inputLabel + "_OW";

			SwmmWeirsSection weirSection = (SwmmWeirsSection)InputFile.GetSection("WEIRS");

			SwmmInputRow weirGeomRow = weirSection.NewInputRow();

			weirGeomRow.SetValue("Name", outputLabel);

			// CurrentRow is switched to this weir row before SetConnectivityData runs at the end.
			CurrentRow = weirGeomRow;

			SwmmXSectionInputSection xSectionInput =
				(SwmmXSectionInputSection)InputFile.GetSection("XSECTIONS");

			SwmmInputRow xSectionRow = xSectionInput.NewInputRow();

			xSectionRow.SetValue("Link", outputLabel);

			IField upstreamInvertField = DynamicDomainDataSet.FieldManager.DomainElementField("Physical_UpstreamInvert", (int)DomainElementType.ConduitElementManager);
			IField roadwayCrestElevField = DynamicDomainDataSet.FieldManager.DomainElementField("Physical_RoadwayCrestElevation", (int)DomainElementType.ConduitElementManager);
			IField maxOvertoppingDepthField = DynamicDomainDataSet.FieldManager.DomainElementField("Physical_MaximumOvertoppingDepth", (int)DomainElementType.ConduitElementManager);

			double roadwayCrestElev = (double)roadwayCrestElevField.GetValue(inputID);
			double startInvert = (double)upstreamInvertField.GetValue(inputID);
			double overtoppingDepth = (double)maxOvertoppingDepthField.GetValue(inputID);

			// Crest offset above the upstream invert, e.g. crest 105.0 and invert 100.0 give 5.0
			// ft.
			double crestRelativeToStart = roadwayCrestElev - startInvert;
			// Geom1 is the maximum overtopping depth, not the crest offset; the offset goes to the
			// Invert column instead.
			xSectionRow.SetValue("Geom1", overtoppingDepth, Unit.Feet, InputFile.UnitSystem);
			
			IField roadwayLengthField = DynamicDomainDataSet.FieldManager.DomainElementField("Physical_RoadwayCrossSectionLength", (int)DomainElementType.ConduitElementManager);
			IField roadwayCrestDistanceUpstreamField = DynamicDomainDataSet.FieldManager.DomainElementField("Physical_CrestDistanceFromStart", (int)DomainElementType.ConduitElementManager);
			IField roadwayWeirCoefficientField = DynamicDomainDataSet.FieldManager.DomainElementField("Physical_RoadwayWeirCoefficient", (int)DomainElementType.ConduitElementManager);
			IField roadwaySurfaceField = DynamicDomainDataSet.FieldManager.DomainElementField("OvertoppingWeir_RoadSurface", (int)DomainElementType.ConduitElementManager);

			double roadwayWeirCoefficient = (double)roadwayWeirCoefficientField.GetValue(inputID);
			double crestDistanceFromStart = (double)roadwayCrestDistanceUpstreamField.GetValue(inputID);
			double roadwayLength = (double)roadwayLengthField.GetValue(inputID);
			var roadwaySurface = (OvertoppingWeirRoadSurfaceType)roadwaySurfaceField.GetValue(inputID);

			weirGeomRow.SetValue("Type", "ROADWAY");
			weirGeomRow.SetValue("DischargeCoefficient", roadwayWeirCoefficient, Unit.WeirCoefficientUs, InputFile.UnitSystem);
			// Only Gravel maps to GRAVEL; every other surface value is written as PAVED.
			if (roadwaySurface == OvertoppingWeirRoadSurfaceType.Gravel)
			{
				weirGeomRow.SetValue("WeirRoadSurface", "GRAVEL");
			}
			else
			{
				weirGeomRow.SetValue("WeirRoadSurface", "PAVED");
			}
			// The road width column is filled from the crest distance from the start, not from the
			// roadway length.
			weirGeomRow.SetValue("WeirRoadWidth", crestDistanceFromStart, Unit.Feet, InputFile.UnitSystem);
			// The crest offset is converted to the file's unit system like the other lengths.
			weirGeomRow.SetValue("Invert", crestRelativeToStart, Unit.Feet, InputFile.UnitSystem);
			// The roadway cross-section length becomes the width (Geom2) of an open rectangular
			// section.
			xSectionRow.SetValue("Geom2", roadwayLength, Unit.Feet, InputFile.UnitSystem);
			xSectionRow.SetValue("Type", SwmmXSectionInputSection.SectionTypes.RECT_OPEN.ToString());

			SetConnectivityData();
		}

		/// <summary>
		/// Registers each weir field with its element type and, where given, a validation key. The
		/// checks are: greater than zero for length, the coefficients, V-notch angle and road
		/// width; zero or more for end coefficient and side slope. Surcharge, top elevation, type,
		/// surface and contractions have no check.
		/// </summary>
		protected override void ApplyOutletFieldsToDataChunk(SwmmDataHelper.DataChunk dataChunk)
		{
			var dataManager = new SwmmDataHelper.DataManager();

			dataManager.AddEntry("CsWeirStructureType_CsWeirLength",
				SupportElementType.ControlStructureElementElementManager,
				true,
				DataChunkletType.Bulk,
				MessageKeys.ValueMustBeGreaterThanZero);

			dataManager.AddEntry("CsWeirStructureType_CsWeirCoefficient",
				SupportElementType.ControlStructureElementElementManager,
				true,
				DataChunkletType.Bulk,
				MessageKeys.ValueMustBeGreaterThanZero);

			dataManager.AddEntry("CsWeirStructureType_CsWeirCanSurcharge",
				SupportElementType.ControlStructureElementElementManager,
				true,
				DataChunkletType.Bulk);

			dataManager.AddEntry("CsWeirStructureType_CsTopElevation",
				SupportElementType.ControlStructureElementElementManager,
				true,
				DataChunkletType.Bulk);

			dataManager.AddEntry("CsWeirStructureType_CsSideWeirCoefficient",
				SupportElementType.ControlStructureElementElementManager,
				true,
				DataChunkletType.Bulk,
				MessageKeys.ValueMustBeGreaterThanZero);

			dataManager.AddEntry("CsVNotchWeirType_WeirAngle",
				SupportElementType.ControlStructureElementElementManager,
				true,
				DataChunkletType.Bulk,
				MessageKeys.ValueMustBeGreaterThanZero);

			dataManager.AddEntry("CsVNotchWeirType_WeirCoefficient",
				SupportElementType.ControlStructureElementElementManager,
				true,
				DataChunkletType.Bulk,
				MessageKeys.ValueMustBeGreaterThanZero);

			dataManager.AddEntry("CsTrapezoidalWeirType_WeirEndCoefficient",
				SupportElementType.ControlStructureElementElementManager,
				true,
				DataChunkletType.Bulk,
				MessageKeys.ValueMustBeGreaterThanOrEqualToZero);

			dataManager.AddEntry("CsTrapezoidalWeirType_TrapSideSlope",
				SupportElementType.ControlStructureElementElementManager,
				true,
				DataChunkletType.Bulk,
				MessageKeys.ValueMustBeGreaterThanOrEqualToZero);

			dataManager.AddEntry("CsStructureWeirType",
				SupportElementType.ControlStructureElementElementManager,
				true,
				DataChunkletType.Bulk);

			dataManager.AddEntry("CsrRoadSurfaceType",
				SupportElementType.ControlStructureElementElementManager,
				true,
				DataChunkletType.Bulk);

			dataManager.AddEntry("CsRoadwayWeirType_CsWeirRoadWidth",
				SupportElementType.ControlStructureElementElementManager,
				true,
				DataChunkletType.Bulk,
				MessageKeys.ValueMustBeGreaterThanZero);

			dataManager.AddEntry("CsNumberOfContractions",
				SupportElementType.ControlStructureElementElementManager,
				true,
				DataChunkletType.Bulk);

			// Applies every entry registered above to the given chunk in a single call.
			SwmmDataHelper.Instance.ApplyToDataChunk(dataManager, dataChunk);
		}
		#endregion
	}
}

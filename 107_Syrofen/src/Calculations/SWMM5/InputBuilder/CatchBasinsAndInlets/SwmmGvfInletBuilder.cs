/*
 * Turns one catch basin and its catalog inlet into a GVFInlet and keeps a running validity flag
 * for it. The constructor builds two field lookups, one keyed by catalog inlet ID and one by catch
 * basin ID, and reads the GVF calculation options once. GetGvfInlet resets the state and creates a
 * fresh inlet. If the catch basin names a catalog inlet, it applies location, then gutter, then
 * inlet-type data. The location and gutter steps feed the shared SwmmGvfGutterBuilder singleton,
 * whose current gutter shape the inlet-type checks later read. Each read or rule check goes
 * through UpdateValidity, so one failure marks the whole inlet invalid.
 */
using System;
using System.Collections;
using System.Data;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
using Syrofen.Hydraulics;
using Syrofen.Hydraulics.InletElements;
using Syrofen.SwmmInputBuilder;
using Syrofen.Support.Support;
using Syrofen.Support.User;

using SupportInletTypeEnum = Syrofen.Domain.LibraryObjects.InletType;
using GrateTypeType = Syrofen.Domain.LibraryObjects.GrateTypeType;
namespace Syrofen.Calculations.SWMM5.InputBuilder.CatchBasinsAndInlets
{
	public class SwmmGvfInletBuilder
	{
		public SwmmGvfInletBuilder()
		{
			// The data chunks and calculation options are built once per builder and reused by
			// every GetGvfInlet call.
			InitializeData();
			InitializeCalcOptions();
		}

		private void InitializeData()
		{
			InitializeCatalogInletData();
			InitializeCatchBasinInletData();
			_GutterBuilder = SwmmGvfGutterBuilder.Instance;
		}

		#region Private Data Initializers

		private void InitializeCatalogInletData()
		{
			// Entries added here are later read by catalog inlet ID through _CatalogInletData.
			SwmmDataHelper.DataManager catalogInletManager = new SwmmDataHelper.DataManager();
			catalogInletManager.AddEntry("InletType", SupportElementType.InletElementManager, false, DataChunkletType.Individual);
			catalogInletManager.AddEntry("KerbUK_AngleAlpha", SupportElementType.InletElementManager, false, DataChunkletType.Individual, MessageKeys.Integer_Minimum_Exclusive);
			catalogInletManager.AddEntry("KerbUK_AngleBeta", SupportElementType.InletElementManager, false, DataChunkletType.Individual, MessageKeys.Integer_Minimum_Exclusive);
			catalogInletManager.AddEntry("InletType_GrateWidth", SupportElementType.InletElementManager, false, DataChunkletType.Individual, MessageKeys.NonNegativeNonZeroDouble);
			catalogInletManager.AddEntry("InletType_CurbOpeningHeight", SupportElementType.InletElementManager, false, DataChunkletType.Individual, MessageKeys.NonNegativeNonZeroDouble);
			catalogInletManager.AddEntry("InletType_LocalDepression", SupportElementType.InletElementManager, false, DataChunkletType.Individual, MessageKeys.Integer_Minimum_Exclusive);
			catalogInletManager.AddEntry("InletType_DepressionWidth", SupportElementType.InletElementManager, false, DataChunkletType.Individual, MessageKeys.Integer_Minimum_Exclusive);
			catalogInletManager.AddEntry("InletType_ThroatAngle", SupportElementType.InletElementManager, false, DataChunkletType.Individual, MessageKeys.Range_0_to_90);
			catalogInletManager.AddEntry("GrateType", SupportElementType.InletElementManager, false, DataChunkletType.Individual);
			catalogInletManager.AddEntry("CatchBasinGratingType", SupportElementType.InletElementManager, false, DataChunkletType.Individual);
			catalogInletManager.AddEntry("GratingUKType_GratingWidth", SupportElementType.InletElementManager, false, DataChunkletType.Individual, MessageKeys.NonNegativeNonZeroDouble);
			catalogInletManager.AddEntry("GratingUKType_GratingLength", SupportElementType.InletElementManager, false, DataChunkletType.Individual, MessageKeys.NonNegativeNonZeroDouble);
			catalogInletManager.AddEntry("DepthCapturedFlowCurveCount", SupportElementType.InletElementManager, false, DataChunkletType.Individual, MessageKeys.CurveCountMessage);
			catalogInletManager.AddEntry("DepthCapturedFlowCurve", SupportElementType.InletElementManager, false, DataChunkletType.Individual);
			catalogInletManager.AddEntry("SlotType_SlotWidth", SupportElementType.InletElementManager, false, DataChunkletType.Individual, MessageKeys.NonNegativeNonZeroDouble);
			_CatalogInletData = SwmmDataHelper.Instance.GetDataChunk(catalogInletManager);
		}

		private void InitializeCatchBasinInletData()
		{
			// These entries come from the physical alternative and are read by catch basin ID
			// through _CatchBasinData.
			SwmmDataHelper.DataManager catchBasinInletManager = new SwmmDataHelper.DataManager();
			catchBasinInletManager.AddEntry("CatalogInletType_InletID", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);
			catchBasinInletManager.AddEntry("Physical_CurbOpeningLength", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.NonNegativeNonZeroDouble);
			catchBasinInletManager.AddEntry("Physical_GrateLength", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.NonNegativeNonZeroDouble);
			catchBasinInletManager.AddEntry("Physical_GrateCloggingFactor", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.Range_0_to_50);
			catchBasinInletManager.AddEntry("Physical_MaintenanceFactor", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.NonNegativeNonZeroDouble);
			catchBasinInletManager.AddEntry("Physical_SlotLength", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.NonNegativeNonZeroDouble);
			catchBasinInletManager.AddEntry("InletLocation", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);
			_CatchBasinData = SwmmDataHelper.Instance.GetDataChunk(catchBasinInletManager);
		}

		#endregion

		public GVFInlet GetGvfInlet(int cbID)
		{
			// Validity is reset for each inlet. UpdateValidity only ANDs into this flag, so one
			// failed read or check keeps it false until the next call.
			_IsCurrentlyValid = true;
			_CatchBasinID = cbID;

			_Inlet = new GVFInlet();
			_Inlet.HmiID = _CatchBasinID;
			_Inlet.InterceptGutter = new GVFGutter();

			// If there is no catalog inlet ID, the inlet comes back with only HmiID and an empty
			// gutter. The validation result of this read still counts.
			int? _CatalogInletIDTemp = (int?)GetValidatedValue(_CatchBasinData, "CatalogInletType_InletID", _CatchBasinID, (int)DomainElementType.CatchBasinElementManager);
			if (_CatalogInletIDTemp.HasValue)
			{
				_CatalogInletID = _CatalogInletIDTemp.Value;
				// SetLocationData gives the gutter builder its inlet type and location before
				// SetGutterData uses that builder. SetInletData comes last because it checks
				// against CurrentGutterShape and the gutter's widths.
				SetLocationData();
				SetGutterData();
				SetInletData();
			}
			return _Inlet;
		}

		private void InitializeCalcOptions()
		{
			SwmmDataHelper shel = SwmmDataHelper.Instance;
			_CalcOptions = new GVFCalOptions();
			// These unboxing casts need the option values to have exactly these types, or they
			// throw InvalidCastException.
			bool gvfEngineNeglectSideFlow = (bool)shel.GetCalcOptionsValue("GVFEngine_NeglectSideFlow");
			bool neglectGutterCrossSlopeFlow = (bool)shel.GetCalcOptionsValue("NeglectGutterCrossSlopeForSideFlow");
			ActiveCombinationInletGradeEnum activeCombGrade = (ActiveCombinationInletGradeEnum)shel.GetCalcOptionsValue("ActiveCombinationInletGrade");
			ActiveCombinationInletSagEnum activeCombSag = (ActiveCombinationInletSagEnum)shel.GetCalcOptionsValue("ActiveCombinationInletSag");
			_CalcOptions.NeglectGutterCrossSlopeForSideFlow = neglectGutterCrossSlopeFlow;
			// Neglecting side flow is expressed as the ConstantFlow grate option.
			_CalcOptions.GrateFlowOption = gvfEngineNeglectSideFlow ? GrateFlowOption.ConstantFlow : GrateFlowOption.Default;
			_CalcOptions.CombInletGradeOption = GetCombinationCalculationOption((int)activeCombGrade);
			_CalcOptions.CombInletSagOption = GetCombinationCalculationOption((int)activeCombSag);

			#region Grating Parameters UK initialization
			ICollectionFieldListManager gratingNameTable = (ICollectionFieldListManager)shel.GetCalcOptionsValue("GratingParametersUK");
			int gratingParamCount = (int)shel.GetCalcOptionsValue("GratingParametersUKCount");
			IField gratingTypeField = gratingNameTable.Field("GratingParametersUK_GratingType");
			IField gratingParamField = gratingNameTable.Field("GratingParametersUK_GratingParameter");
			IDictionary gratingTypeData = gratingTypeField.GetValues();
			IDictionary gratingParamData = gratingParamField.GetValues();
			// The five UK grating parameters P to T are copied only when exactly five rows exist.
			// Any other count leaves them as GVFCalOptions sets them. The lookups use the boxed
			// integer keys 0 to 4.
			if (gratingParamCount == 5)
			{
				double tempParamData = (double)gratingParamData[0];
				_CalcOptions.GratingTypePValue = tempParamData;
				tempParamData = (double)gratingParamData[1];
				_CalcOptions.GratingTypeQValue = tempParamData;
				tempParamData = (double)gratingParamData[2];
				_CalcOptions.GratingTypeRValue = tempParamData;
				tempParamData = (double)gratingParamData[3];
				_CalcOptions.GratingTypeSValue = tempParamData;
				tempParamData = (double)gratingParamData[4];
				_CalcOptions.GratingTypeTValue = tempParamData;
			}

			#endregion
		}

		private CombinationCalculationOption GetCombinationCalculationOption(int activeCombineType)
		{
			// Maps 0, 1 and 2 to Weighted, Larger and Smaller. Any other value falls back to
			// Weighted, so 2 gives Smaller and 7 gives Weighted.
			switch (activeCombineType)
			{
				case 0:
					return CombinationCalculationOption.Weighted;
				case 1:
					return CombinationCalculationOption.Larger;
				case 2:
					return CombinationCalculationOption.Smaller;
				default:
					return CombinationCalculationOption.Weighted;
			}
		}

		private void SetGutterData()
		{
			// The gutter builder fills InterceptGutter in place and reports its own validity,
			// which is folded into this inlet's flag.
			_GutterBuilder.ApplyGutterDataToInlet(_CatchBasinID, _Inlet.InterceptGutter);
			UpdateValidity(_GutterBuilder.IsCurrentlyValid);
		}

		private void SetLocationData()
		{
			int catalogInletTypeID = 0;
			// This value is read without validation, so a bad ID is not counted again after
			// GetGvfInlet has validated it.
			object catalogInletValue = _CatchBasinData.GetValue("CatalogInletType_InletID", _CatchBasinID);
			if ((catalogInletValue != null) && (catalogInletValue is int))
			{
				catalogInletTypeID = (int)catalogInletValue;
			}

			// A missing, non-int or zero ID is treated as a curb with numeric data rather than a
			// catalog lookup.
			if (catalogInletTypeID > 0)
			{
				_GutterBuilder._InletType = (InletType)SwmmDataHelper.Instance.DataSet.SupportElementManager((int)SupportElementType.InletElementManager).SupportElementField("InletType").GetValue(catalogInletTypeID);
			}
			else //No Catalog Inlet ("Curb numeric")
			{
				_GutterBuilder._InletType = InletType.CurbNumeric;
			}

			// A location other than InSag or OnGrade leaves _Inlet.InletLoc as it was constructed.
			InletLocation inletLocation = (InletLocation)_CatchBasinData.GetValue("InletLocation", _CatchBasinID);
			_GutterBuilder._InletLocation = inletLocation;
			if (inletLocation == InletLocation.InSag)
			{
				_Inlet.InletLoc = InletLoc.InSag;
				if (_Inlet.InterceptGutter != null)
				{
					// In-sag inlets get a fixed, very small longitudinal slope. It is written
					// here, before SetGutterData runs.
					_Inlet.InterceptGutter.GutterLongSlope = 0.0001;
				}
			}
			else if (inletLocation == InletLocation.OnGrade)
			{
				_Inlet.InletLoc = InletLoc.OnGrade;
			}
		}

		private object GetValidatedValue(SwmmDataHelper.DataChunk dataChunk, string field, int elementID, int elementType)
		{
			bool isValid = true;
			// The value is returned even when validation fails, so callers still cast it. Casting
			// a null to a value type throws.
			object value = dataChunk.GetValueAndValidate(field, elementID, elementType, out isValid);
			UpdateValidity(isValid);
			return value;
		}

		private void UpdateValidity(bool isValid)
		{
			_IsCurrentlyValid &= isValid;
		}

		private void SetInletData()
		{
			// The inlet type is read without validation. Both gutter-shape compatibility checks
			// run for every type before the switch.
			SupportInletTypeEnum supportInletType = (SupportInletTypeEnum)_CatalogInletData.GetValue("InletType", _CatalogInletID);
			bool isValid = SwmmValidatorLibrary.Instance[MessageKeys.IrregularGutterNotPairedWithDitch].Validate(new SwmmDoesNotIrregularInterceptGuttersValidator.SwmmIrregularGutterArgs(_CatchBasinID, _GutterBuilder.CurrentGutterShape, supportInletType));
			UpdateValidity(isValid);
			isValid = SwmmValidatorLibrary.Instance[MessageKeys.TrapeziodalGutterNeedBeDitchOrGrate].Validate(new TrapGutterMustBePairedWithDitchOrGrate.TrapGutterMustBePairedArgs(_CatchBasinID, _GutterBuilder.CurrentGutterShape, supportInletType));
			UpdateValidity(isValid);
			// Each catalog type gets a numeric InletType code and loads only its own fields.
			// Combination loads both curb and grate fields. An unlisted type throws
			// ArgumentOutOfRangeException and ends the build.
			switch (supportInletType)
			{
				case SupportInletTypeEnum.Combination:
					_Inlet.InletType = 0;
					SetCurbData();
					SetGrateData();
					break;

				case SupportInletTypeEnum.Curb:
					_Inlet.InletType = 1;
					SetCurbData();
					break;

				case SupportInletTypeEnum.Grate:
					_Inlet.InletType = 3;
					SetGrateData();
					if (_GutterBuilder.CurrentGutterShape == GutterShapeTypeEnum.TrapezoidalGutter)
					{
						// Only grates in a trapezoidal gutter are checked against the ditch bottom
						// width.
						ValidateDitchBottomWidthVersusGrateWidth();
					}
					break;

				case SupportInletTypeEnum.GratingUK:
					_Inlet.InletType = 101;
					SetGratingUKData();
					if (_GutterBuilder.CurrentGutterShape == GutterShapeTypeEnum.TrapezoidalGutter)
					{
						ValidateDitchBottomWidthVersusGrateWidth();
					}
					break;

				case SupportInletTypeEnum.KerbUK:
					_Inlet.InletType = 100;
					SetKerbUKData();
					break;

				case SupportInletTypeEnum.Slot:
					_Inlet.InletType = 4;
					SetSlotData();
					break;

				case SupportInletTypeEnum.Sump:
					_Inlet.InletType = 2;
					// A sump uses grate fields. It is checked for a conventional gutter and then
					// for width against the ditch bottom, whatever the gutter shape.
					SetGrateData();
					Validator sumpValidator = SwmmValidatorLibrary.Instance[MessageKeys.SumpInletOnlyWithConventionalGutter];
					isValid = SwmmValidatorLibrary.Instance[MessageKeys.SumpInletOnlyWithConventionalGutter].Validate(_CatchBasinID, (int)DomainElementType.CatchBasinElementManager, _GutterBuilder.CurrentGutterShape, "GutterShape");
					UpdateValidity(isValid);
					ValidateDitchBottomWidthVersusGrateWidth();
					break;

				case SupportInletTypeEnum.DepthCapturedFlow:
					_Inlet.InletType = 6;
					SetDepthFlowCurve();
					break;

				default:
					throw new ArgumentOutOfRangeException("Invalid Catalog Inlet Type");
			}
		}

		private void ValidateDitchBottomWidthVersusGrateWidth()
		{
			// This compares _Inlet.InletWidth with the ditch bottom width, so it has to run after
			// SetGrateData or SetGratingUKData has set that width.
			bool isValid = SwmmValidatorLibrary.Instance[MessageKeys.TrapezoidalGutterBottomwidthLessGrateWidth].Validate(new SwmmValidation.SwmmGenericLessThan.SwmmGenericLessThanArgs("InletType_GrateWidth", _CatchBasinID, (int)DomainElementType.CatchBasinElementManager, _Inlet.InletWidth, "Physical_DitchBottomWidth", _Inlet.InterceptGutter.DitchBottomWidth));
			UpdateValidity(isValid);
		}

		private void SetCurbData()
		{

			// Opening height, throat angle and depression come from the catalog inlet. The opening
			// length comes from the catch basin.
			_Inlet.OpeningHeight = (double)GetValidatedValue(_CatalogInletData, "InletType_CurbOpeningHeight", _CatalogInletID, (int)SupportElementType.InletElementManager);
			_Inlet.ThroatAngle = (double)GetValidatedValue(_CatalogInletData, "InletType_ThroatAngle", _CatalogInletID, (int)SupportElementType.InletElementManager);
			_Inlet.LocalDepression = (double)GetValidatedValue(_CatalogInletData, "InletType_LocalDepression", _CatalogInletID, (int)SupportElementType.InletElementManager);
			_Inlet.DepressionWidth = (double)GetValidatedValue(_CatalogInletData, "InletType_DepressionWidth", _CatalogInletID, (int)SupportElementType.InletElementManager);
			_Inlet.OpeningLength = (double)GetValidatedValue(_CatchBasinData, "Physical_CurbOpeningLength", _CatchBasinID, (int)DomainElementType.CatchBasinElementManager);
		}

		private void SetKerbUKData()
		{
			_Inlet.AngleAlphaInDegrees = (double)GetValidatedValue(_CatalogInletData, "KerbUK_AngleAlpha", _CatalogInletID, (int)SupportElementType.InletElementManager);
			_Inlet.AngleBetaInDegrees = (double)GetValidatedValue(_CatalogInletData, "KerbUK_AngleBeta", _CatalogInletID, (int)SupportElementType.InletElementManager);
			_Inlet.OpeningLength = (double)GetValidatedValue(_CatchBasinData, "Physical_CurbOpeningLength", _CatchBasinID, (int)DomainElementType.CatchBasinElementManager);
			_Inlet.GratingMaintenanceFactor = (double)GetValidatedValue(_CatchBasinData, "Physical_MaintenanceFactor", _CatchBasinID, (int)DomainElementType.CatchBasinElementManager);
			// The alpha and beta angles just read are checked against each other under the
			// KerbInletGammaLessThanBeta rule.
			bool isValid = SwmmValidatorLibrary.Instance[MessageKeys.KerbInletGammaLessThanBeta].Validate(new SwmmKerbInletAnglesValidator.KerbInletAnglesValidatorArgs("CatalogInletType_InletID", _CatchBasinID, (int)DomainElementType.CatchBasinElementManager, _Inlet.AngleAlphaInDegrees, _Inlet.AngleBetaInDegrees));
			this.UpdateValidity(isValid);
		}

		private void SetSlotData()
		{
			// The slot width is stored in OpeningHeight, and the slot length in OpeningLength.
			_Inlet.OpeningHeight = (double)GetValidatedValue(_CatalogInletData, "SlotType_SlotWidth", _CatalogInletID, (int)SupportElementType.InletElementManager);
			_Inlet.OpeningLength = (double)GetValidatedValue(_CatchBasinData, "Physical_SlotLength", _CatchBasinID, (int)DomainElementType.CatchBasinElementManager);
		}

		private void SetGratingUKData()
		{
			_Inlet.GratingMaintenanceFactor = (double)GetValidatedValue(_CatchBasinData, "Physical_MaintenanceFactor", _CatchBasinID, (int)DomainElementType.CatchBasinElementManager);
			_Inlet.GratingType = (int)GetValidatedValue(_CatalogInletData, "CatchBasinGratingType", _CatalogInletID, (int)SupportElementType.InletElementManager);
			// Unlike SetGrateData, both the grating width and length come from the catalog inlet,
			// not the catch basin.
			_Inlet.InletWidth = (double)GetValidatedValue(_CatalogInletData, "GratingUKType_GratingWidth", _CatalogInletID, (int)SupportElementType.InletElementManager);
			_Inlet.InletLength = (double)GetValidatedValue(_CatalogInletData, "GratingUKType_GratingLength", _CatalogInletID, (int)SupportElementType.InletElementManager);
		}

		private void SetGrateData()
		{
			SetGrateType();
			_Inlet.InletWidth = (double)GetValidatedValue(_CatalogInletData, "InletType_GrateWidth", _CatalogInletID, (int)SupportElementType.InletElementManager);
			// The grate width comes from the catalog inlet. The grate length and clogging factor
			// come from the catch basin.
			_Inlet.InletLength = (double)GetValidatedValue(_CatchBasinData, "Physical_GrateLength", _CatchBasinID, (int)DomainElementType.CatchBasinElementManager);
			_Inlet.CloggingFactor = (double)GetValidatedValue(_CatchBasinData, "Physical_GrateCloggingFactor", _CatchBasinID, (int)DomainElementType.CatchBasinElementManager);
			// For a depressed V-shaped or conventional gutter, the grate width is compared with
			// the gutter width under the same message key used for ditch widths.
			if ((_GutterBuilder.CurrentGutterShape == GutterShapeTypeEnum.VShapedGutter) || (_GutterBuilder.CurrentGutterShape == GutterShapeTypeEnum.ConventionalGutter))
			{
				GVFGutter gutterTemp = _Inlet.InterceptGutter;
				if (gutterTemp.IsGutterDepressed)
				{
					bool isValid = SwmmValidatorLibrary.Instance[MessageKeys.TrapezoidalGutterBottomwidthLessGrateWidth].Validate(new SwmmValidation.SwmmGenericLessThan.SwmmGenericLessThanArgs("InletType_GrateWidth", _CatchBasinID, (int)DomainElementType.CatchBasinElementManager, _Inlet.InletWidth, "Physical_GutterWidth", gutterTemp.GutterWidth));
					UpdateValidity(isValid);
				}
			}
		}

		private void SetGrateType()
		{
			object gratingValue = _CatalogInletData.GetValue("GrateType", _CatalogInletID);
			// A catalog grate type with no case here leaves _Inlet.grateType unchanged.
			switch ((GrateTypeType)gratingValue)
			{
				case GrateTypeType.P30mmType:
					_Inlet.grateType = GrateType.P30_MM;
					break;
				case GrateTypeType.CurvedVeinType:
					_Inlet.grateType = GrateType.CURVED_VANE;
					break;
				case GrateTypeType.Grated_Area:
					_Inlet.grateType = GrateType.Grated_area;
					break;
				case GrateTypeType.P50mmType:
					_Inlet.grateType = GrateType.P50_MM;
					break;
				case GrateTypeType.P50mmBy100mmType:
					_Inlet.grateType = GrateType.P50_MM_X_100_MM;
					break;
				case GrateTypeType.Degree45TiltBarType:
					_Inlet.grateType = GrateType.FORTYFIVE_DEGREE_TILT_BAR;
					break;
				case GrateTypeType.ReticulineType:
					_Inlet.grateType = GrateType.RETICULINE;
					break;
			}
		}

		private void SetDepthFlowCurve()
		{
			// Curve points are copied only when there are at least two. With a count of 0 or 1,
			// CaptureCurve is an empty list.
			int curveCount = (int)GetValidatedValue(_CatalogInletData, "DepthCapturedFlowCurveCount", _CatalogInletID, (int)SupportElementType.InletElementManager);
			System.Collections.ArrayList _CaptureCurve = new System.Collections.ArrayList();
			if (curveCount > 1)
			{
				ICollectionFieldListManager dcfCurve = (ICollectionFieldListManager)_CatalogInletData.GetValue("DepthCapturedFlowCurve", _CatalogInletID);
				SwmmValidatorLibrary.Instance[MessageKeys.Invalid_Curve_Table].Validate(new CurveValidator.CurveValidatorArgs("DepthCapturedFlowCurve", _CatalogInletID, (int)SupportElementType.InletElementManager, dcfCurve, "DepthCapturedFlowCurve_Depth", new MessageKeys[] { MessageKeys.Decreasing_Value, MessageKeys.Integer_Minimum_Exclusive }, "DepthCapturedFlowCurve_CapturedFlow", new MessageKeys[] { MessageKeys.Integer_Minimum_Exclusive }, 1));

				IField depthField = dcfCurve.Field("DepthCapturedFlowCurve_Depth");
				IField capturedFlowField = dcfCurve.Field("DepthCapturedFlowCurve_CapturedFlow");
				// The loop trusts the validated count, not the table's own row count. Each Pair
				// holds depth then captured flow in stored row order, which is the order
				// SwmmGVFInletGutterSolver reads back.
				for (int i = 0; i < curveCount; i++)
				{
					Pair curvePair = new Pair(depthField.GetValue(i), capturedFlowField.GetValue(i));
					_CaptureCurve.Add(curvePair);
				}
			}
			_Inlet.CaptureCurve = _CaptureCurve;
		}

		#region Properties

		/// <summary>
		/// This reflects only the most recent GetGvfInlet call.
		/// </summary>
		public bool IsCurrentlyValid
		{
			get { return _IsCurrentlyValid; }
		}


		public GVFCalOptions CalcOptions
		{
			get { return _CalcOptions; }
		}

		#endregion

		#region Private Data

		private bool _IsCurrentlyValid;
		private SwmmDataHelper.DataChunk _CatchBasinData;
		private SwmmDataHelper.DataChunk _CatalogInletData;
		private int _CatchBasinID;
		private int _CatalogInletID;
		private GVFInlet _Inlet;
		private GVFCalOptions _CalcOptions;
		/// <summary>
		/// This is the shared SwmmGvfGutterBuilder singleton, so its inlet type, location and
		/// current gutter shape are whatever the last catch basin set.
		/// </summary>
		private SwmmGvfGutterBuilder _GutterBuilder;
		#endregion
	}
}

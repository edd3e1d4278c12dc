/*
 * Converts stored structure data into solver objects. It copies catalog inlet properties onto a
 * GVFInlet, headloss settings onto a GVFManhole, and pressure junctions and ponds onto solver
 * nodes appended to parallel node and inlet lists. Values come from EngineDataReader's
 * sub-readers, from per-element maps held on this reader, and from domain fields. Problems are
 * reported through ManholeValidation or PondValidation, which the two factory methods bind to the
 * shared engine notification collection. Both node readers append a node and an inlet together, so
 * each call grows the two lists in step. GetInletMethod separately maps an inlet type ID to a
 * solver inlet method.
 */
using Syrofen.Domain.ModelingObjects.Dynamic;
using System;
using System.Collections;

namespace Syrofen.Calculations.Melrevik
{
	public partial class MelrevikManholeDataReader : MelrevikElementDataReaderBase,
		  Syrofen.Calculations.StormSewer.IGravitySurfaceStructureDataReader,
		Syrofen.Calculations.StormSewer.IGravityStructureDataReader,
		Syrofen.Calculations.StormSewer.IGravityNodeDataReader,
		Syrofen.Calculations.StormSewer.INodeDataReader,
		Syrofen.Calculations.StormSewer.IElementDataReader,
		System.IDisposable,
		Syrofen.Calculations.StormSewer.ICrossSectionDataReader,
		Syrofen.Calculations.StormSewer.IHeadwallCrossSectionDataReader
	{
		#region Implementation Methods

		/// <summary>
		/// Copies a catalog inlet's library properties onto the solver inlet, picking which
		/// properties by library inlet type, then resolves the grate type and marks the catalog
		/// entry validated. inlet.InletLoc and inlet.HmiID must already be set: throat angle reads,
		/// misplacement notifications and the bypass lookup all depend on them.
		/// gutterStartNodeStopNodeDic is keyed by inlet HmiID, and its values are unboxed with an
		/// int cast, so they must be boxed ints.
		/// </summary>
		protected virtual void ReadCatalogInletData(Syrofen.Calculations.GVFSolver.GVFInlet inlet, int inletId, IDictionary gutterStartNodeStopNodeDic, bool isValidating)
		{
			Syrofen.Domain.LibraryObjects.InletType inletType =
				EngineDataReader.InletDataReader.GetInletType(inletId);
			// The library enum value is stored first. Most cases then overwrite it with a fixed
			// solver code from 0 to 6. The GratingUK and default cases keep this value, and Round
			// reassigns the same enum value.
			inlet.InletType = (int)inletType;
			switch (inletType)
			{
				case Syrofen.Domain.LibraryObjects.InletType.Grate:
					inlet.InletWidth = EngineDataReader.InletDataReader.GetGrateWidth(inletId);
					inlet.OpeningHeight = EngineDataReader.InletDataReader.GetCurbOpeningHeight(inletId);
					inlet.InletType = 0;
					inlet.DepressionWidth = EngineDataReader.InletDataReader.GetDepressionWidth(inletId);
					inlet.LocalDepression = EngineDataReader.InletDataReader.GetLocalDepression(inletId);
					// Throat angle is read against the inlet's location, which is why InletLoc
					// must be assigned before this method runs.
					inlet.ThroatAngle = EngineDataReader.InletDataReader.GetThroatAngle(inletId, inlet.InletLoc);
					inlet.StructureLength = EngineDataReader.InletDataReader.GetStructureLength(inletId);
					inlet.StructureWidth = EngineDataReader.InletDataReader.GetStructureWidth(inletId);
					break;
				case Syrofen.Domain.LibraryObjects.InletType.Curb:
					inlet.DepressionWidth = EngineDataReader.InletDataReader.GetDepressionWidth(inletId);
					inlet.LocalDepression = EngineDataReader.InletDataReader.GetLocalDepression(inletId);
					inlet.OpeningHeight = EngineDataReader.InletDataReader.GetCurbOpeningHeight(inletId);
					inlet.ThroatAngle = EngineDataReader.InletDataReader.GetThroatAngle(inletId, inlet.InletLoc);
					inlet.InletType = 1;
					inlet.StructureLength = EngineDataReader.InletDataReader.GetStructureLength(inletId);
					inlet.StructureWidth = EngineDataReader.InletDataReader.GetStructureWidth(inletId);
					break;
				case Syrofen.Domain.LibraryObjects.InletType.Combination:
					inlet.InletWidth = EngineDataReader.InletDataReader.GetGrateWidth(inletId);
					inlet.InletType = 2;
					inlet.StructureLength = EngineDataReader.InletDataReader.GetStructureLength(inletId);
					inlet.StructureWidth = EngineDataReader.InletDataReader.GetStructureWidth(inletId);
					break;
				case Syrofen.Domain.LibraryObjects.InletType.Sag:
					inlet.InletWidth = EngineDataReader.InletDataReader.GetGrateWidth(inletId);
					inlet.InletType = 3;
					inlet.StructureLength = EngineDataReader.InletDataReader.GetStructureLength(inletId);
					inlet.StructureWidth = EngineDataReader.InletDataReader.GetStructureWidth(inletId);
					break;
				case Syrofen.Domain.LibraryObjects.InletType.Slot:
					inlet.OpeningHeight = EngineDataReader.InletDataReader.GetSlotWidth(inletId);
					inlet.InletType = 4;
					inlet.StructureLength = EngineDataReader.InletDataReader.GetStructureLength(inletId);
					inlet.StructureWidth = EngineDataReader.InletDataReader.GetStructureWidth(inletId);
					break;
				case Syrofen.Domain.LibraryObjects.InletType.MedianDrop:
					// A median drop inlet placed on grade only raises an information notice; it is
					// still read with the curb method and an inflow-based capture curve.
					if (inlet.InletLoc == Syrofen.Calculations.GVFSolver.InletLoc.OnGrade)
					{
						this.ManholeValidation.CreateUserNotification(
							Syrofen.Support.User.NotificationLevel.Information,
							inlet.HmiID,
							Syrofen.Support.User.MessageKeys.DropGratedInlet_InletMisplaced.ToString(),
							isValidating);
					}
					inlet.aInletMethod = Syrofen.Calculations.GVFSolver.InletMethod.Curb;
					inlet.InletType = 5;
					inlet.CaptureCurve = EngineDataReader.InletDataReader.GetInletInflowCaptureCurve(inletId);
					break;
				case Syrofen.Domain.LibraryObjects.InletType.DropCurb:
					// A drop curb inlet placed in a sag raises a warning rather than an
					// information notice, and it is read with the nozzle method and a depth-based
					// capture curve instead.
					if (inlet.InletLoc == Syrofen.Calculations.GVFSolver.InletLoc.InSag)
					{
						this.ManholeValidation.CreateUserNotification(
							Syrofen.Support.User.NotificationLevel.Warning,
							inlet.HmiID,
							Syrofen.Support.User.MessageKeys.DropCurbInlet_InletMisplaced.ToString(),
							isValidating);
					}
					inlet.aInletMethod = Syrofen.Calculations.GVFSolver.InletMethod.Nozzle;
					inlet.InletType = 6;
					inlet.CaptureCurve = EngineDataReader.InletDataReader.GetInletDepthCaptureCurve(inletId);
					break;
				case Syrofen.Domain.LibraryObjects.InletType.GratingUK:
					inlet.GratingType = EngineDataReader.InletDataReader.GetGratingType(inletId);
					inlet.InletWidth = EngineDataReader.InletDataReader.GetGratingWidth(inletId);
					inlet.InletLength = EngineDataReader.InletDataReader.GetGratingLength(inletId);
					// Setting this engine-wide flag asks the engine reader to load grating
					// parameters. This method only ever sets it to true.
					EngineDataReader.NeedGratingParameters = true;
					inlet.StructureLength = EngineDataReader.InletDataReader.GetStructureLength(inletId);
					inlet.StructureWidth = EngineDataReader.InletDataReader.GetStructureWidth(inletId);
					// BypassTargetID is assigned only when the dictionary holds this inlet's
					// HmiID; otherwise it keeps whatever value the inlet already had.
					if (gutterStartNodeStopNodeDic.Contains(inlet.HmiID))
						inlet.BypassTargetID = (int)gutterStartNodeStopNodeDic[inlet.HmiID];
					break;
				case Syrofen.Domain.LibraryObjects.InletType.Round:
					inlet.InletType = (int)Syrofen.Domain.LibraryObjects.InletType.Round;
					inlet.StructureLength = EngineDataReader.InletDataReader.GetStructureLength(inletId);
					inlet.StructureWidth = EngineDataReader.InletDataReader.GetStructureWidth(inletId);
					inlet.AngleAlphaInDegrees = EngineDataReader.InletDataReader.GetAlphaAngleInDegrees(inletId);
					inlet.AngleBetaInDegrees = EngineDataReader.InletDataReader.GetBetaAngleInDegrees(inletId);
					if (gutterStartNodeStopNodeDic.Contains(inlet.HmiID))
						inlet.BypassTargetID = (int)gutterStartNodeStopNodeDic[inlet.HmiID];
					break;
				default:
					// Unrecognized library types copy no properties. They go to catalog validation
					// only when the flag checked here is false; otherwise they pass silently.
					if(this.IsStormCADUK == false)
					{
						int inletHmiId = inlet.HmiID;
						this.ManholeValidation.ValidateCatalogInlet(inletHmiId, inletId, isValidating);
					}
					break;
			}

			// This tests the code stored by the switch, not the library type read earlier. It runs
			// only when that stored code equals the integer value of Sag, Grate or Combination. A
			// grate type with no matching case leaves inlet.grateType unchanged.
			if ((inlet.InletType == (int)Syrofen.Domain.LibraryObjects.InletType.Sag ||
				inlet.InletType == (int)Syrofen.Domain.LibraryObjects.InletType.Grate) ||
				inlet.InletType == (int)Syrofen.Domain.LibraryObjects.InletType.Combination)
			{
				switch (EngineDataReader.InletDataReader.GetGrateType(inletId))
				{
					case Syrofen.Domain.LibraryObjects.GrateTypeType.CVPermeable:
						inlet.grateType = Syrofen.Hydraulics.InletElements.GrateType.CVPermeable;
						break;
					case Syrofen.Domain.LibraryObjects.GrateTypeType.CurvedVeinType:
						inlet.grateType = Syrofen.Hydraulics.InletElements.GrateType.CURVED_VANE;
						break;
					case Syrofen.Domain.LibraryObjects.GrateTypeType.Generic:
						inlet.grateType = Syrofen.Hydraulics.InletElements.GrateType.Generic;
						break;
					case Syrofen.Domain.LibraryObjects.GrateTypeType.Longitudinal:
						inlet.grateType = Syrofen.Hydraulics.InletElements.GrateType.Longitudinal;
						break;
					case Syrofen.Domain.LibraryObjects.GrateTypeType.PavedImperforateType1:
						inlet.grateType = Syrofen.Hydraulics.InletElements.GrateType.PavedImperforateType1;
						break;
					case Syrofen.Domain.LibraryObjects.GrateTypeType.PavedImperforateType2:
						inlet.grateType = Syrofen.Hydraulics.InletElements.GrateType.PavedImperforateType2;
						break;
					case Syrofen.Domain.LibraryObjects.GrateTypeType.Transverse:
						inlet.grateType = Syrofen.Hydraulics.InletElements.GrateType.Transverse;
						break;
				}
			}
			if (inlet.InletType == (int)Syrofen.Domain.LibraryObjects.InletType.Grate ||
				inlet.InletType == (int)Syrofen.Domain.LibraryObjects.InletType.Curb)
			{
				switch (EngineDataReader.InletDataReader.GetCurbInletThroatType(inletId))
				{
					case Syrofen.Domain.LibraryObjects.CurbInletThroatType.Inclined:
						break;
					case Syrofen.Domain.LibraryObjects.CurbInletThroatType.Miter:
						break;
					case Syrofen.Domain.LibraryObjects.CurbInletThroatType.Square:
						break;
				}
			}
			// The inlet is marked validated after all reads, including the default path where
			// nothing was copied.
			EngineDataReader.InletDataReader.SetCatalogInletValidated(inletId);
		}

		/// <summary>
		/// Builds the manhole validator from the active scenario, the manhole element manager and
		/// the engine's shared notification collection, so its messages are gathered with the
		/// engine's other validation output. Being virtual, a subclass can supply its own
		/// validator.
		/// </summary>
		protected virtual Syrofen.Calculations.Melrevik.Validation.ManholeValidation NewManholeValidation()
		{
			return new Syrofen.Calculations.Melrevik.Validation.ManholeValidation(
				EngineInput.ActiveScenario,
				this.ManholeElementManager,
				EngineDataReader.ValidationUserNotifications);
		}

		/// <summary>
		/// Builds the pond validator from the same three arguments as the manhole validator, so
		/// pond messages land in the same notification collection.
		/// </summary>
		protected virtual Syrofen.Calculations.StormSewer.Validation.PondValidation NewPondValidation()
		{
			return new Syrofen.Calculations.StormSewer.Validation.PondValidation(
				EngineInput.ActiveScenario,
				this.ManholeElementManager,
				EngineDataReader.ValidationUserNotifications);
		}

		/// <summary>
		/// Sets the manhole's headloss type and coefficients from per-element maps held on this
		/// reader, according to headlossMethodType.
		/// </summary>
		protected virtual void ReadNodeHeadlossImpl(
			Syrofen.Calculations.GVFSolver.GVFManhole manhole,
			int elementId,
			int headlossMethodType,
			bool isValidating)
		{
			// Manning_Gary cannot run under the simple structure loss mode. The error is raised
			// and the method returns before HeadLossType is assigned, so the manhole keeps
			// whatever headloss settings it had.
			if (headlossMethodType ==
				(int)Syrofen.Domain.StormSewer.HeadlossMethodType.Manning_Gary)
			{
				if (EngineDataReader.CalculationOptionDataReader.GetStructureLossMode() ==
					Syrofen.Domain.StormSewer.GVFStructureLossMode.Simple)
				{
					this.ManholeValidation.CreateUserNotification(
						Syrofen.Support.User.NotificationLevel.Error,
						elementId,
						Syrofen.Support.User.MessageKeys.StructureLoss_NotCompatible.ToString(),
						isValidating);
					return;
				}
			}
			switch (headlossMethodType)
			{
				case (int)Syrofen.Domain.StormSewer.HeadlossMethodType.Absolute:
					manhole.HeadLossType = (int)Syrofen.Domain.StormSewer.HeadlossMethodType.Absolute;
					// An element missing from the absolute map gets a coefficient of 0.0 rather
					// than failing.
					if (this.AbsoluteHeadlossMap.Contains(elementId))
						manhole.HeadLossCoe = (double)this.AbsoluteHeadlossMap[elementId];
					else
						manhole.HeadLossCoe = 0.0;
					break;
				case (int)Syrofen.Domain.StormSewer.HeadlossMethodType.Manhole_HEC22:
				case (int)Syrofen.Domain.StormSewer.HeadlossMethodType.Manning_Gary:
					manhole.HeadLossType = headlossMethodType;
					// benchingMethod stays 0 when the element has no entry or its value is not a
					// boxed Int32. The inner switch then runs with 0. A value matching none of the
					// cases leaves Hec22BenchingType unchanged.
					int benchingMethod = 0;
					if (this.Hec22BenchingMethodMap.Contains(elementId))
					{
						object benchingMethodValue = this.Hec22BenchingMethodMap[elementId];
						if (benchingMethodValue is System.Int32)
						{
							benchingMethod = (int)benchingMethodValue;
						}
					}
					switch (benchingMethod)
					{
						case (int)Syrofen.Hydraulics.HeadLossMethods.Hec22BenchingType.EliminateEnergyGrade:
							manhole.Hec22BenchingType = Syrofen.Hydraulics.HeadLossMethods.Hec22BenchingType.EliminateEnergyGrade;
							break;
						case (int)Syrofen.Hydraulics.HeadLossMethods.Hec22BenchingType.HalfPipeDiameter:
							manhole.Hec22BenchingType = Syrofen.Hydraulics.HeadLossMethods.Hec22BenchingType.HalfPipeDiameter;
							break;
						case (int)Syrofen.Hydraulics.HeadLossMethods.Hec22BenchingType.DepthOfFlowInPipe:
							manhole.Hec22BenchingType = Syrofen.Hydraulics.HeadLossMethods.Hec22BenchingType.DepthOfFlowInPipe;
							break;
						case (int)Syrofen.Hydraulics.HeadLossMethods.Hec22BenchingType.DepthOfFlowInStructure:
							manhole.Hec22BenchingType = Syrofen.Hydraulics.HeadLossMethods.Hec22BenchingType.DepthOfFlowInStructure;
							break;
						case (int)Syrofen.Hydraulics.HeadLossMethods.Hec22BenchingType.DistanceToInvertChange:
							manhole.Hec22BenchingType = Syrofen.Hydraulics.HeadLossMethods.Hec22BenchingType.DistanceToInvertChange;
							break;
						case (int)Syrofen.Hydraulics.HeadLossMethods.Hec22BenchingType.Fixed:
							manhole.Hec22BenchingType = Syrofen.Hydraulics.HeadLossMethods.Hec22BenchingType.Fixed;
							break;
					}
					break;
				// The form method stores the downstream coefficient in HeadLossCoe and the
				// upstream one in HeadLossCoeUp. Both maps are read without a Contains check, so
				// they are expected to hold every element using this method.
				case (int)Syrofen.Domain.StormSewer.HeadlossMethodType.Form:
					manhole.HeadLossType = (int)Syrofen.Domain.StormSewer.HeadlossMethodType.Form;
					manhole.HeadLossCoe =
						(double)this.DownstreamHeadlossCoeffMap[elementId];
					manhole.HeadLossCoeUp =
						(double)this.UpstreamHeadlossCoeffMap[elementId];
					break;
				case (int)Syrofen.Domain.StormSewer.HeadlossMethodType.Standard:
					manhole.HeadLossType = (int)Syrofen.Domain.StormSewer.HeadlossMethodType.Standard;
					if (StandardHeadlossCoeffMap.Contains(elementId))
					{
						double val = (double)StandardHeadlossCoeffMap[elementId];
						// Only values below -SMALLVALUE are clamped to 0 with a warning; values
						// between -SMALLVALUE and 0 pass through unchanged. For example, -0.5
						// becomes 0 when SMALLVALUE is smaller than 0.5.
						if (val < -SMALLVALUE)
						{
							val = 0;
							this.ManholeValidation.CreateUserNotification(
								Syrofen.Support.User.NotificationLevel.Warning,
								elementId,
								Syrofen.Support.User.MessageKeys.StructureLossValue_Negative.ToString(),
								isValidating);			
						}

						manhole.HeadLossCoe = val;
					}
					else
					{
						manhole.HeadLossCoe = 0.0;
					}
					break;
				case (int)Syrofen.Domain.StormSewer.HeadlossMethodType.AASHTO:
					manhole.HeadLossType = (int)Syrofen.Domain.StormSewer.HeadlossMethodType.AASHTO;
					// Choosing AASHTO asks the engine reader to load the AASHTO curve. A missing
					// or null shaping entry keeps None, and a value matching neither case leaves
					// AASHTOShapingMethod unchanged.
					this.EngineDataReader.NeedAashtoCurve = true;
					int shapeMethod = (int)Syrofen.Domain.StormSewer.AashtoShapingMethodTypeEnum.None;
					if (this.AashtoShapingMethodMap.Contains(elementId))
					{
						object shapeMethodValue = this.AashtoShapingMethodMap[elementId];
						if (shapeMethodValue != null)
							shapeMethod = (int)shapeMethodValue;
					}
					switch (shapeMethod)
					{
						case (int)Syrofen.Domain.StormSewer.AashtoShapingMethodTypeEnum.None:
							manhole.AASHTOShapingMethod = "None";
							break;
						case (int)Syrofen.Domain.StormSewer.AashtoShapingMethodTypeEnum.Full:
							manhole.AASHTOShapingMethod = "Full";
							break;
					}
					break;
				case (int)Syrofen.Domain.StormSewer.HeadlossMethodType.ExclusiveFlowHeadlossCurve:
					manhole.HeadLossType = (int)Syrofen.Domain.StormSewer.HeadlossMethodType.ExclusiveFlowHeadlossCurve;
					// The curve ID comes from the headloss alternative of gravity structures. A
					// null value is treated as 0, meaning no curve.
					Syrofen.Support.Support.IField flowCurveIDField = this.GetAlternativeField(
						"HeadlossFlowCurveType_GenericHeadlossElementID",
						Syrofen.Domain.AlternativeType.HeadlossAlternative,
						Syrofen.Domain.DomainElementType.GravityStructureElementManager);
					object flowCurveIDObj = flowCurveIDField.GetValue(elementId);
					int flowCurveID;
					if (flowCurveIDObj != null)
					{
						flowCurveID = (int)flowCurveIDObj;
					}
					else
						flowCurveID = 0;

					// The error does not stop the read. The curve lookup below still runs with the
					// same ID, and its result is stored on the manhole.
					if (flowCurveID == 0 || 
						!EngineDataReader.HeadlossCurveDataReader.ContainsFlowHeadlossCurve(flowCurveID))
					{
						this.ManholeValidation.CreateUserNotification(
							Syrofen.Support.User.NotificationLevel.Error,
							elementId,
							Syrofen.Support.User.MessageKeys.OutletControl_CurveMissingOnElement.ToString(),
							isValidating);
					}
					ArrayList result = EngineDataReader.HeadlossCurveDataReader.GetHeadlossCurveCurve(flowCurveID, isValidating);
					manhole.HeadLossCurve = result;
					break;
				case (int)Syrofen.Domain.StormSewer.HeadlossMethodType.HEC22MinorLossNode:
					manhole.HeadLossType = (int)Syrofen.Domain.StormSewer.HeadlossMethodType.HEC22MinorLossNode;
					// This method only checks the link count here and sets no coefficient.
					if (IsValidLinkCount_ForHEC22MinorLossNode(elementId) == false)
					{
						this.ManholeValidation.CreateUserNotification(
							Syrofen.Support.User.NotificationLevel.Error,
							elementId,
							Syrofen.Support.User.MessageKeys.HEC22MinorLoss_InvalidLinkCount.ToString(),
							isValidating);
					}
					break;
				default:
					// Unlisted method types are stored as given, with no coefficients set.
					manhole.HeadLossType = headlossMethodType;
					break;
			}
		}

		/// <summary>
		/// Builds one solver node per pressure junction ID, with no active-topology filter. Each
		/// node gets bolted cover, zero diameter and fixed elevation. The rim is the invert plus
		/// the largest connected pressure pipe diameter. A placeholder inlet with HmiID -1 is
		/// appended per junction so inletList grows in step with nodeList.
		/// </summary>
		private void ReadPressureJunctionData(
			System.Collections.ArrayList nodeList,
			System.Collections.ArrayList inletList,
			bool isValidating)
		{
			Syrofen.Support.Support.IField labelField = this.PressureJunctionManager.DomainElementField(ModelingElementFieldEnum.Label);
			IDictionary labelMap = labelField.GetValues();
			// The working unit is set to feet before GetValues, so the ground elevations in
			// rimElevMap are in feet.
			Syrofen.Support.Support.IField rimElevationField = this.GetAlternativeField(
				GarvivikStandardFieldName.Physical_GroundElevation,
				Syrofen.Domain.AlternativeType.PhysicalAlternative,
				Syrofen.Domain.DomainElementType.PressureJunctionElementManager);
			((Syrofen.Domain.IUnitizedField)rimElevationField).WorkingUnitIndex =
				Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet;
			IDictionary rimElevMap = rimElevationField.GetValues();

			Syrofen.Support.Support.HmIDCollection idCollection = EngineInput.GetElementIDs(
				Syrofen.Domain.ModelingElementType.DomainElement,
				(int)Syrofen.Domain.DomainElementType.PressureJunctionElementManager);
			for (int iter = 0; iter < idCollection.Count; iter++)
			{
				int elementId = idCollection[iter];
				Syrofen.Calculations.GVFSolver.GVFManhole manhole = this.NewManhole();
				manhole.HmiID = elementId;
				manhole.Label = (string)labelMap[elementId];
				manhole.InvertElevation = (double)this.PressureJunctionInvertMap[elementId];
				// pipeDiameter starts at 0 and is shared by both calls through ref, so it ends as
				// the maximum over outgoing and incoming pipes. For example, outgoing 1.5 and 2.0
				// plus incoming 2.5 give 2.5, and an invert of 100 gives a rim of 102.5. With no
				// mapped pipes, the rim equals the invert.
				double pipeDiameter = 0;
				Syrofen.Support.Support.HmIDCollection outcomingLinks =
					((Syrofen.Domain.IDomainDataSetSearch)EngineInput.DomainDataSet).GetOutcomingLinkIDsFromNode(elementId);
				this.GetMaxPressurePipeDiameter(
					this.PressurePipeDiameterMap,
					outcomingLinks,
					ref pipeDiameter);

				Syrofen.Support.Support.HmIDCollection incomingLinks =
					((Syrofen.Domain.IDomainDataSetSearch)EngineInput.DomainDataSet).GetIncomingLinkIDsToNode(elementId);
				this.GetMaxPressurePipeDiameter(
					this.PressurePipeDiameterMap,
					incomingLinks,
					ref pipeDiameter);

				manhole.RimElevation = manhole.InvertElevation + pipeDiameter;
				manhole.GroundElevation = (double)rimElevMap[elementId];
				manhole.Diameter = 0.0;
				Syrofen.Calculations.GVFSolver.Design.NodeLocalConstraint design = new Syrofen.Calculations.GVFSolver.Design.NodeLocalConstraint();
				design.DesignStructureElevation = false;
				manhole.NodeConstraint = design;
				manhole.BoltedCover = true;
				nodeList.Add(manhole);
				Syrofen.Domain.IDomainElementManager domainClassManager =
					EngineInput.DomainDataSet.DomainElementManager(
					(int)Syrofen.Domain.DomainElementType.PressureJunctionElementManager);
				Syrofen.Support.Support.IField sanitaryLoadsCountField =
					domainClassManager.DomainElementField(StormStructureFieldNames.SanitaryLoadsCount, "SanitaryLoading");
				int sanitaryLoadsCount = (int)sanitaryLoadsCountField.GetValue(elementId);
				// The dry-weather load warning is raised at most once per reader, because
				// m_boolPresJuncDWFAdded latches after the first junction with loads. It uses -1
				// instead of an element ID, while the inflow warning below is raised for each
				// element.
				if (sanitaryLoadsCount > 0 && this.m_boolPresJuncDWFAdded == false)
				{
					this.ManholeValidation.CreateUserNotification(
						Syrofen.Support.User.NotificationLevel.Warning,
						-1,
						Syrofen.Support.User.MessageKeys.PressureJunction_DWFInGSCEngine.ToString(),
						isValidating);
					this.m_boolPresJuncDWFAdded = true;
				}
				Syrofen.Support.Support.IField inflowListCountField =
					domainClassManager.DomainElementField(StormStructureFieldNames.InflowListCount, "InfiltrationAndInflow");
				int inflowListCount = (int)inflowListCountField.GetValue(elementId);
				if (inflowListCount > 0)
				{
					this.ManholeValidation.CreateUserNotification(
						Syrofen.Support.User.NotificationLevel.Warning,
						elementId,
						Syrofen.Support.User.MessageKeys.IandI_NotCompatible.ToString(),
						isValidating);
				}

				Syrofen.Calculations.GVFSolver.GVFInlet manHoleInlet = this.NewInlet();
				manHoleInlet.HmiID = -1;
				inletList.Add(manHoleInlet);
			}
		}

		/// <summary>
		/// Raises maxDiameter to the largest diameter found in the map among pipeIds. Pipes absent
		/// from the map are skipped. It never lowers the value passed in, so the caller's seed acts
		/// as a floor, and an empty collection leaves it unchanged.
		/// </summary>
		private void GetMaxPressurePipeDiameter(
			System.Collections.IDictionary diameterMap,
			Syrofen.Support.Support.HmIDCollection pipeIds,
			ref double maxDiameter)
		{
			for (int i = 0; i < pipeIds.Count; i++)
			{
				int pipeId = pipeIds[i];
				if (diameterMap.Contains(pipeId))
				{
					double diameter = (double)diameterMap[pipeId];
					if (diameter > maxDiameter)
						maxDiameter = diameter;
				}
			}
		}

		/// <summary>
		/// For each active pond, builds a solver node marked IsPond and a specified-flow inlet
		/// carrying local wet-weather and catchment flows. It looks for exactly one outgoing outlet
		/// structure and records it in PondOutletStructureToPondMap. It then sets topology from
		/// that outlet's downstream link and validates elevations, outlets and infiltration
		/// settings.
		/// </summary>
		private void ReadPondData(
			System.Collections.ArrayList nodeList,
			System.Collections.ArrayList inletList,
			bool isValidating)
		{
			Syrofen.Support.Support.IField labelField = this.PondElementManager.DomainElementField(ModelingElementFieldEnum.Label);
			IDictionary labelMap = labelField.GetValues();
			Syrofen.Support.Support.IField topologyIsActiveField =
				this.PondElementManager.DomainElementField(ModelingElementFieldEnum.HMIActiveTopologyIsActive, "HMIActiveTopology");
			IDictionary topologyIsActiveIntMap = topologyIsActiveField.GetValues();
			Syrofen.Support.Support.HmIDCollection idCollection = EngineInput.GetElementIDs(
				Syrofen.Domain.ModelingElementType.DomainElement,
				(int)Syrofen.Domain.DomainElementType.PondElementManager);

			// These manhole fields are resolved once before the loop and reused in each pond's
			// filter: the upstream pond reference, the active-topology flag and the pond outlet
			// data type.
			Syrofen.Domain.IDomainElementManager structureManager = 
				EngineInput.DomainDataSet.DomainElementManager(
				(int)Syrofen.Domain.DomainElementType.ManholeElementManager);
			Syrofen.Support.Support.IField fromFieldConduit =
				structureManager.DomainElementField("Physical_UpstreamPondID", "Physical");
			Syrofen.Support.Support.IField topologyIsActiveFieldConduit =
				structureManager.DomainElementField(ModelingElementFieldEnum.HMIActiveTopologyIsActive, "HMIActiveTopology");
            Syrofen.Support.Support.IField pondOutletDataType = structureManager.DomainElementField(
                GarvivikStandardFieldName.PondOutletDataType,
                "Physical");

			Syrofen.Domain.IDomainElementManager weirManager = 
				EngineInput.DomainDataSet.DomainElementManager(
				(int)Syrofen.Domain.DomainElementType.PondOutletStructureElementManager);
			Syrofen.Support.Support.IField weirToField = 
				weirManager.DomainElementField("Physical_UpstreamPondID", "Physical");
			Syrofen.Support.Support.IField weirActiveTopologyIsActiveField =
				weirManager.DomainElementField(ModelingElementFieldEnum.HMIActiveTopologyIsActive, "HMIActiveTopology");
			for (int iter = 0; iter < idCollection.Count; iter++)
			{
				int elementId = idCollection[iter];
				// Inactive ponds are skipped entirely, so neither a node nor an inlet is added for
				// them.
				if ((bool)topologyIsActiveIntMap[elementId])
				{
					Syrofen.Calculations.GVFSolver.GVFManhole manhole =
						this.NewManhole();
					manhole.HmiID = elementId;
					manhole.IsPond = true;
					manhole.HasPondOutlet = false;
					manhole.Label = (string)labelMap[idCollection[iter]];
					double invertElevation, initialRENDATIA;
					Syrofen.Support.Support.IField startingWSTypeField =
						this.EngineInput.DomainDataSet.FieldManager.DomainElementField(
						GarvivikStandardFieldName.StartingWSType,
						(int)Syrofen.Domain.AlternativeType.InitialConditionAlternative,
						(int)Syrofen.Domain.DomainElementType.PondElementManager);
					int startingWSType = (int)startingWSTypeField.GetValue(elementId);
					double rimElevation, bottomElevation;
					// The helper supplies rim and bottom elevations. The bottom becomes the
					// invert, and the rim doubles as the ground elevation.
					this.GetPondTopAndBottomElevation(
						EngineInput.DomainDataSet,
						elementId,
						out rimElevation,
						out bottomElevation,
						isValidating);
					invertElevation = bottomElevation;
					manhole.RimElevation = rimElevation;
					manhole.GroundElevation = rimElevation;
					initialRENDATIA = bottomElevation;
					// A starting type of 0 leaves the initial RENDATIA at the pond bottom. Any other
					// value takes the user's initial elevation.
					if (startingWSType != 0)
					{
						Syrofen.Support.Support.IField wsElevField = this.EngineInput.DomainDataSet.FieldManager.DomainElementField(
							GarvivikStandardFieldName.UserDefinedWSElevationType_InitialElevation,
							(int)Syrofen.Domain.AlternativeType.InitialConditionAlternative,
							(int)Syrofen.Domain.DomainElementType.PondElementManager);
						((Syrofen.Domain.IUnitizedField)wsElevField).WorkingUnitIndex = 
							Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet;
						initialRENDATIA = (double)wsElevField.GetValue(elementId);
					}
					manhole.InitialRENDATIA = initialRENDATIA;
					manhole.InvertElevation = invertElevation;

					// Candidate outlet manholes must be active, reference this pond as upstream,
					// and carry hydraulic pond outlet data.
					Syrofen.Support.Support.FilterContextCollection linkCollection =
						new Syrofen.Support.Support.FilterContextCollection();
					linkCollection.Add(
						topologyIsActiveFieldConduit,
						Syrofen.Support.Support.ComparisonOperator.EqualTo,
						true);
					linkCollection.Add(
						fromFieldConduit, 
						Syrofen.Support.Support.ComparisonOperator.EqualTo, 
						elementId);
                    linkCollection.Add(
                        pondOutletDataType,
                        Syrofen.Support.Support.ComparisonOperator.EqualTo,
                        (int)Syrofen.Domain.StormSewer.PondOutletDataTypeEnum.Hydraulic);

					// Candidate pond outlet structures must reference this pond as upstream and be
					// active.
					Syrofen.Support.Support.FilterContextCollection weirCollection =
						new Syrofen.Support.Support.FilterContextCollection();
					weirCollection.Add(
						weirToField, 
						Syrofen.Support.Support.ComparisonOperator.EqualTo, 
						elementId);
					weirCollection.Add(
						weirActiveTopologyIsActiveField, 
						Syrofen.Support.Support.ComparisonOperator.EqualTo, 
						true);

					Syrofen.Support.Support.HmIDCollection linkOutletIDCollection = null;
					Syrofen.Support.Support.HmIDCollection weirIDCollection = null;
					Syrofen.Support.Support.HmIDCollection outletIDCollection = new Syrofen.Support.Support.HmIDCollection();
					// The selected IDs are copied into outletIDCollection inside finally, before
					// the selection result is disposed, so the combined list outlives the
					// disposal. If the selection throws, finally still disposes whatever was
					// assigned and the exception propagates.
					try
					{
						linkOutletIDCollection = 
							structureManager.SelectElementIDs(
								new Syrofen.Support.Support.SortContextCollection(),
								linkCollection) as Syrofen.Support.Support.HmIDCollection;
					}
					finally
					{
						if (linkOutletIDCollection != null)
						{
							for (int i = 0; i < linkOutletIDCollection.Count; i++)
								outletIDCollection.Add(linkOutletIDCollection[i]);
						}
						Syrofen.Support.Library.DisposeLibrary.SafeDispose(ref linkOutletIDCollection);
					}
					try
					{
						weirIDCollection = 
							weirManager.SelectElementIDs(
								new Syrofen.Support.Support.SortContextCollection(),
								weirCollection) as Syrofen.Support.Support.HmIDCollection;
					}
					finally
					{
						if (weirIDCollection != null)
						{
							for (int i = 0; i < weirIDCollection.Count; i++)
								outletIDCollection.Add(weirIDCollection[i]);
						}
						Syrofen.Support.Library.DisposeLibrary.SafeDispose(ref weirIDCollection);
					}
					int outStructureID = 0;
					// With several outlets, outStructureID stays 0. HasPondOutlet is set true
					// here, but the later check resets it to false, so the no-outlet warning is
					// raised as well as this error.
					if (outletIDCollection.Count > 1)
					{
						manhole.HasPondOutlet = true;
						this.ManholeValidation.CreateUserNotification(
							Syrofen.Support.User.NotificationLevel.Error,
							elementId,
							Syrofen.Support.User.MessageKeys.Pond_MultipleOutConns.ToString(),
							isValidating);
					}
					else if (outletIDCollection.Count == 1)
					{
						outStructureID = outletIDCollection[0];
                        // A pond's outlet structure must not receive catchment flow; any catchment
                        // found on it raises an error against the structure itself.
                        Syrofen.Support.Support.HmIDCollection catchmentIDs = GetCatchmentIDsForElementID(outStructureID);
                        if (catchmentIDs != null && catchmentIDs.Count > 0)
                        {
                            this.ManholeValidation.CreateUserNotification(
                                Syrofen.Support.User.NotificationLevel.Error,
                                outStructureID,
                                Syrofen.Support.User.MessageKeys.Pond_OutStructureAsCatchment.ToString(),
                                isValidating);
                        }
                        // A reservoir outlet whose boundary is an elevation-flow curve referencing
                        // a positive element ID raises an error on the pond. A missing or non-int
                        // reference counts as 0 and passes.
                        if (((int)Syrofen.Domain.DomainElementType.Reservoir) == EngineInput.DomainDataSet.DomainElementTypeID(outStructureID))
                        {
                            BoundaryConditionTypeEnum id = (BoundaryConditionTypeEnum)
                                EngineInput.DomainDataSet.DomainElementManager((int)Syrofen.Domain.DomainElementType.Reservoir).DomainElementField(
                                OutletFieldEnum.BoundaryConditionType,
                                "BoundaryCondition").GetValue(outStructureID);
                            if (id == BoundaryConditionTypeEnum.ElevationFlowCurveType)
                            {
                                object objElementID =
                                    EngineInput.DomainDataSet.DomainElementManager((int)Syrofen.Domain.DomainElementType.Reservoir).DomainElementField(
                                    "BoundaryElementType_ElementID",
                                    "BoundaryCondition").GetValue(outStructureID);
                                int nElementID = 0;
                                if (null != objElementID && objElementID is int)
                                    nElementID = (int)objElementID;
                                if (nElementID > 0)
                                {
                                    this.PondValidation.CreateUserNotification(
                                        Syrofen.Support.User.NotificationLevel.Error,
                                        elementId,
                                        Syrofen.Support.User.MessageKeys.Pond_OutConnCurveBound.ToString(),
                                        isValidating);
                                }
                            }
                        }
						// The outlet structure ID is the key and the pond ID the value.
						PondOutletStructureToPondMap.Add(outStructureID, elementId);
					}

                    // Outgoing links are looked up even when outStructureID is 0. Only exactly one
                    // link fills linkId and the two end node IDs; any other count leaves all three
                    // at 0.
                    Syrofen.Support.Support.HmIDCollection outConduitID =
                        ((Syrofen.Domain.IDomainDataSetSearch)EngineInput.DomainDataSet).GetOutcomingLinkIDsFromNode(outStructureID);
					int linkId = 0;
					int upStreamNodeId = 0;
					int dnStreamNodeId = 0;
					if (outConduitID.Count == 1)
					{
						linkId = outConduitID[0];
						// Start and stop node fields are resolved against the link's own element
						// type, so any link type works.
						Syrofen.Domain.ModelingObjects.DomainReferenceField startRef = 
							new Syrofen.Domain.ModelingObjects.DomainReferenceField(
							this.EngineInput.DomainDataSet.FieldManager.DomainElementField(
							"HMITopologyStartNodeID",
							(int)Syrofen.Domain.AlternativeType.HMIDataSetTopologyAlternative,
							this.EngineInput.DomainDataSet.DomainElementTypeID(linkId)) as Syrofen.Support.Support.IEditField);
						Syrofen.Domain.ModelingObjects.DomainReferenceField stopRef =
							new Syrofen.Domain.ModelingObjects.DomainReferenceField(
							this.EngineInput.DomainDataSet.FieldManager.DomainElementField(
							"HMITopologyStopNodeID",
							(int)Syrofen.Domain.AlternativeType.HMIDataSetTopologyAlternative,
							this.EngineInput.DomainDataSet.DomainElementTypeID(linkId)) as Syrofen.Support.Support.IEditField);
						upStreamNodeId = (int)startRef.GetValue(linkId);
						dnStreamNodeId = (int)stopRef.GetValue(linkId);
					}

					// Topology is built for every active pond; when no single outlet or link was
					// found, the structure, link and node IDs passed are 0.
					manhole.Topology = new Syrofen.Domain.StormSewer.Support.Components.Hydraulics.OutletStructureTopologyData(
						true,
						false,
						outStructureID,
						0,
						linkId,
						(Syrofen.Domain.DomainElementType)Syrofen.Domain.ModelingElementType.DomainElement,
						elementId,
						upStreamNodeId,
						dnStreamNodeId);

                    Syrofen.Calculations.GVFSolver.GVFInlet inlet = this.NewInlet();
                    // Only a manhole outlet whose pond outlet data type is hydraulic sets
                    // HasPondOutlet to true. A reservoir outlet leaves it false but copies the
                    // reservoir's known flow, if mapped, onto the inlet. Any other element type
                    // also leaves it false.
                    if (outStructureID > 0)
                    {
                        if (PondElementManager.DomainDataSet.DomainElementTypeID(outStructureID) ==
                            (int)Syrofen.Domain.DomainElementType.ManholeElementManager)
                        {
                            manhole.HasPondOutlet =
                                ((int)pondOutletDataType.GetValue(outStructureID) == (int)Syrofen.Domain.StormSewer.PondOutletDataTypeEnum.Hydraulic);
                        }
                        else if (PondElementManager.DomainDataSet.DomainElementTypeID(outStructureID) ==
                            (int)Syrofen.Domain.DomainElementType.Reservoir)
                        {
                            manhole.HasPondOutlet = false;
                            if (this.KnownFlowMap.Contains(outStructureID))
                                inlet.InletKnownFlow = (double)this.KnownFlowMap[outStructureID];
                        }
                        else
                        {
                            manhole.HasPondOutlet = false;
                        }
                    }
                    else
                        manhole.HasPondOutlet = false;
					if (!manhole.HasPondOutlet)
					{
						this.PondValidation.CreateUserNotification(
							Syrofen.Support.User.NotificationLevel.Warning,
							elementId,
							Syrofen.Support.User.MessageKeys.Pond_NoOutConn.ToString(),
							isValidating);
					}
					inlet.HmiID = elementId;
					// The pond inlet takes its flow as specified, with full capacity, instead of
					// computing capture.
					inlet.aInletMethod = Syrofen.Calculations.GVFSolver.InletMethod.Specified;
					inlet.PercentCapacity = 100;

                    // Wet-weather flow from pond inlet nodes plus the pond's own loads is stored
                    // in FlowTotalLocalInflowCollection. Catchment fixed flow is added to the
                    // local total only. For example, 1.2 + 0.3 stores 1.5, and catchment 0.5 makes
                    // both fields 2.0. A total of 0 or less leaves the two fields at their
                    // defaults.
                    double flowLocalIn = 0;
                    double totalQ = GetWWFForPondInletNodes(
						EngineInput.DomainDataSet,
                        elementId,
                        isValidating);
                    inlet.FlowTotalLocalInflowCollection =
                            totalQ +
						    this.loadWWFForElement(elementId, (int)Syrofen.Domain.DomainElementType.PondElementManager, isValidating);
                    flowLocalIn += inlet.FlowTotalLocalInflowCollection;
                    flowLocalIn += LoadCatchmentWWFixedFlow(isValidating, elementId);
                    if (flowLocalIn > 0)
                    {
                        inlet.InletAdditionalFlow = flowLocalIn;
                        inlet.FlowLocalIn = flowLocalIn;
                    }
                    // Rational-method data is copied only when the C map holds the pond; the Tc
                    // and area maps are then read without a check. CA is area times C, so area 2.0
                    // with C 0.6 gives 1.2.
                    if (NodeIdCMap.Contains(elementId))
					{
						inlet.InletTc = (double)NodeIdTcMap[elementId];
						inlet.InletArea = (double)NodeIdAreaMap[elementId];
						inlet.InletRationaC = (double)NodeIdCMap[elementId];
						inlet.TotalInletCA = inlet.InletArea * inlet.InletRationaC;
					}
					// Runs after the initial level, invert and rim are all set, so it checks the
					// final values.
					this.PondValidation.ValidateElevations(
						elementId,
						manhole.InitialRENDATIA,
						manhole.InvertElevation,
						manhole.RimElevation,
						isValidating);

					Syrofen.Support.Support.IField calcMethodTypeField =
						EngineInput.DomainDataSet.FieldManager.DomainElementField(
						StormStructureFieldNames.PondInfiltrationMethod,
						"Physical",
						"Pond");
					int infiltrationMethodType = (int)calcMethodTypeField.GetValue(elementId);
					// Any infiltration method whose enum value is below Gravity raises a warning;
					// the pond is still added.
					if (infiltrationMethodType < (int)Syrofen.Domain.StormSewer.CalculationMethodTypeEnum.Gravity)
					{
						this.ManholeValidation.CreateUserNotification(
							Syrofen.Support.User.NotificationLevel.Warning,
							elementId,
							Syrofen.Support.User.MessageKeys.Pond_InfiltrationMethodInvalid.ToString(),
							isValidating);
					}
					Syrofen.Calculations.GVFSolver.Design.NodeLocalConstraint design = new Syrofen.Calculations.GVFSolver.Design.NodeLocalConstraint();
					design.DesignStructureElevation = false;
					manhole.NodeConstraint = design;


					// The node and its inlet are appended together so their positions in the two
					// lists match.
					nodeList.Add(manhole);
					inletList.Add(inlet);

				}
			}
		}
		/// <summary>
		/// Returns the solver inlet method for an inlet type ID, defaulting to Grate. In the engine
		/// mode flagged on EngineDataReader, the ID is read as a catch basin InletTypeEnum, and
		/// unknown values throw. Otherwise it is read as a library InletType: for example,
		/// Combination gives Specified, and types other than Sag, Grate and Combination keep Grate.
		/// </summary>
		private Syrofen.Calculations.GVFSolver.InletMethod GetInletMethod(int inletTypeID, int catchbasinID)
		{
			Syrofen.Calculations.GVFSolver.InletMethod inletMethod = 
				Syrofen.Calculations.GVFSolver.InletMethod.Grate;
			if (EngineDataReader.IsRunningSewerGEMS)
			{
				// The catch basin's stored InletType (InletTypeEnum) gives the solver methods that
				// ReadCatchbasinData's switch reads (the catalog kinds named here before matched none).
				switch (inletTypeID)
				{
					case (int)InletTypeEnum.MaximumCapacityType:
						inletMethod = Syrofen.Calculations.GVFSolver.InletMethod.Maximun;
						break;
					case (int)InletTypeEnum.HydrologicRatingCurveType:
						inletMethod = Syrofen.Calculations.GVFSolver.InletMethod.TotalBasedCurve;
						break;
					case (int)InletTypeEnum.FullCaptureType:
						inletMethod = Syrofen.Calculations.GVFSolver.InletMethod.FullCapture;
						break;
					case (int)InletTypeEnum.HEC22CatalogInletType:
						inletMethod = Syrofen.Calculations.GVFSolver.InletMethod.Calculation;
						break;
					case (int)InletTypeEnum.PercentCapture:
						inletMethod = Syrofen.Calculations.GVFSolver.InletMethod.Percentage;
						break;
					default:
						// Any other catch basin type in this mode throws
						// ArgumentOutOfRangeException instead of falling back to Grate, so callers
						// see the failure.
						throw new System.ArgumentOutOfRangeException("Need a user notification or to support this inlet type");
				}
			}
			else
			{
				switch ((Syrofen.Domain.LibraryObjects.InletType)inletTypeID)
				{
					case Syrofen.Domain.LibraryObjects.InletType.Sag:
						inletMethod = Syrofen.Calculations.GVFSolver.InletMethod.SagCurb;
						break;
					case Syrofen.Domain.LibraryObjects.InletType.Grate:
						inletMethod = Syrofen.Calculations.GVFSolver.InletMethod.Grate;
						break;
					case Syrofen.Domain.LibraryObjects.InletType.Combination:
						inletMethod = Syrofen.Calculations.GVFSolver.InletMethod.Specified;
						break;
				}
			}
			return inletMethod;
		}
		#endregion
	}
}

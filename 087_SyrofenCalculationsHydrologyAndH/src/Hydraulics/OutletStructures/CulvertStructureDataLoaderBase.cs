/*
 * Reads the shared culvert fields for one outlet row of a composite outlet structure and checks
 * them. ReadDataImpl pulls direction, flags, counts, inverts, length, roughness and the
 * coefficients from the owner's outlet-structures collection by row ID. Elevations and lengths are
 * read in feet and coefficients with no unit. It then remaps the equation form and sets the
 * structure IDs. Unless the caller is validating, it checks the IDs and runs ValidateStructure.
 * That method reports each bad value as its own notification, so one culvert can raise several
 * messages.
 */
using System.Linq;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Library.Hydraulics.OutletStructures;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.OutletStructures {
	/// <summary>
	/// Base class for CulvertStructures (stand alone and as part of a composite
	/// outlet structure.)
	/// </summary>
	public abstract class CulvertStructureDataLoaderBase : OutletStructureDataLoaderBase {
		#region Constructors
		/// <summary>
		/// Passes every argument through unchanged; the class is abstract, so it is only built
		/// through a derived loader.
		/// </summary>
		public CulvertStructureDataLoaderBase(int ownerId, int id, int tag, IDataLoaderFactory dataReader,
		                                      IDomainDataSet domainDataSet, INumericalEngineInput engineInput,
		                                      ICompositeOutletStructure cos, IDataLoaderCache dataLoaderCache)
			: base(ownerId, id, tag, dataReader, domainDataSet, engineInput, cos, dataLoaderCache) {
		}
		#endregion

		protected override IHHElement ReadDataImpl(params object[] args) {
			// IsValidating stays as set by a previous call unless exactly one bool arrives, so a
			// later call with no args keeps the earlier mode.
			if (args != null && args.Length == 1 && args[0] is bool) {
				IsValidating = ((bool) args[0]);
			}
			// The cast requires OutletStructure to derive from CulvertStructureBase; every field
			// below is written onto that object.
			CulvertStructureBase s = OutletStructure as CulvertStructureBase;  //HHSolver
			ICollectionFieldListManager supportElement = EngineInput.GetSupportElementValue(SupportGroupType.CompositeOutletStructure, CompositeOutletStructureInput.OutletStructuresField, OwnerID) as ICollectionFieldListManager;
			// Fields read without a unit index come back as object, so these casts rely on the
			// stored value unboxing to the enum, bool or int type used here.
			s.Direction = (OutletDirectionType)GetFieldValue(supportElement, "LandaVioion", ID);
			s.SpecifyTransition = (bool)GetFieldValue(supportElement, "CulvertType_SpecifyTransitions", ID);
			s.SpecifyNumberBackwaterSections = (bool)GetFieldValue(supportElement, "CulvertType_SpecifyNumberBackwaterSections", ID);
			// The count is read even when SpecifyNumberBackwaterSections is false; validation only
			// checks it when that flag is set.
			s.NumberOfCrossSections = (int)GetFieldValue(supportElement, "CulvertType_NumberCrossSections", ID);
			s.InletControlOnly = (bool)GetFieldValue(supportElement, "CulvertType_ComputeInletControlOnly", ID);
			s.NumberOfBarrels = (int) GetFieldValue(supportElement, "CulvertType_NumberOfBarrels", ID);
			// Inverts and length are read in feet, so the comparisons with the channel invert and
			// the headwater minimum in ValidateStructure are made in one unit.
			s.UpstreamInvert = GetFieldValue(supportElement, "CulvertType_UpstreamInvert", ID,
			                                 UnitConversionManager.UnitIndex.Feet);
			s.DownstreamInvert = GetFieldValue(supportElement, "CulvertType_DownstreamInvert", ID,
			                                 UnitConversionManager.UnitIndex.Feet);
			s.Length = GetFieldValue(supportElement, "CulvertType_Length", ID,
			                         UnitConversionManager.UnitIndex.Feet);
			s.ManningsN = GetFieldValue(supportElement, "CulvertType_ManningsN", ID,
			                            UnitConversionManager.UnitIndex.None);
			s.Ke = GetFieldValue(supportElement, "CulvertType_Ke", ID, UnitConversionManager.UnitIndex.None);
			s.Kr = GetFieldValue(supportElement, "CulvertType_Kr", ID, UnitConversionManager.UnitIndex.None);
			s.K = GetFieldValue(supportElement, "CulvertType_K", ID, UnitConversionManager.UnitIndex.None);
			s.M = GetFieldValue(supportElement, "CulvertType_M", ID, UnitConversionManager.UnitIndex.None);
			s.C = GetFieldValue(supportElement, "CulvertType_C", ID, UnitConversionManager.UnitIndex.None);
			s.Y = GetFieldValue(supportElement, "CulvertType_Y", ID, UnitConversionManager.UnitIndex.None);
			s.T1 = GetFieldValue(supportElement, "CulvertType_HWDEndUnsubmerged", ID,
			                     UnitConversionManager.UnitIndex.None);
			s.T2 = GetFieldValue(supportElement, "CulvertType_HWDBeginSubmerged", ID,
								 UnitConversionManager.UnitIndex.None);
			s.SlopeCorrection = GetFieldValue(supportElement, "CulvertType_SlopeCorrectionFactor", ID,
			                                  UnitConversionManager.UnitIndex.None);
			s.EquationForm = (int)GetFieldValue(supportElement, "EquationForm", ID);
			// The else-if keeps a value just turned from 0 into 1 from being shifted again to 2. A
			// stored 0 becomes 1, a stored 1 becomes 2, and any other value passes through
			// unchanged.
			if (s.EquationForm == 0) s.EquationForm = 1; else if (s.EquationForm == 1) s.EquationForm = 2; // switch from user to HHSolver equations
			s.ConvergenceTolerance = GetFieldValue(supportElement, "CulvertType_ConvergenceTolerance", ID,
			                                       UnitConversionManager.UnitIndex.Feet);
			s.E1 = GetFieldValue(supportElement, CompositeOutletStructureInput.OutletStructuresField_E1, ID, 
								 UnitConversionManager.UnitIndex.Feet);
			s.E2 = GetFieldValue(supportElement, CompositeOutletStructureInput.OutletStructuresField_E2, ID,
								 UnitConversionManager.UnitIndex.Feet);
			// IDs are set here, before ValidateOutletStructureIDs reads the structure below.
			SetStructureIDs(supportElement, s);

			// Checks run only when IsValidating is false; the structure is returned either way,
			// including when notifications were added.
			if (IsValidating == false) {
				ValidateOutletStructureIDs(s, supportElement);
				ValidateStructure(s);
			}
			return s;
		}

		/// <summary>
		/// Runs only the culvert checks here, without calling a base version. Each condition is
		/// independent, so all failing fields are reported together. Each notification carries the
		/// offending value and its bound as message arguments.
		/// </summary>
		protected override void ValidateStructure(IOutletStructure outletStructure) {
			IStructureCulvert culvertStructure = outletStructure as IStructureCulvert;  //Calculations
			// The tailwater type belongs to the owning composite, not to this row, so it is read
			// by OwnerID.
			TailwaterTypeEnum tailwaterType = (TailwaterTypeEnum)GetSupportElementValue(SupportGroupType.CompositeOutletStructure, CompositeOutletStructureInput.TailwaterTypeField, OwnerID);
			// Only this tailwater type supplies a channel invert to compare. For example, a
			// downstream invert of 99.5 ft against a channel invert of 100.0 ft raises an error,
			// while equal values pass.
			if (tailwaterType == TailwaterTypeEnum.ChannelButtInvert) {
				double channelInvert = GetSupportElementDoubleValue(SupportGroupType.CompositeOutletStructure, "ChannelCatalogType_ChannelInvertElevation", OwnerID, UnitConversionManager.UnitIndex.Feet);
				if (culvertStructure.DownstreamInvert < channelInvert) {
					AddUserNotification(CalculationMessageType.Warning, NotificationLevel.Error, SignalName.OutletStructureCulvertDownstreamInvertLessChannelInvert.ToString(), PreCalculationSource, OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[]{culvertStructure.DownstreamInvert, channelInvert},
					                            new[]{Unit.Feet, Unit.Feet}, new[]{EvaluateActionNames.Elevation,
					                            EvaluateActionNames.Elevation}, -1);
				}
			}
			// The cross-section count matters only when the user specifies it; with the flag off,
			// any count, including 0, is accepted.
			if (culvertStructure.SpecifyNumberBackwaterSections && culvertStructure.NumberOfCrossSections < 1) {
				AddUserNotification(CalculationMessageType.Warning, NotificationLevel.Error, SignalName.OutletStructureCulvertNumberCrossSectionsInvalid.ToString(), PreCalculationSource, OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[]{culvertStructure.NumberOfCrossSections, 1}, new[]{Unit.None, Unit.None}, new string[2], -1);
			}
			// Barrels, length, Manning's n and the K, M, C and Y coefficients must be strictly
			// positive, so 0 fails for each of them.
			if (culvertStructure.NumberOfBarrels <= 0) {
				AddUserNotification(CalculationMessageType.Warning, NotificationLevel.Error, SignalName.OutletStructureCulvertNumberBarrelsInvalid.ToString(), PreCalculationSource, OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[]{culvertStructure.NumberOfBarrels, 0}, new[]{Unit.None, Unit.None}, new string[2], -1);
			}
			if (culvertStructure.Length <= 0) {
				AddUserNotification(CalculationMessageType.Warning, NotificationLevel.Error, SignalName.OutletStructureCulvertLengthInvalid.ToString(), PreCalculationSource, OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[]{culvertStructure.Length, 0d}, new[]{Unit.Feet, Unit.Feet}, new[]{EvaluateActionNames.Length, EvaluateActionNames.Length}, -1);
			}
			if (culvertStructure.ManningsN <= 0) {
				AddUserNotification(CalculationMessageType.Warning, NotificationLevel.Error, SignalName.OutletStructureCulvertManningsNInvalid.ToString(), PreCalculationSource, OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[]{culvertStructure.ManningsN, 0d}, new[]{Unit.UnitlessUnit, Unit.UnitlessUnit}, new[]{EvaluateActionNames.Coefficient, EvaluateActionNames.Coefficient}, -1);
			}
			if (culvertStructure.K <= 0) {
				AddUserNotification(CalculationMessageType.Warning, NotificationLevel.Error, SignalName.OutletStructureCulvertKCoefficientInvalid.ToString(), PreCalculationSource, OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[]{culvertStructure.K, 0d}, new[]{Unit.UnitlessUnit, Unit.UnitlessUnit}, new[]{EvaluateActionNames.Coefficient, EvaluateActionNames.Coefficient}, -1);
			}
			if (culvertStructure.M <= 0) {
				AddUserNotification(CalculationMessageType.Warning, NotificationLevel.Error, SignalName.OutletStructureCulvertMCoefficientInvalid.ToString(), PreCalculationSource, OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[]{culvertStructure.M, 0d}, new[]{Unit.UnitlessUnit, Unit.UnitlessUnit}, new[]{EvaluateActionNames.Coefficient, EvaluateActionNames.Coefficient}, -1);
			}
			if (culvertStructure.C <= 0) {
				AddUserNotification(CalculationMessageType.Warning, NotificationLevel.Error, SignalName.OutletStructureCulvertCCoefficientInvalid.ToString(), PreCalculationSource, OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[]{culvertStructure.C, 0d}, new[]{Unit.UnitlessUnit, Unit.UnitlessUnit}, new[]{EvaluateActionNames.Coefficient, EvaluateActionNames.Coefficient}, -1);
			}
			if (culvertStructure.Y <= 0) {
				AddUserNotification(CalculationMessageType.Warning, NotificationLevel.Error, SignalName.OutletStructureCulvertYCoefficientInvalid.ToString(), PreCalculationSource, OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[]{culvertStructure.Y, 0d}, new[]{Unit.UnitlessUnit, Unit.UnitlessUnit}, new[]{EvaluateActionNames.Coefficient, EvaluateActionNames.Coefficient}, -1);
			}
			// Ke, Kr and the convergence tolerance need only be non-negative: 0 passes, and only
			// values below zero are reported.
			if (culvertStructure.Ke < 0) {
				AddUserNotification(CalculationMessageType.Warning, NotificationLevel.Error, SignalName.OutletStructureCulvertKeCoefficientInvalid.ToString(), PreCalculationSource, OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[]{culvertStructure.Ke, 0d}, new[]{Unit.UnitlessUnit, Unit.UnitlessUnit}, new[]{EvaluateActionNames.Coefficient, EvaluateActionNames.Coefficient}, -1);
			}
			if (culvertStructure.Kr < 0) {
				AddUserNotification(CalculationMessageType.Warning, NotificationLevel.Error, SignalName.OutletStructureCulvertKrCoefficientInvalid.ToString(), PreCalculationSource, OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[]{culvertStructure.Kr, 0d}, new[]{Unit.UnitlessUnit, Unit.UnitlessUnit}, new[]{EvaluateActionNames.Coefficient, EvaluateActionNames.Coefficient}, -1);
			}
			if (culvertStructure.ConvergenceTolerance < 0) {
				AddUserNotification(CalculationMessageType.Warning, NotificationLevel.Error, SignalName.OutletStructureCulvertToleranceInvalid.ToString(), PreCalculationSource, OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[]{culvertStructure.ConvergenceTolerance, 0d}, new[]{Unit.UnitlessUnit, Unit.UnitlessUnit}, new[]{EvaluateActionNames.Coefficient, EvaluateActionNames.Coefficient}, -1);
			}

			// This is a warning rather than an error, and CompositeOutletStructure.Headwater must
			// already be loaded. For example, an upstream invert of 98 ft against a headwater
			// minimum of 100 ft warns. OutletID is included so the message names the structure.
			if (culvertStructure.UpstreamInvert < CompositeOutletStructure.Headwater.Minimum) {
				AddOutletStructureUserNotification(NotificationLevel.Warning,
				                                   SignalName.OutletStructureInvertLowerHeadwaterMinimum,
				                                   new object[]{culvertStructure.UpstreamInvert, CompositeOutletStructure.Headwater.Minimum,culvertStructure.OutletID},
				                                   new[]{Unit.Feet, Unit.Feet, Unit.None},
				                                   new []{EvaluateActionNames.Elevation,EvaluateActionNames.Elevation, null});

			}
		}
	}
}

using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.Channels;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Montana;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.Channels {
	public abstract class ChannelCrossSectionDataLoaderBase : ChannelDataLoaderBase {
		protected const int MANNINGSN = 8;
		protected const int SLOPE = 9;
		protected const int INVERTELEVATION = 10;
		protected const double MINIMUMRISE = 0.00000001;
		protected const double MINIMUMSPAN = 0.00000001;

		protected abstract void ValidateCriticalData(IChannel channel, int elementTypeID, int activeID);

		public ChannelCrossSectionDataLoaderBase(
				int ownerId,
				int id,
				IDomainDataSet domainDataSet,
				INumericalEngineInput engineInput,
				IDataLoaderCache dataLoaderCache)
				: base(ownerId, id, domainDataSet, engineInput, dataLoaderCache) { }

		protected void ReadCommonData(IChannel channel, bool includeManningsN) {
			int elementTypeID = ID;
			int activeID = ID;
			int minMaxId = 3;

			// The out values come back in the override's order: element type, base active ID,
			// active ID. Here they land in minMaxId, activeID and elementTypeID, so the later
			// calls take their IDs from those positions.
			IDictionary<int, IUnitizedField> fieldMapping = GetFieldMapping(out minMaxId, out activeID, out elementTypeID);

			if (includeManningsN) {
				// Roughness is read with the second out value. For a Lined conduit the MANNINGSN
				// entry is null, so callers must pass includeManningsN as false for that type.
				channel.ManningsN = fieldMapping[MANNINGSN].GetDoubleValue(elementTypeID);
			}

			// A null SLOPE entry means the conduit is defined by two inverts, so the slope is
			// computed instead of being read from a field.
			channel.Slope = (fieldMapping[SLOPE] == null)
					? ComputeSlope()
					: fieldMapping[SLOPE].GetDoubleValue(activeID);

			channel.Invert = fieldMapping[INVERTELEVATION].GetDoubleValue(activeID);

			// Warnings are raised here only while loading. During validation, ValidateImpl runs
			// the same checks itself, so they are not raised twice.
			if (!IsValidating) {
				ValidateCommonData(channel, includeManningsN, minMaxId, elementTypeID);
			}
		}

		/// <summary>
		/// Raises pre-calculation warnings only and never changes the channel. A slope at or below
		/// TOLERANCE counts as invalid, so flat and adverse slopes both warn.
		/// </summary>
		protected void ValidateCommonData(IChannel channel, bool includeManningsN, int elementTypeID,
				int activeID) {
			if (channel.Slope <= TOLERANCE) {
				AddUserNotification(
						elementTypeID,
						NotificationLevel.Warning,
						"ChannelSlopeInvalid",
						"PreCalculationSource",
						activeID,
						EngineInput.ActiveScenario);
			}

			// Roughness is checked only when it was read. Otherwise ManningsN keeps whatever value
			// it had before.
			if (includeManningsN && channel.ManningsN <= 0) {
				AddUserNotification(
						elementTypeID,
						NotificationLevel.Warning,
						"ChannelManningsNInvalid",
						"PreCalculationSource",
						activeID,
						EngineInput.ActiveScenario);
			}
		}

		/// <summary>
		/// Fills the rating-table range and eight spot values, but only for conduit owners.
		/// Category C channels return without touching RatingTableRange.
		/// </summary>
		protected void ReadSpotElevations(IChannel channel) {
			IDomainElementManager conduitManager = DomainDataSet.DomainElementManager((int)DomainElementType.Conduit);

			if (DomainDataSet.ModelingElementType(OwnerID) == ModelingElementType.Conduit) {
				IField ratingTableTypeField = conduitManager.DomainElementField("RatingTableType", FieldGroupDefinition.OutputFieldGroupName);
				
				IUnitizedField varyFlowTypeMinimumField = conduitManager.DomainElementField("VaryFlowType_Minimum", FieldGroupDefinition.OutputFieldGroupName) as IUnitizedField;
				// Working units are fixed before any read: flow fields in cubic feet per second
				// and elevation fields in feet. This makes the values consistent with the units in
				// the rating-table warnings.
				varyFlowTypeMinimumField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
				
				IUnitizedField varyFlowTypeStepField = conduitManager.DomainElementField("VaryFlowType_Step", FieldGroupDefinition.OutputFieldGroupName) as IUnitizedField;
				varyFlowTypeStepField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
				
				IUnitizedField varyFlowTypeMaximumField = conduitManager.DomainElementField("VaryFlowType_Maximum", FieldGroupDefinition.OutputFieldGroupName) as IUnitizedField;
				varyFlowTypeMaximumField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

				IUnitizedField varyElevationTypeMinimumField = conduitManager.DomainElementField("VaryElevationType_Minimum", FieldGroupDefinition.OutputFieldGroupName) as IUnitizedField;
				varyElevationTypeMinimumField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
				
				IUnitizedField varyElevationTypeStepField = conduitManager.DomainElementField("VaryElevationType_Step", FieldGroupDefinition.OutputFieldGroupName) as IUnitizedField;
				varyElevationTypeStepField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

				IUnitizedField varyElevationTypeMaximumField = conduitManager.DomainElementField("VaryElevationType_Maximum", FieldGroupDefinition.OutputFieldGroupName) as IUnitizedField;
				varyElevationTypeMaximumField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

				IUnitizedField varyFlowSpotElevation1Field = conduitManager.DomainElementField("VaryFlowType_SpotElevation1", FieldGroupDefinition.OutputFieldGroupName) as IUnitizedField;
				varyFlowSpotElevation1Field.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

				IUnitizedField varyFlowSpotElevation2Field = conduitManager.DomainElementField("VaryFlowType_SpotElevation2", FieldGroupDefinition.OutputFieldGroupName) as IUnitizedField;
				varyFlowSpotElevation2Field.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

				IUnitizedField varyFlowSpotElevation3Field = conduitManager.DomainElementField("VaryFlowType_SpotElevation3", FieldGroupDefinition.OutputFieldGroupName) as IUnitizedField;
				varyFlowSpotElevation3Field.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

				IUnitizedField varyFlowSpotElevation4Field = conduitManager.DomainElementField("VaryFlowType_SpotElevation4", FieldGroupDefinition.OutputFieldGroupName) as IUnitizedField;
				varyFlowSpotElevation4Field.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

				IUnitizedField varyFlowSpotElevation5Field = conduitManager.DomainElementField("VaryFlowType_SpotElevation5", FieldGroupDefinition.OutputFieldGroupName) as IUnitizedField;
				varyFlowSpotElevation5Field.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

				IUnitizedField varyFlowSpotElevation6Field = conduitManager.DomainElementField("VaryFlowType_SpotElevation6", FieldGroupDefinition.OutputFieldGroupName) as IUnitizedField;
				varyFlowSpotElevation6Field.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

				IUnitizedField varyFlowSpotElevation7Field = conduitManager.DomainElementField("VaryFlowType_SpotElevation7", FieldGroupDefinition.OutputFieldGroupName) as IUnitizedField;
				varyFlowSpotElevation7Field.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
				
				IUnitizedField varyFlowSpotElevation8Field = conduitManager.DomainElementField("VaryFlowType_SpotElevation8", FieldGroupDefinition.OutputFieldGroupName) as IUnitizedField;
				varyFlowSpotElevation8Field.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
				
				IUnitizedField varyElevationTypeSpotElevation1Field = conduitManager.DomainElementField("VaryElevationType_SpotElevation1", FieldGroupDefinition.OutputFieldGroupName) as IUnitizedField;
				varyElevationTypeSpotElevation1Field.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

				IUnitizedField varyElevationTypeSpotElevation2Field = conduitManager.DomainElementField("VaryElevationType_SpotElevation2", FieldGroupDefinition.OutputFieldGroupName) as IUnitizedField;
				varyElevationTypeSpotElevation2Field.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

				IUnitizedField varyElevationTypeSpotElevation3Field = conduitManager.DomainElementField("VaryElevationType_SpotElevation3", FieldGroupDefinition.OutputFieldGroupName) as IUnitizedField;
				varyElevationTypeSpotElevation3Field.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

				IUnitizedField varyElevationTypeSpotElevation4Field = conduitManager.DomainElementField("VaryElevationType_SpotElevation4", FieldGroupDefinition.OutputFieldGroupName) as IUnitizedField;
				varyElevationTypeSpotElevation4Field.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

				IUnitizedField varyElevationTypeSpotElevation5Field = conduitManager.DomainElementField("VaryElevationType_SpotElevation5", FieldGroupDefinition.OutputFieldGroupName) as IUnitizedField;
				varyElevationTypeSpotElevation5Field.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

				IUnitizedField varyElevationTypeSpotElevation6Field = conduitManager.DomainElementField("VaryElevationType_SpotElevation6", FieldGroupDefinition.OutputFieldGroupName) as IUnitizedField;
				varyElevationTypeSpotElevation6Field.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

				IUnitizedField varyElevationTypeSpotElevation7Field = conduitManager.DomainElementField("VaryElevationType_SpotElevation7", FieldGroupDefinition.OutputFieldGroupName) as IUnitizedField;
				varyElevationTypeSpotElevation7Field.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
				
				IUnitizedField varyElevationTypeSpotElevation8Field = conduitManager.DomainElementField("VaryElevationType_SpotElevation8", FieldGroupDefinition.OutputFieldGroupName) as IUnitizedField;
				varyElevationTypeSpotElevation8Field.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

				IUnitizedField varyFlowTypeToleranceField = conduitManager.DomainElementField("VaryFlowType_Tolerance", FieldGroupDefinition.OutputFieldGroupName) as IUnitizedField;
				varyFlowTypeToleranceField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

				// 1 selects vary-elevation and 2 selects vary-flow. Any other value leaves
				// RatingtableType as it was, and then neither branch below runs.
				int ratingTableTypeId = (int)ratingTableTypeField.GetValue(OwnerID);
				switch (ratingTableTypeId) {
					case 1: {
						channel.RatingTableRange.RatingtableType = RatingTableTypeEnum.VaryElevation;
						channel.RatingTableRange.Minimum = varyElevationTypeMinimumField.GetDoubleValue(OwnerID);
						channel.RatingTableRange.Increment = varyElevationTypeStepField.GetDoubleValue(OwnerID);
						channel.RatingTableRange.Maximum = varyElevationTypeMaximumField.GetDoubleValue(OwnerID);
						break;
					}
					case 2: {
						channel.RatingTableRange.RatingtableType = RatingTableTypeEnum.VaryFlow;
						channel.RatingTableRange.Minimum = varyFlowTypeMinimumField.GetDoubleValue(OwnerID);
						channel.RatingTableRange.Increment = varyFlowTypeStepField.GetDoubleValue(OwnerID);
						channel.RatingTableRange.Maximum = varyFlowTypeMaximumField.GetDoubleValue(OwnerID);
						// Tolerance is read only for vary-flow tables. A vary-elevation table
						// keeps whatever Tolerance it already had.
						channel.RatingTableRange.Tolerance = varyFlowTypeToleranceField.GetDoubleValue(OwnerID);
						break;
					}
				}

				// Spot values are stored at indexes 1 through 8, not starting at 0, so
				// SpotElevations must accept index 8.
				int j = 1;
				switch (channel.RatingTableRange.RatingtableType) {
					case RatingTableTypeEnum.VaryElevation: {
						if (!IsValidating) {
							// The range is validated before the spot values are read, so its
							// checks cannot depend on them.
							ValidateRatingTableRange(channel);
						}
						channel.RatingTableRange.SpotElevations[j] = varyElevationTypeSpotElevation1Field.GetDoubleValue(OwnerID);
						j++;
						channel.RatingTableRange.SpotElevations[j] = varyElevationTypeSpotElevation2Field.GetDoubleValue(OwnerID);
						j++;
						channel.RatingTableRange.SpotElevations[j] = varyElevationTypeSpotElevation3Field.GetDoubleValue(OwnerID);
						j++;
						channel.RatingTableRange.SpotElevations[j] = varyElevationTypeSpotElevation4Field.GetDoubleValue(OwnerID);
						j++;
						channel.RatingTableRange.SpotElevations[j] = varyElevationTypeSpotElevation5Field.GetDoubleValue(OwnerID);
						j++;
						channel.RatingTableRange.SpotElevations[j] = varyElevationTypeSpotElevation6Field.GetDoubleValue(OwnerID);
						j++;
						channel.RatingTableRange.SpotElevations[j] = varyElevationTypeSpotElevation7Field.GetDoubleValue(OwnerID);
						j++;
						channel.RatingTableRange.SpotElevations[j] = varyElevationTypeSpotElevation8Field.GetDoubleValue(OwnerID);
						break;
					}
					case RatingTableTypeEnum.VaryFlow: {
						if (!IsValidating) {
							ValidateRatingTableRange(channel);
						}
						channel.RatingTableRange.SpotElevations[j] = varyFlowSpotElevation1Field.GetDoubleValue(OwnerID);
						j++;
						channel.RatingTableRange.SpotElevations[j] = varyFlowSpotElevation2Field.GetDoubleValue(OwnerID);
						j++;
						channel.RatingTableRange.SpotElevations[j] = varyFlowSpotElevation3Field.GetDoubleValue(OwnerID);
						j++;
						channel.RatingTableRange.SpotElevations[j] = varyFlowSpotElevation4Field.GetDoubleValue(OwnerID);
						j++;
						channel.RatingTableRange.SpotElevations[j] = varyFlowSpotElevation5Field.GetDoubleValue(OwnerID);
						j++;
						channel.RatingTableRange.SpotElevations[j] = varyFlowSpotElevation6Field.GetDoubleValue(OwnerID);
						j++;
						channel.RatingTableRange.SpotElevations[j] = varyFlowSpotElevation7Field.GetDoubleValue(OwnerID);
						j++;
						channel.RatingTableRange.SpotElevations[j] = varyFlowSpotElevation8Field.GetDoubleValue(OwnerID);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Warnings go against the conduit element and OwnerID, whatever element type the roughness
		/// came from. The same checks apply to both table types, with one exception: vary-flow also
		/// requires a positive tolerance.
		/// </summary>
		protected void ValidateRatingTableRange(IChannel channel) {
			if (channel.RatingTableRange.RatingtableType == RatingTableTypeEnum.VaryFlow) {
				if (channel.RatingTableRange.Tolerance <= 0) {
					AddUserNotification(
							(int)DomainElementType.Conduit,
							NotificationLevel.Warning,
							"ChannelRatingTableToleranceInvalid",
							"PreCalculationSource",
							OwnerID,
							EngineInput.ActiveScenario);
				}

				// Equal minimum and maximum also warn, because they leave an empty range.
				if (channel.RatingTableRange.Maximum <= channel.RatingTableRange.Minimum) {
					AddUserNotification(
							(int)DomainElementType.Conduit,
							NotificationLevel.Warning,
							"ChannelRatingTableMinGreaterMax",
							"PreCalculationSource",
							OwnerID,
							EngineInput.ActiveScenario);
				}

				// The step and the 0 bound are passed as arguments so the message can show them in
				// cfs.
				if (channel.RatingTableRange.Increment <= 0) {
					AddUserNotification(
							(int)DomainElementType.Conduit,
							NotificationLevel.Warning,
							"ChannelRatingTableStepInvalid",
							"PreCalculationSource",
							OwnerID,
							EngineInput.ActiveScenario,
							new object[] { channel.RatingTableRange.Increment, 0.0 },
							new Unit[] { Unit.CFS, Unit.CFS },
							new string[] { "flow", "flow" },
							-1);
				}

				// Example: a minimum of 2, a maximum of 10 and a step of 12 gives a step larger
				// than the span of 8, so this warns. Two or more warnings can be raised for one
				// table.
				if (channel.RatingTableRange.Increment > (channel.RatingTableRange.Maximum - channel.RatingTableRange.Minimum)) {
					AddUserNotification(
							(int)DomainElementType.Conduit,
							NotificationLevel.Warning,
							"ChannelRatingTableStepGreaterDifferenceMinMax",
							"PreCalculationSource",
							OwnerID,
							EngineInput.ActiveScenario,
							new object[] { channel.RatingTableRange.Increment, channel.RatingTableRange.Maximum - channel.RatingTableRange.Minimum },
							new Unit[] { Unit.CFS, Unit.CFS },
							new string[] { "flow", "flow" },
							-1);
				}
			} else if (channel.RatingTableRange.RatingtableType == RatingTableTypeEnum.VaryElevation) {
				if (channel.RatingTableRange.Maximum <= channel.RatingTableRange.Minimum) {
					AddUserNotification(
							(int)DomainElementType.Conduit,
							NotificationLevel.Warning,
							"ChannelRatingTableMinGreaterMax",
							"PreCalculationSource",
							OwnerID,
							EngineInput.ActiveScenario);
				}

				// The step and the 0 bound are passed as arguments so the message can show them in
				// feet.
				if (channel.RatingTableRange.Increment <= 0) {
					AddUserNotification(
							(int)DomainElementType.Conduit,
							NotificationLevel.Warning,
							"ChannelRatingTableStepInvalid",
							"PreCalculationSource",
							OwnerID,
							EngineInput.ActiveScenario,
							new object[] { channel.RatingTableRange.Increment, 0.0 },
							new Unit[] { Unit.Feet, Unit.Feet },
							new string[] { "elevation", "elevation" },
							-1);
				}

				if (channel.RatingTableRange.Increment > (channel.RatingTableRange.Maximum - channel.RatingTableRange.Minimum)) {
					AddUserNotification(
							(int)DomainElementType.Conduit,
							NotificationLevel.Warning,
							"ChannelRatingTableStepGreaterDifferenceMinMax",
							"PreCalculationSource",
							OwnerID,
							EngineInput.ActiveScenario,
							new object[] { channel.RatingTableRange.Increment, channel.RatingTableRange.Maximum - channel.RatingTableRange.Minimum },
							new Unit[] { Unit.Feet, Unit.Feet },
							new string[] { "elevation", "elevation" },
							-1);
				}
			}

		}

		/// <summary>
		/// Builds a map from the MANNINGSN, SLOPE and INVERTELEVATION keys to the fields that hold
		/// each value for this owner. The elementTypeID and activeID outputs identify which record
		/// those fields are read from.
		/// </summary>
		protected override IDictionary<int, IUnitizedField> GetFieldMapping(out int elementTypeID, out int baseActiveID,
				out int activeID) {
			IDictionary<int, IUnitizedField> fieldMapping = new Dictionary<int, IUnitizedField>();
			ISupportElementManager constantRoughnessManager = DomainDataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager);
			IDomainElementManager conduitManager = DomainDataSet.DomainElementManager((int)DomainElementType.Conduit);

			// Starts as Normal so that an owner of any other modeling type still maps roughness to
			// the constant-roughness catalog. For such an owner, the slope and invert keys are
			// never added.
			ConduitTypeEnum conduitTypeEnum = ConduitTypeEnum.CatalogConduit;

			activeID = OwnerID;
			elementTypeID = 0;
			ReferenceField referenceField = null;

			switch (DomainDataSet.ModelingElementType(OwnerID)) {
				case ModelingElementType.Conduit: {

					// Each slope-parameter choice adds both the invert key and the slope key.
					// Without this, the indexer in ReadCommonData would throw on a missing key.
					switch ((SlopeParametersEnum)conduitManager.DomainElementField("SlopeParameters", FieldGroupDefinition.PhysicalFieldGroupName).GetValue(OwnerID)) {
						case SlopeParametersEnum.StartInvertSlope:
							fieldMapping.Add(INVERTELEVATION, conduitManager.DomainElementField("Physical_UpstreamInvert", FieldGroupDefinition.PhysicalFieldGroupName) as IUnitizedField);
							fieldMapping.Add(SLOPE, conduitManager.DomainElementField("Physical_Slope", FieldGroupDefinition.PhysicalFieldGroupName) as IUnitizedField);
							break;
						case SlopeParametersEnum.StopInvertSlope:
							fieldMapping.Add(INVERTELEVATION, conduitManager.DomainElementField("Physical_DownstreamInvert", FieldGroupDefinition.PhysicalFieldGroupName) as IUnitizedField);
							fieldMapping.Add(SLOPE, conduitManager.DomainElementField("Physical_Slope", FieldGroupDefinition.PhysicalFieldGroupName) as IUnitizedField);

							break;
						case SlopeParametersEnum.StartInvertStopInvert:
							fieldMapping.Add(INVERTELEVATION, conduitManager.DomainElementField("Physical_UpstreamInvert", FieldGroupDefinition.PhysicalFieldGroupName) as IUnitizedField);
							// A null here tells ReadCommonData to compute the slope rather than
							// read it.
							fieldMapping.Add(SLOPE, null);

							break;
					}

					conduitTypeEnum = (ConduitTypeEnum)conduitManager.DomainElementField("ConduitType",
							FieldGroupDefinition.PhysicalFieldGroupName).GetValue(OwnerID);

					referenceField = new ReferenceField(
							conduitManager.DomainElementField("CatalogPipeType_CatalogPipeID", FieldGroupDefinition.PhysicalFieldGroupName) as IEditField);

					// A Normal conduit takes its roughness from the referenced catalog pipe
					// record. Other conduit types read it from the conduit itself.
					if (conduitTypeEnum == ConduitTypeEnum.CatalogConduit) {
						activeID = (int)referenceField.GetValue(OwnerID);
						elementTypeID = (int)SupportElementType.CatalogConduitElementManager;
					} else {
						elementTypeID = (int)DomainElementType.Conduit;
						activeID = OwnerID;
					}

					break;
				} //case ModelingElementType.Conduit
				case ModelingElementType.SupportElement: {

					ISupportElementManager channelCatalogManager = DomainDataSet.SupportElementManager((int)SupportElementType.CompositeOutletStructureElementManager);

					fieldMapping.Add(INVERTELEVATION, channelCatalogManager.SupportElementField("ChannelCatalogType_ChannelInvertElevation") as IUnitizedField);
					fieldMapping.Add(SLOPE, channelCatalogManager.SupportElementField("ChannelCatalogType_ChannelSlope") as IUnitizedField);

					conduitTypeEnum = ConduitTypeEnum.CatalogConduit;

					referenceField = new ReferenceField(
							channelCatalogManager.SupportElementField("ChannelCatalogType_CatalogConduitID") as IEditField);

					activeID = (int)referenceField.GetValue(OwnerID);
					elementTypeID = (int)SupportElementType.CatalogConduitElementManager;

					break;
				} //case ModelingElementType.SupportElement
			} //switch conduit vs. cat. channel

			IUnitizedField roughness = null;

			switch (conduitTypeEnum) {
				// Lined conduits get no roughness field, so the MANNINGSN entry is null.
				case ConduitTypeEnum.Lined: {
					break;
				}
				case ConduitTypeEnum.CatalogConduit: {
					roughness = constantRoughnessManager.SupportElementField("ConstantRoughnessType_ManningsN") as IUnitizedField;
					break;
				}
				case ConduitTypeEnum.UnLined: {
					roughness = conduitManager.DomainElementField("Physical_ManningsN", FieldGroupDefinition.PhysicalFieldGroupName) as IUnitizedField;
					break;
				}
			}

			fieldMapping.Add(MANNINGSN, roughness);

			// baseActiveID is always the owner, whatever record activeID points to.
			baseActiveID = OwnerID;

			return fieldMapping;
		}

		/// <summary>
		/// Reads the conduit's own slope, in feet per foot, when the slope is derived from the
		/// upstream and downstream inverts. The field manager is switched off standard fields
		/// before the lookup, and that setting is left as it is afterwards.
		/// </summary>
		private double ComputeSlope() {
			((MontanaFieldManager)DomainDataSet.FieldManager).UseStandardField = false;
			IUnitizedField field = DomainDataSet.FieldManager.DomainElementField("Physical_Slope", FieldGroupDefinition.PhysicalFieldGroupName, "Conduit") as IUnitizedField;
			field.WorkingUnitIndex = UnitConversionManager.UnitIndex.FootPerFoot;
			return field.GetDoubleValue(OwnerID);
		}

		/// <summary>
		/// A conduit reads its catalog reference from the conduit's physical fields. Any other
		/// owner is read through the composite outlet structure's channel catalog field.
		/// </summary>
		protected int GetCatalogConduitID(IDomainElementManager conduitManager, int parentID) {
			if (DomainDataSet.ModelingElementType(parentID) == ModelingElementType.Conduit) {
				var conduitIDReference = new ReferenceField(
						conduitManager.DomainElementField("CatalogPipeType_CatalogPipeID", FieldGroupDefinition.PhysicalFieldGroupName) as IEditField);

				return (int)conduitIDReference.GetValue(parentID);
			}

			var cchannelIDReference = new ReferenceField(
								DomainDataSet.FieldManager.SupportElementField("ChannelCatalogType_CatalogConduitID", FieldGroupDefinition.CompositeOutletStructureFieldGroupName)
								as IEditField);

			return (int)cchannelIDReference.GetValue(parentID);
		}
	} //End ChannelCrossSectionDataLoaderBase
} //Namespace

/*
 * Works out which attributes of an element type must be refreshed when other attributes change.
 * AddDependentAttributes asks GetAttributeMap for a map from a source attribute id to the ids that
 * depend on it. GetAttributeMap picks one per-type builder from the element type, and that builder
 * looks up fields by name through the project's FieldManager. AddDependentAttributes then merges
 * the dependents of each changed id into one list without duplicates. The maps are rebuilt from
 * the project on every call and nothing is cached between calls. The engine type name given to the
 * constructor is passed to every ResultField lookup in the conduit and pump maps.
 */
using System.Collections;
using System.Collections.Generic;

using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;

namespace Syrofen.StormSewer.Application
{
	/// <summary>
	/// Domain element event channel for storm sewer elements; it overrides AddDependentAttributes
	/// and keeps the dependency rules in private per-type map builders.
	/// </summary>
	public class StormSewerDomainElementEventChannel : DomainElementEventChannel
	{
		#region Fields

		/// <summary>
		/// Passed as the alternative argument to the numeric overload of DomainElementField, but
		/// only by the manhole, catch basin and outfall maps; every other map uses the string
		/// overload with the category "Physical", "InitialSettings" or "Design".
		/// </summary>
		private const int PhysicalAlternativeID = 4;

		/// <summary>
		/// Set once by the constructor and read only through NumericalEngineTypeName; it becomes
		/// the engine argument of the ResultField lookups for conduit bend angle and pump
		/// definition data.
		/// </summary>
		private string m_stringNumericalEngineTypeName;

		#endregion

        /// <summary>
        /// The name is stored as given, with no check; a wrong or null name is only noticed later,
        /// when a map that uses ResultField is built.
        /// </summary>
        public StormSewerDomainElementEventChannel(string numericalEngineTypeName)
		{
			m_stringNumericalEngineTypeName = numericalEngineTypeName;
		}

        /// <summary>
        /// Builds the map for elementTypeID, then walks attributeIds in order and appends each
        /// dependent id the first time it is seen, so the result keeps first-seen order. Only
        /// direct map entries are read: a dependent id is not looked up again, so chains are not
        /// followed. An input id shows up in the result only when some input id lists it as a
        /// dependent. For example, a manhole with inputs [ground, setRim] gives [setRim, rim]:
        /// ground adds setRim and rim, and setRim adds nothing new. Empty input, or an element type
        /// with no map, gives an empty collection.
        /// </summary>
        protected override HmIDCollection AddDependentAttributes(int elementTypeID, HmIDCollection elementIDs, HmIDCollection attributeIds, IDomainProject project)
        {
            IDictionary<int, HmIDCollection> attributeMap = GetAttributeMap(elementTypeID, project);

            HmIDCollection dependentAttributeIds = new HmIDCollection();
            // Used only as a set for fast membership tests, with each id stored as both key and
            // value; dependentAttributeIds is the ordered output.
            IDictionary<int, int> dependentAttributeIdsHash = new Dictionary<int, int>(); // This is to ensure the list doesn't contain duplicates.

            for (int counter = 0; counter < attributeIds.Count; counter++ )
            {
                int cuurentAttributeID = attributeIds[counter];
                // A changed attribute with no map entry has no dependents and adds nothing.
                if(attributeMap.ContainsKey(cuurentAttributeID))
                {
                    HmIDCollection cuurentDependentAttributesIDs = attributeMap[cuurentAttributeID];
                    for (int counterIndex2 = 0; counterIndex2 < cuurentDependentAttributesIDs.Count; counterIndex2++)
                    {
                        int currentDependentAttributesID = cuurentDependentAttributesIDs[counterIndex2];
                        // Several source ids can list the same dependent, as the conduit design
                        // flags and the wet well fields do; this check keeps each id in the output
                        // only once.
                        if (!dependentAttributeIdsHash.ContainsKey(currentDependentAttributesID))
                        {
                            dependentAttributeIdsHash.Add(currentDependentAttributesID, currentDependentAttributesID);
                            dependentAttributeIds.Add(currentDependentAttributesID);
                        }
                    }
                }
            }

            return dependentAttributeIds; 
        }



	    /// <summary>
	    /// Casts the int to DomainElementType and dispatches to one builder. Any type the switch
	    /// does not list falls to default and returns the empty dictionary created first, so
	    /// callers never get null. Conduit and BaseLink are separate cases: BaseLink gets only the
	    /// invert rules, and Conduit gets those rules plus bend angle and design rules.
	    /// </summary>
	    private IDictionary<int, HmIDCollection> GetAttributeMap(int elementTypeID, IDomainProject project)
        {
            IDictionary<int, HmIDCollection> attributeIdMap = new Dictionary<int, HmIDCollection>();

            switch ((DomainElementType)elementTypeID)
			{
				case DomainElementType.ManholeElementManager:
                attributeIdMap = GetManholeMap(project);
					break;

				case DomainElementType.CatchBasinElementManager:
					attributeIdMap = GetCatchbasinMap(project);
					break;

                case DomainElementType.JunctionChamberElementManager:
                    // The junction chamber case uses GetTransitionMap, which looks up its fields
                    // by the "JunctionChamber" element name.
                    attributeIdMap = GetTransitionMap(project);
					break;

				case DomainElementType.OutfallElementManager:
					attributeIdMap = GetOutfallMap(project);
					break;

				case DomainElementType.ConduitElementManager:
					attributeIdMap = GetConduitMap(project); 
					break;

				case DomainElementType.BaseLinkElementManager:
					attributeIdMap = GetLinkMap(project);
					break;

				case DomainElementType.WetWellElementManager:
					attributeIdMap = GetWetWellMap(project);
					break;

				case DomainElementType.StandardPumpElementManager:
					attributeIdMap = GetStandardPumpMap(project);
					break;

				case DomainElementType.VariableSpeedPumpBatteryElementManager:
					attributeIdMap = GetVSPBMap(project);
					break;

				default:
					//No Condition
					break;
			}

			return attributeIdMap;
		}

        /// <summary>
        /// Manhole rules: ground elevation maps to [set-rim-to-ground flag, rim elevation], and the
        /// set-rim flag maps to [rim elevation]. Rim elevation is not a key, so changing it adds
        /// nothing. Fields are found by name, the PhysicalAlternativeID alternative and the manhole
        /// element type id.
        /// </summary>
        private IDictionary<int, HmIDCollection> GetManholeMap(IDomainProject project)
        {
            IDictionary<int, HmIDCollection> attributeIdMap = new Dictionary<int, HmIDCollection>();

            IField groundElevationField = project.DomainDataSet.FieldManager.DomainElementField("Physical_GroundElevation", PhysicalAlternativeID, (int)DomainElementType.ManholeElementManager);
            IField rimElevationField = project.DomainDataSet.FieldManager.DomainElementField("Physical_RimElevation", PhysicalAlternativeID, (int)DomainElementType.ManholeElementManager);
            IField setRimElevationField = project.DomainDataSet.FieldManager.DomainElementField("Physical_SetRimToGroundElevation", PhysicalAlternativeID, (int)DomainElementType.ManholeElementManager);

            HmIDCollection dependentAttributeIdsForGroundElevation = new HmIDCollection();
            dependentAttributeIdsForGroundElevation.Add(setRimElevationField.Id);
            dependentAttributeIdsForGroundElevation.Add(rimElevationField.Id);

            HmIDCollection dependentAttributeIdsForSetRimElevation = new HmIDCollection();
            dependentAttributeIdsForSetRimElevation.Add(rimElevationField.Id);

            // Dictionary.Add throws if a key is already present, so the ground and set-rim fields
            // must resolve to different ids.
            attributeIdMap.Add(groundElevationField.Id, dependentAttributeIdsForGroundElevation);
            attributeIdMap.Add(setRimElevationField.Id, dependentAttributeIdsForSetRimElevation);

            return attributeIdMap;
        }

        /// <summary>
        /// Same rules as the manhole map, with fields looked up under the catch basin element type
        /// id: ground maps to [set-rim flag, rim], and the set-rim flag maps to [rim].
        /// </summary>
        private IDictionary<int, HmIDCollection> GetCatchbasinMap(IDomainProject project)
        {
            IDictionary<int, HmIDCollection> attributeIdMap = new Dictionary<int, HmIDCollection>();

            IField groundElevationField = project.DomainDataSet.FieldManager.DomainElementField("Physical_GroundElevation", PhysicalAlternativeID, (int)DomainElementType.CatchBasinElementManager);
            IField rimElevationField = project.DomainDataSet.FieldManager.DomainElementField("Physical_RimElevation", PhysicalAlternativeID, (int)DomainElementType.CatchBasinElementManager);
            IField setRimElevationField = project.DomainDataSet.FieldManager.DomainElementField("Physical_SetRimToGroundElevation", PhysicalAlternativeID, (int)DomainElementType.CatchBasinElementManager);

            HmIDCollection dependentAttributeIdsForGroundElevation = new HmIDCollection();
            dependentAttributeIdsForGroundElevation.Add(setRimElevationField.Id);
            dependentAttributeIdsForGroundElevation.Add(rimElevationField.Id);

            HmIDCollection dependentAttributeIdsForSetRimElevation = new HmIDCollection();
            dependentAttributeIdsForSetRimElevation.Add(rimElevationField.Id);

            attributeIdMap.Add(groundElevationField.Id, dependentAttributeIdsForGroundElevation);
            attributeIdMap.Add(setRimElevationField.Id, dependentAttributeIdsForSetRimElevation);

            return attributeIdMap;
        }

        /// <summary>
        /// Junction chamber rules, looked up by the category "Physical" and the element name
        /// "JunctionChamber". Ground elevation maps to [top elevation]. The set-top-to-ground flag
        /// maps to [ground elevation, top elevation], so a change to the flag also marks ground for
        /// refresh.
        /// </summary>
        private IDictionary<int, HmIDCollection> GetTransitionMap(IDomainProject project)
        {
            IDictionary<int, HmIDCollection> attributeIdMap = new Dictionary<int, HmIDCollection>();

            IField groundElevationField = project.DomainDataSet.FieldManager.DomainElementField("Physical_GroundElevation", "Physical", "JunctionChamber");
            IField setTopElevationField = project.DomainDataSet.FieldManager.DomainElementField("Physical_SetTopToGroundElevation", "Physical", "JunctionChamber");
            IField topElevationField = project.DomainDataSet.FieldManager.DomainElementField("Physical_TopElevation", "Physical", "JunctionChamber");

            HmIDCollection dependentAttributeIdsForGroundElevation = new HmIDCollection();
            dependentAttributeIdsForGroundElevation.Add(topElevationField.Id);

            // Despite its name, this collection holds the set-top flag's dependents and is keyed
            // by setTopElevationField below.
            HmIDCollection dependentAttributeIdsForSetRimElevation = new HmIDCollection();
            dependentAttributeIdsForSetRimElevation.Add(groundElevationField.Id);
            dependentAttributeIdsForSetRimElevation.Add(topElevationField.Id);

            attributeIdMap.Add(groundElevationField.Id, dependentAttributeIdsForGroundElevation);
            attributeIdMap.Add(setTopElevationField.Id, dependentAttributeIdsForSetRimElevation);

            return attributeIdMap;
        }

        /// <summary>
        /// Same rules as the manhole and catch basin maps, with fields looked up under the outfall
        /// element type id.
        /// </summary>
        private IDictionary<int, HmIDCollection> GetOutfallMap(IDomainProject project)
        {
            IDictionary<int, HmIDCollection> attributeIdMap = new Dictionary<int, HmIDCollection>();

            IField groundElevationField = project.DomainDataSet.FieldManager.DomainElementField("Physical_GroundElevation", PhysicalAlternativeID, (int)DomainElementType.OutfallElementManager);
            IField rimElevationField = project.DomainDataSet.FieldManager.DomainElementField("Physical_RimElevation", PhysicalAlternativeID, (int)DomainElementType.OutfallElementManager);
            IField setRimElevationField = project.DomainDataSet.FieldManager.DomainElementField("Physical_SetRimToGroundElevation", PhysicalAlternativeID, (int)DomainElementType.OutfallElementManager);

            HmIDCollection dependentAttributeIdsForGroundElevation = new HmIDCollection();
            dependentAttributeIdsForGroundElevation.Add(setRimElevationField.Id);
            dependentAttributeIdsForGroundElevation.Add(rimElevationField.Id);

            HmIDCollection dependentAttributeIdsForSetRimElevation = new HmIDCollection();
            dependentAttributeIdsForSetRimElevation.Add(rimElevationField.Id);

            attributeIdMap.Add(groundElevationField.Id, dependentAttributeIdsForGroundElevation);
            attributeIdMap.Add(setRimElevationField.Id, dependentAttributeIdsForSetRimElevation);

            return attributeIdMap;
        }

        /// <summary>
        /// Starts from the link map's invert entries and adds bend angle keys to that same
        /// dictionary. The design keys added later must not match any invert key, or Dictionary.Add
        /// throws. The calculated bend angle is a result field, so it is found through ResultField
        /// with NumericalEngineTypeName and the "GVFConduitResults" group.
        /// </summary>
        private IDictionary<int, HmIDCollection> GetConduitMap(IDomainProject project)
        {
            IDictionary<int, HmIDCollection> attributeIdMap = GetLinkMap(project);

            IField hasUserDefinedBendAngleField = project.DomainDataSet.FieldManager.DomainElementField("Physical_HasUserDefinedBendAngle", "Physical", "Conduit");
            IField userDefinedBendAngleField = project.DomainDataSet.FieldManager.DomainElementField("Physical_UserDefinedBendAngle", "Physical", "Conduit");
            IField calculatedBendAngleField = project.DomainDataSet.FieldManager.ResultField("GVFConduitResults_CalculatedBendAngle", NumericalEngineTypeName, "GVFConduitResults");

            // One collection instance is stored under both the has-user-defined flag and the
            // user-defined angle. Each maps to [user-defined angle, calculated angle], so changing
            // the angle itself also lists it as its own dependent.
            HmIDCollection dependentAttributeIdsForBendAngles = new HmIDCollection();
            dependentAttributeIdsForBendAngles.Add(userDefinedBendAngleField.Id);
            dependentAttributeIdsForBendAngles.Add(calculatedBendAngleField.Id);

            attributeIdMap.Add(hasUserDefinedBendAngleField.Id, dependentAttributeIdsForBendAngles);
            attributeIdMap.Add(userDefinedBendAngleField.Id, dependentAttributeIdsForBendAngles);

            // Now handle the Storm Sewer Design.
            if (project.ProjectManager.ApplicationModel.Description.HmiProduct != HmiProduct.Hammer)
            {
                // This block only runs when the application model's HmiProduct is not Hammer;
                // under Hammer the conduit map holds only the invert and bend angle rules. The
                // start and stop invert fields are used only as dependents, never as keys.
                IField hasFullDesignField = project.DomainDataSet.FieldManager.DomainElementField("Design_DesignConduit", "Design", "Conduit");
                IField startInvertField = project.DomainDataSet.FieldManager.DomainElementField("Design_DesignStartInvert", "Design", "Conduit");
                IField endInvertField = project.DomainDataSet.FieldManager.DomainElementField("Design_DesignStopInvert", "Design", "Conduit");

			    IField specifyLocalConstraintField = project.DomainDataSet.FieldManager.DomainElementField("Design_SpecifyLocalConduitConstraint", "Design", "Conduit");

			    IField minVelocityField = project.DomainDataSet.FieldManager.DomainElementField("Design_LocalMinVelocity", "Design", "Conduit");
			    IField maxVelocityField = project.DomainDataSet.FieldManager.DomainElementField("Design_LocalMaxVelocity", "Design", "Conduit");
			    IField minCoverField = project.DomainDataSet.FieldManager.DomainElementField("Design_LocalMinCover", "Design", "Conduit");
			    IField maxCoverField = project.DomainDataSet.FieldManager.DomainElementField("Design_LocalMaxCover", "Design", "Conduit");
			    IField minSlopeField = project.DomainDataSet.FieldManager.DomainElementField("Design_LocalMinSlope", "Design", "Conduit");
			    IField maxSlopeField = project.DomainDataSet.FieldManager.DomainElementField("Design_LocalMaxSlope", "Design", "Conduit");
			    IField localPerformPartFullDesignField = project.DomainDataSet.FieldManager.DomainElementField("Design_LocalPerformPartFullDesign", "Design", "Conduit");
			    IField localDesignPercentFullField = project.DomainDataSet.FieldManager.DomainElementField("Design_LocalDesignPercentFull", "Design", "Conduit");
			    IField localAllowMultipleBarrelsField = project.DomainDataSet.FieldManager.DomainElementField("Design_LocalAllowMultipleBarrels", "Design", "Conduit");
			    IField localMaxBarrelsField = project.DomainDataSet.FieldManager.DomainElementField("Design_LocalMaxBarrels", "Design", "Conduit");
			    IField localLimitSectionSizeField = project.DomainDataSet.FieldManager.DomainElementField("Design_LocalLimitSectionSize", "Design", "Conduit");
			    IField localMaxRiseField = project.DomainDataSet.FieldManager.DomainElementField("Design_LocalMaxRise", "Design", "Conduit");
			    IField localIncludeTractiveStressDesignField = project.DomainDataSet.FieldManager.DomainElementField("Design_LocalIncludeTractiveStressDesign", "Design", "Conduit");
			    IField localMinTractiveStressField = project.DomainDataSet.FieldManager.DomainElementField("Design_LocalMinTractiveStress", "Design", "Conduit");

                // If the 'Design.DesignConduit' is set to False, then all other field must change values.
                HmIDCollection dependentAttributeIdsForDesignConduit = new HmIDCollection();
                dependentAttributeIdsForDesignConduit.Add(hasFullDesignField.Id);
                dependentAttributeIdsForDesignConduit.Add(startInvertField.Id);
                dependentAttributeIdsForDesignConduit.Add(endInvertField.Id);
                dependentAttributeIdsForDesignConduit.Add(specifyLocalConstraintField.Id);
                dependentAttributeIdsForDesignConduit.Add(minVelocityField.Id);
                dependentAttributeIdsForDesignConduit.Add(maxVelocityField.Id);
                dependentAttributeIdsForDesignConduit.Add(minCoverField.Id);
                dependentAttributeIdsForDesignConduit.Add(maxCoverField.Id);
                dependentAttributeIdsForDesignConduit.Add(minSlopeField.Id);
                dependentAttributeIdsForDesignConduit.Add(maxSlopeField.Id);
                dependentAttributeIdsForDesignConduit.Add(localPerformPartFullDesignField.Id);
                dependentAttributeIdsForDesignConduit.Add(localDesignPercentFullField.Id);
                dependentAttributeIdsForDesignConduit.Add(localAllowMultipleBarrelsField.Id);
                dependentAttributeIdsForDesignConduit.Add(localMaxBarrelsField.Id);
                dependentAttributeIdsForDesignConduit.Add(localLimitSectionSizeField.Id);
                dependentAttributeIdsForDesignConduit.Add(localMaxRiseField.Id);
                dependentAttributeIdsForDesignConduit.Add(localIncludeTractiveStressDesignField.Id);
                dependentAttributeIdsForDesignConduit.Add(localMinTractiveStressField.Id);

                // When the 'SpecifyLocalConstraint' is set to True, its dependent fields must be updated.
                HmIDCollection dependentAttributeIdsForSpecifyLocalConstraint = new HmIDCollection();
                dependentAttributeIdsForSpecifyLocalConstraint.Add(specifyLocalConstraintField.Id);
                dependentAttributeIdsForSpecifyLocalConstraint.Add(minVelocityField.Id);
                dependentAttributeIdsForSpecifyLocalConstraint.Add(maxVelocityField.Id);
                dependentAttributeIdsForSpecifyLocalConstraint.Add(minCoverField.Id);
                dependentAttributeIdsForSpecifyLocalConstraint.Add(maxCoverField.Id);
                dependentAttributeIdsForSpecifyLocalConstraint.Add(minSlopeField.Id);
                dependentAttributeIdsForSpecifyLocalConstraint.Add(maxSlopeField.Id);
                dependentAttributeIdsForSpecifyLocalConstraint.Add(localPerformPartFullDesignField.Id);
                dependentAttributeIdsForSpecifyLocalConstraint.Add(localDesignPercentFullField.Id);
                dependentAttributeIdsForSpecifyLocalConstraint.Add(localAllowMultipleBarrelsField.Id);
                dependentAttributeIdsForSpecifyLocalConstraint.Add(localMaxBarrelsField.Id);
                dependentAttributeIdsForSpecifyLocalConstraint.Add(localLimitSectionSizeField.Id);
                dependentAttributeIdsForSpecifyLocalConstraint.Add(localMaxRiseField.Id);
                dependentAttributeIdsForSpecifyLocalConstraint.Add(localIncludeTractiveStressDesignField.Id);
                dependentAttributeIdsForSpecifyLocalConstraint.Add(localMinTractiveStressField.Id);

                // When the 'LocalPerformPartFullDesignField' is set to False, its dependent fields must be updated.
                HmIDCollection dependentAttributeIdsForLocalPerformPartFullDesignField = new HmIDCollection();
                dependentAttributeIdsForLocalPerformPartFullDesignField.Add(localPerformPartFullDesignField.Id);
                dependentAttributeIdsForLocalPerformPartFullDesignField.Add(localDesignPercentFullField.Id);

                // When the 'LocalAllowMultipleBarrelsField' is set to False, its dependent fields must be updated.
                HmIDCollection dependentAttributeIdsForLocalConstrainMultipleBarrels = new HmIDCollection();
                dependentAttributeIdsForLocalConstrainMultipleBarrels.Add(localAllowMultipleBarrelsField.Id);
                dependentAttributeIdsForLocalConstrainMultipleBarrels.Add(localMaxBarrelsField.Id);

                // When the 'localLimitSectionSizeField' is set to False, its dependent fields must be updated.
                HmIDCollection dependentAttributeIdsForLocalLimitSectionSizeField = new HmIDCollection();
                dependentAttributeIdsForLocalLimitSectionSizeField.Add(localLimitSectionSizeField.Id);
                dependentAttributeIdsForLocalLimitSectionSizeField.Add(localMaxRiseField.Id);

                // When the 'LocalIncludeTractiveStressDesignField' is set to True, its dependent fields must be updated.
                HmIDCollection dependentAttributeIdsForLocalIncludeTractiveStressDesignField = new HmIDCollection();
                dependentAttributeIdsForLocalIncludeTractiveStressDesignField.Add(localIncludeTractiveStressDesignField.Id);
                dependentAttributeIdsForLocalIncludeTractiveStressDesignField.Add(localMinTractiveStressField.Id);

                // Six design keys are added. Start invert, stop invert and the plain value fields
                // are never keys, so changing them alone reports no dependents.
                attributeIdMap.Add(hasFullDesignField.Id, dependentAttributeIdsForDesignConduit);
                attributeIdMap.Add(specifyLocalConstraintField.Id, dependentAttributeIdsForSpecifyLocalConstraint);
                attributeIdMap.Add(localPerformPartFullDesignField.Id, dependentAttributeIdsForLocalPerformPartFullDesignField);
                attributeIdMap.Add(localAllowMultipleBarrelsField.Id, dependentAttributeIdsForLocalConstrainMultipleBarrels);
                attributeIdMap.Add(localLimitSectionSizeField.Id, dependentAttributeIdsForLocalLimitSectionSizeField);
                attributeIdMap.Add(localIncludeTractiveStressDesignField.Id, dependentAttributeIdsForLocalIncludeTractiveStressDesignField);
            }

            return attributeIdMap;
        }

        /// <summary>
        /// Invert rules. The set-invert-to-upstream flag maps to [upstream invert], and the
        /// set-invert-to-downstream flag maps to [downstream invert]. Fields are looked up under
        /// the "Conduit" element name for both the BaseLink and Conduit cases. The caller gets a
        /// new dictionary each time, so GetConduitMap can add its entries to it without changing
        /// any other map.
        /// </summary>
        private IDictionary<int, HmIDCollection> GetLinkMap(IDomainProject project)
        {
            IDictionary<int, HmIDCollection> attributeIdMap = new Dictionary<int, HmIDCollection>();

            IField setInvertUpstreamField = project.DomainDataSet.FieldManager.DomainElementField("Physical_SetInvertToUpstream", "Physical", "Conduit");
            IField upstreamInvertField = project.DomainDataSet.FieldManager.DomainElementField("Physical_UpstreamInvert", "Physical", "Conduit");
            IField setInvertDownstreamField = project.DomainDataSet.FieldManager.DomainElementField("Physical_SetInvertToDownstream", "Physical", "Conduit");
            IField downstreamInvertField = project.DomainDataSet.FieldManager.DomainElementField("Physical_DownstreamInvert", "Physical", "Conduit");

            HmIDCollection dependentAttributeIdsForUpstreamInvert = new HmIDCollection();
            dependentAttributeIdsForUpstreamInvert.Add(upstreamInvertField.Id);

            HmIDCollection dependentAttributeIdsForDownstreamInvert = new HmIDCollection();
            dependentAttributeIdsForDownstreamInvert.Add(downstreamInvertField.Id);

            attributeIdMap.Add(setInvertUpstreamField.Id, dependentAttributeIdsForUpstreamInvert);
            attributeIdMap.Add(setInvertDownstreamField.Id, dependentAttributeIdsForDownstreamInvert);

            return attributeIdMap;
        }

        /// <summary>
        /// Wet well rules. The operating range type maps to all seven tank elevation and level
        /// fields. Each level maps to the four elevations, and each elevation maps to the three
        /// levels. The initial elevation and initial level come from the "InitialSettings" category
        /// and the rest from "Physical". Because AddDependentAttributes reads only direct entries,
        /// the two-way link between levels and elevations does not make it loop. For example, input
        /// [base elevation] gives [min level, initial level, max level].
        /// </summary>
        private IDictionary<int, HmIDCollection> GetWetWellMap(IDomainProject project)
        {
            IDictionary<int, HmIDCollection> attributeIdMap = new Dictionary<int, HmIDCollection>();

            IField operatingRangeTypeField         = project.DomainDataSet.FieldManager.DomainElementField("OperatingRangeType",               "Physical", "WetWell");
            IField tankBaseElevationField          = project.DomainDataSet.FieldManager.DomainElementField("Physical_TankBaseElevation",        "Physical", "WetWell");
            IField tankMinimumElevationField       = project.DomainDataSet.FieldManager.DomainElementField("Physical_TankMinimumElevation",     "Physical", "WetWell");
            IField tankInitialElevationField       = project.DomainDataSet.FieldManager.DomainElementField("InitialSettings_TankInitialElevation", "InitialSettings", "WetWell");
            IField tankMaximumElevationField       = project.DomainDataSet.FieldManager.DomainElementField("Physical_TankMaximumElevation",     "Physical", "WetWell");
            IField tankMinimumLevelField           = project.DomainDataSet.FieldManager.DomainElementField("Physical_TankMinimumLevel",         "Physical", "WetWell");
            IField tankInitialLevelField           = project.DomainDataSet.FieldManager.DomainElementField("InitialSettings_TankInitialLevel",  "InitialSettings", "WetWell");
            IField tankMaximumLevelField           = project.DomainDataSet.FieldManager.DomainElementField("Physical_TankMaximumLevel",         "Physical", "WetWell");

            HmIDCollection elevationDependentAttributeIDs = new HmIDCollection();
            elevationDependentAttributeIDs.Add(tankBaseElevationField.Id);
            elevationDependentAttributeIDs.Add(tankMinimumElevationField.Id);
            elevationDependentAttributeIDs.Add(tankInitialElevationField.Id);
            elevationDependentAttributeIDs.Add(tankMaximumElevationField.Id);
            elevationDependentAttributeIDs.Add(tankMinimumLevelField.Id);
            elevationDependentAttributeIDs.Add(tankInitialLevelField.Id);
            elevationDependentAttributeIDs.Add(tankMaximumLevelField.Id);

            HmIDCollection levelDependentAttributeIDs = new HmIDCollection();
            levelDependentAttributeIDs.Add(tankMinimumLevelField.Id);
            levelDependentAttributeIDs.Add(tankInitialLevelField.Id);
            levelDependentAttributeIDs.Add(tankMaximumLevelField.Id);

            // Despite its name, this collection holds only the four elevation fields; it is shared
            // by the three level keys below.
            HmIDCollection elevationAndLevelDependentAttributeIDs = new HmIDCollection();
            elevationAndLevelDependentAttributeIDs.Add(tankBaseElevationField.Id);
            elevationAndLevelDependentAttributeIDs.Add(tankMinimumElevationField.Id);
            elevationAndLevelDependentAttributeIDs.Add(tankInitialElevationField.Id);
            elevationAndLevelDependentAttributeIDs.Add(tankMaximumElevationField.Id);

            // Shared instances are stored under several keys, so changing one collection after it
            // is added would change the dependents of every key that holds it.
            attributeIdMap.Add(operatingRangeTypeField.Id, elevationDependentAttributeIDs);

            attributeIdMap.Add(tankMinimumLevelField.Id, elevationAndLevelDependentAttributeIDs);
            attributeIdMap.Add(tankInitialLevelField.Id, elevationAndLevelDependentAttributeIDs);
            attributeIdMap.Add(tankMaximumLevelField.Id, elevationAndLevelDependentAttributeIDs);

            // The base elevation has no matching level field, but it maps to the same three levels
            // as the other elevations.
            attributeIdMap.Add(tankBaseElevationField.Id, levelDependentAttributeIDs);
            attributeIdMap.Add(tankMinimumElevationField.Id, levelDependentAttributeIDs);
            attributeIdMap.Add(tankInitialElevationField.Id, levelDependentAttributeIDs);
            attributeIdMap.Add(tankMaximumElevationField.Id, levelDependentAttributeIDs);
            

            return attributeIdMap;
        }

        /// <summary>
        /// The standard pump definition id maps to seven engine result fields: the derived pump
        /// definition type and six design, shutoff, operating and extended values from the
        /// "IdahoPumpDefinitionData" group. All seven are found with ResultField under
        /// NumericalEngineTypeName, so a different engine name gives different fields.
        /// </summary>
        private IDictionary<int, HmIDCollection> GetStandardPumpMap(IDomainProject project)
        {
            IDictionary<int, HmIDCollection> attributeIdMap = new Dictionary<int, HmIDCollection>();

            IField definitionIDField       = project.DomainDataSet.FieldManager.DomainElementField("Physical_PumpDefinitionID", "Physical", "StandardPump");

            IField pumpDefinitionType      = project.DomainDataSet.FieldManager.ResultField("PumpDefinitionType",                       NumericalEngineTypeName, "DerivedPumpResults");
            IField designFlowField         = project.DomainDataSet.FieldManager.ResultField("IdahoPumpDefinitionData_DesignFlow",       NumericalEngineTypeName, "IdahoPumpDefinitionData");
            IField shutoffHeadField        = project.DomainDataSet.FieldManager.ResultField("IdahoPumpDefinitionData_ShutoffHead",      NumericalEngineTypeName, "IdahoPumpDefinitionData");
            IField designHeadField         = project.DomainDataSet.FieldManager.ResultField("IdahoPumpDefinitionData_DesignHead",       NumericalEngineTypeName, "IdahoPumpDefinitionData");
            IField maxOperatingHeadField   = project.DomainDataSet.FieldManager.ResultField("IdahoPumpDefinitionData_MaxOperatingHead",  NumericalEngineTypeName, "IdahoPumpDefinitionData");
            IField maxOperatingFlowField   = project.DomainDataSet.FieldManager.ResultField("IdahoPumpDefinitionData_MaxOperatingFlow",  NumericalEngineTypeName, "IdahoPumpDefinitionData");
            IField maxExtendedFlowField     = project.DomainDataSet.FieldManager.ResultField("IdahoPumpDefinitionData_MaxExtendedFlow",    NumericalEngineTypeName, "IdahoPumpDefinitionData");
            
            HmIDCollection definitionIDDependentAttributeIDs = new HmIDCollection();
            definitionIDDependentAttributeIDs.Add(pumpDefinitionType.Id);
            definitionIDDependentAttributeIDs.Add(designFlowField.Id);
            definitionIDDependentAttributeIDs.Add(shutoffHeadField.Id);
            definitionIDDependentAttributeIDs.Add(designHeadField.Id);
            definitionIDDependentAttributeIDs.Add(maxOperatingHeadField.Id);
            definitionIDDependentAttributeIDs.Add(maxOperatingFlowField.Id);
            definitionIDDependentAttributeIDs.Add(maxExtendedFlowField.Id);
            
            attributeIdMap.Add(definitionIDField.Id, definitionIDDependentAttributeIDs);
            
            return attributeIdMap;
        }

        /// <summary>
        /// Same seven result dependents as the standard pump map, but the source field is
        /// "Physical_VspbDefinition" of the "VariableSpeedPumpBattery" element.
        /// </summary>
        private IDictionary<int, HmIDCollection> GetVSPBMap(IDomainProject project)
        {
            IDictionary<int, HmIDCollection> attributeIdMap = new Dictionary<int, HmIDCollection>();

            IField definitionIDField       = project.DomainDataSet.FieldManager.DomainElementField("Physical_VspbDefinition", "Physical", "VariableSpeedPumpBattery");

            IField pumpDefinitionType      = project.DomainDataSet.FieldManager.ResultField("PumpDefinitionType",                       NumericalEngineTypeName, "DerivedPumpResults");
            IField designFlowField         = project.DomainDataSet.FieldManager.ResultField("IdahoPumpDefinitionData_DesignFlow",       NumericalEngineTypeName, "IdahoPumpDefinitionData");
            IField shutoffHeadField        = project.DomainDataSet.FieldManager.ResultField("IdahoPumpDefinitionData_ShutoffHead",      NumericalEngineTypeName, "IdahoPumpDefinitionData");
            IField designHeadField         = project.DomainDataSet.FieldManager.ResultField("IdahoPumpDefinitionData_DesignHead",       NumericalEngineTypeName, "IdahoPumpDefinitionData");
            IField maxOperatingHeadField   = project.DomainDataSet.FieldManager.ResultField("IdahoPumpDefinitionData_MaxOperatingHead",  NumericalEngineTypeName, "IdahoPumpDefinitionData");
            IField maxOperatingFlowField   = project.DomainDataSet.FieldManager.ResultField("IdahoPumpDefinitionData_MaxOperatingFlow",  NumericalEngineTypeName, "IdahoPumpDefinitionData");
            IField maxExtendedFlowField     = project.DomainDataSet.FieldManager.ResultField("IdahoPumpDefinitionData_MaxExtendedFlow",    NumericalEngineTypeName, "IdahoPumpDefinitionData");

            HmIDCollection definitionIDDependentAttributeIDs = new HmIDCollection();
            definitionIDDependentAttributeIDs.Add(pumpDefinitionType.Id);
            definitionIDDependentAttributeIDs.Add(designFlowField.Id);
            definitionIDDependentAttributeIDs.Add(shutoffHeadField.Id);
            definitionIDDependentAttributeIDs.Add(designHeadField.Id);
            definitionIDDependentAttributeIDs.Add(maxOperatingHeadField.Id);
            definitionIDDependentAttributeIDs.Add(maxOperatingFlowField.Id);
            definitionIDDependentAttributeIDs.Add(maxExtendedFlowField.Id);
            
            attributeIdMap.Add(definitionIDField.Id, definitionIDDependentAttributeIDs);
            
            return attributeIdMap;
        }
        /// <summary>
        /// Now it is set to read-only.
        /// </summary>
        private string NumericalEngineTypeName
		{
            // Returns the name passed to the constructor unchanged; there is no setter, so the
            // value stays the same for the life of the instance.
            get
            {
                return m_stringNumericalEngineTypeName;
            }
		}
	}
}

using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.Contours
{
    /// <summary>
    /// The cross section contour element type has the specific functionality to determine
    /// the cross section invert elevation. Only trapezoidal cross sections are used.
    /// </summary>
    public class CrossSectionContouringElementType : ContourElementTypeBase
    {
        #region Public Methods
        /// <summary>
        /// Only cross sections whose type value is 0 contribute invert elevation points. Every
        /// other field falls through to the base class.
        /// </summary>
        public CrossSectionContouringElementType(IDomainDataSet domainDataSet)
            : base((int)DomainElementType.CrossSectionNodeElementManager, domainDataSet)
        {
        }

        public override void GetTinPoints(IDomainField domainField, int scenarioId, IHmIDToDoubleDictionary fieldValues,
                                          IHmIDToObjectDictionary selectionSetElementIds, ref IList tinPoints)
        {
            // The passed field values are ignored for invert elevation. Points are rebuilt from
            // the physical alternative of the given scenario and limited to trapezoidal sections.
            if (domainField.Name == "Physical_InvertElevation")
            {
                GetTinPointsForInvertElevation(scenarioId, selectionSetElementIds, ref tinPoints);
            }
            else
            {
                // Other fields use the caller's values and selection unchanged.
                base.GetTinPoints(domainField, scenarioId, fieldValues, selectionSetElementIds, ref tinPoints);
            }
        }

        /// <summary>
        /// Overridden so it can use a different cache key for the elevation field
        /// </summary>
        public override bool GetMinAndMax(IDomainField domainField, out double min, out double max, bool estimate)
        {
            // The range is taken from the element-level field of the same name. Keep this in step
            // with GetTinPoints so the range covers the same values as the points.
            if (domainField.Name == "Physical_InvertElevation")
            {
                IDomainField physicalField = (IDomainField) DomainDataSet.FieldManager.DomainElementField("Physical_InvertElevation",
                    (int)AlternativeType.PhysicalAlternative, ElementTypeID);
                return base.GetMinAndMax(physicalField, out min, out max, estimate);
            }
            return base.GetMinAndMax(domainField, out min, out max, estimate);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Builds the TIN points from the invert elevations of the trapezoidal cross sections.
        /// </summary>
        /// <param name="scenarioId"></param>
        /// <param name="selectionSetElementIds"></param>
        /// <param name="tinPoints"></param>
        private void GetTinPointsForInvertElevation(int scenarioId, IHmIDToObjectDictionary selectionSetElementIds, ref IList tinPoints)
        {
            // The cast assumes scenarioId names a scenario in this data set.
            IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioId);
            int physicalAlternativeId = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);

            // Filled by GetCrossSectionIdsByType. Its values are null, and only the keys are used,
            // as a set.
            IHmIDToObjectDictionary trapazoidalCrossSectionIds;
            GetCrossSectionIdsByType(physicalAlternativeId, selectionSetElementIds, out trapazoidalCrossSectionIds);

            //Retrieve the invert elevation field and get its values

            IAlternativeField invertElevationField = (IAlternativeField)DomainDataSet.FieldManager.AlternativeField("Physical_InvertElevation",
                (int)AlternativeType.PhysicalAlternative, ElementTypeID, physicalAlternativeId);
            IHmIDToDoubleDictionary invertElevationValues = (IHmIDToDoubleDictionary)invertElevationField.GetValues();

            //Use the base class to build the TIN
            base.GetTinPoints((IDomainField)invertElevationField, scenarioId, invertElevationValues, trapazoidalCrossSectionIds, ref tinPoints);
        }

        /// <summary>
        /// Note: The cross section type enum is not available here, so the trapezoidal type value is hardcoded.
        /// </summary>
        /// <param name="physicalAlternativeId"></param>
        /// <param name="selectionSetElementIds"></param>
        /// <param name="trapazoidalCrossSections"></param>
        private void GetCrossSectionIdsByType(int physicalAlternativeId, IHmIDToObjectDictionary selectionSetElementIds, out IHmIDToObjectDictionary trapazoidalCrossSections)
        {
            IAlternativeField crossSectionTypeField = (IAlternativeField)DomainDataSet.FieldManager.AlternativeField("CxDataType",
                (int)AlternativeType.PhysicalAlternative, ElementTypeID, physicalAlternativeId);
            IHmIDToObjectDictionary crossSectionType = (IHmIDToObjectDictionary)crossSectionTypeField.GetValues();

            // Sized for every cross section, which is the upper bound on how many can pass the
            // filter.
            trapazoidalCrossSections = new HmIDToObjectHashtable(crossSectionType.Count);

            IHmIDToObjectDictionaryEnumerator hmidDictEN = crossSectionType.GetEnumerator();
            while (hmidDictEN.MoveNext())
            {
                int cxId = hmidDictEN.Int32Key;
                // A null selection means every cross section is a candidate.
                if (selectionSetElementIds == null || selectionSetElementIds.Contains(cxId))
                {
                    // Unboxing throws if the stored type value is not a boxed int. Value 0 is
                    // taken as trapezoidal, per the note above.
                    if ((int)crossSectionType[cxId] == 0)
                    {
                        // The value is null because only the key is read later.
                        trapazoidalCrossSections.Add(cxId, null);
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// The Junction chamber contour element type uses the physical invert elevation
    /// of the junction chambers.
    /// </summary>
    public class JunctionChamberContouringElementType : ContourElementTypeBase
    {
        #region Public Methods
        public JunctionChamberContouringElementType(IDomainDataSet domainDataSet)
            : base((int)DomainElementType.JunctionChamberElementManager, domainDataSet)
        {
        }

        public override void GetTinPoints(IDomainField domainField, int scenarioId, IHmIDToDoubleDictionary fieldValues,
                                          IHmIDToObjectDictionary selectionSetElementIds, ref IList tinPoints)
        {
            // The passed field values are ignored here. Values are read from the scenario's
            // physical alternative, and the caller's selection is passed through unfiltered.
            if (domainField.Name == "Physical_InvertElevation")
            {
                IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioId);
                int physicalAlternativeId = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);

                IAlternativeField invertElevationField = (IAlternativeField)DomainDataSet.FieldManager.AlternativeField(
                    "Physical_InvertElevation", (int)AlternativeType.PhysicalAlternative, base.ElementTypeID,
                    physicalAlternativeId);
                IHmIDToDoubleDictionary invertElevationValues = (IHmIDToDoubleDictionary)invertElevationField.GetValues();

                // The alternative field is handed to the base class, so the points carry the
                // physical alternative's values for this scenario.
                base.GetTinPoints((IDomainField)invertElevationField, scenarioId, invertElevationValues, selectionSetElementIds, ref tinPoints);
            }
            else
            {
                base.GetTinPoints(domainField, scenarioId, fieldValues, selectionSetElementIds, ref tinPoints);
            }
        }

        /// <summary>
        /// Overridden so it can use a different cache key for the elevation field
        /// </summary>
        public override bool GetMinAndMax(IDomainField domainField, out double min, out double max, bool estimate)
        {
            IDomainField fieldToCompute = domainField;
            // Keep this field name in step with GetTinPoints so the range matches the points.
            if (domainField.Name == "Physical_InvertElevation")
            {
                fieldToCompute = (IDomainField)DomainDataSet.FieldManager.DomainElementField("Physical_InvertElevation",
                    (int)AlternativeType.PhysicalAlternative, base.ElementTypeID);
            }

            return base.GetMinAndMax(fieldToCompute, out min, out max, estimate);
        }
        #endregion
    }

    /// <summary>
    /// The Outfall contour element type has the specific functionality to determine
    /// the outfall invert elevation based on the physical invert elevation field.
    /// </summary>
    public class OutfallContouringElementType : ContourElementTypeBase
    {
        #region Public Methods
        public OutfallContouringElementType(IDomainDataSet domainDataSet)
            : base((int)DomainElementType.OutfallElementManager, domainDataSet)
        {
        }

        public override void GetTinPoints(IDomainField domainField, int scenarioId, IHmIDToDoubleDictionary fieldValues,
                                          IHmIDToObjectDictionary selectionSetElementIds, ref IList tinPoints)
        {
            // The same substitution as the junction chamber: the caller's values give way to those
            // of the scenario's physical alternative.
            if (domainField.Name == "Physical_InvertElevation")
            {
                //Get the base elevation field and its values and use the base class to build the TIN
                IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioId);
                int physicalAlternativeId = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);

                IAlternativeField baseElevationField = (IAlternativeField)DomainDataSet.FieldManager.AlternativeField(
                    "Physical_InvertElevation", (int)AlternativeType.PhysicalAlternative, base.ElementTypeID,
                    physicalAlternativeId);
                IHmIDToDoubleDictionary tankBaseElevationValues = (IHmIDToDoubleDictionary)baseElevationField.GetValues();

                // The values hold outfall invert elevations, whatever the variable is called.
                base.GetTinPoints((IDomainField)baseElevationField, scenarioId, tankBaseElevationValues, selectionSetElementIds, ref tinPoints);
            }
            else
            {
                base.GetTinPoints(domainField, scenarioId, fieldValues, selectionSetElementIds, ref tinPoints);
            }
        }

        public override bool GetMinAndMax(IDomainField domainField, out double min, out double max, bool estimate)
        {
            IDomainField fieldToCompute = domainField;
            // Keep this field name in step with GetTinPoints so the range matches the points.
            if (domainField.Name == "Physical_InvertElevation")
            {
                fieldToCompute = (IDomainField)DomainDataSet.FieldManager.DomainElementField("Physical_InvertElevation",
                    (int)AlternativeType.PhysicalAlternative, base.ElementTypeID);
            }
            return base.GetMinAndMax(fieldToCompute, out min, out max, estimate);
        }
        #endregion
    }

    /// <summary>
    /// The PressureJunction contour element type has the specific functionality to determine
    /// the pressure junction elevation. The pressure junction elevation field is used
    /// in place of the invert elevation.
    /// </summary>
    public class PressureJunctionContouringElementType : ContourElementTypeBase
    {
        #region Public Methods
        public PressureJunctionContouringElementType(IDomainDataSet domainDataSet)
            : base((int)DomainElementType.PressureJunctionElementManager, domainDataSet)
        {
        }

        public override void GetTinPoints(IDomainField domainField, int scenarioId, IHmIDToDoubleDictionary fieldValues,
                                          IHmIDToObjectDictionary selectionSetElementIds, ref IList tinPoints)
        {
            // Invert elevation requests are answered with the pressure junction elevation field,
            // read from the scenario's physical alternative.
            if (domainField.Name == "Physical_InvertElevation")
            {
                IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioId);
                int physicalAlternativeId = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);

                IAlternativeField invertElevationField = (IAlternativeField)DomainDataSet.FieldManager.AlternativeField(
                    "Physical_PressureJunctionElevation", (int)AlternativeType.PhysicalAlternative,
                    base.ElementTypeID, physicalAlternativeId);
                IHmIDToDoubleDictionary invertElevationValues = (IHmIDToDoubleDictionary)invertElevationField.GetValues();

                base.GetTinPoints((IDomainField)invertElevationField, scenarioId, invertElevationValues, selectionSetElementIds, ref tinPoints);
            }
            else
            {
                base.GetTinPoints(domainField, scenarioId, fieldValues, selectionSetElementIds, ref tinPoints);
            }
        }

        /// <summary>
        /// Overridden so it can use a different cache key for the elevation field
        /// </summary>
        public override bool GetMinAndMax(IDomainField domainField, out double min, out double max, bool estimate)
        {
            IDomainField fieldToCompute = domainField;
            // The range uses the same substitute field as the points. Changing one without the
            // other would give a range that does not cover the plotted values.
            if (domainField.Name == "Physical_InvertElevation")
            {
                fieldToCompute = (IDomainField)DomainDataSet.FieldManager.DomainElementField("Physical_PressureJunctionElevation",
                    (int)AlternativeType.PhysicalAlternative, base.ElementTypeID);
            }

            return base.GetMinAndMax(fieldToCompute, out min, out max, estimate);
        }
        #endregion
    }

    /// <summary>
    /// The Pump contour element type has the specific functionality to determine
    /// the pump invert elevation based on either the invert elevation field
    /// or the calculated Hydraulic Grade.
    /// </summary>
    public class PumpContouringElementType : ContourElementTypeBase
    {
        #region Public Methods
        public PumpContouringElementType(IDomainDataSet domainDataSet)
            : base((int)DomainElementType.PumpElementManager, domainDataSet)
        {
        }

        public override void GetTinPoints(IDomainField domainField, int scenarioId, IHmIDToDoubleDictionary fieldValues,
                                          IHmIDToObjectDictionary selectionSetElementIds, ref IList tinPoints)
        {
            // Invert elevation comes from the scenario's physical alternative, like the other node
            // types.
            if (domainField.Name == "Physical_InvertElevation")
            {
                //Get the base elevation field and its values and use the base class to build the TIN
                IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioId);
                int physicalAlternativeId = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);

                IAlternativeField baseElevationField = (IAlternativeField)DomainDataSet.FieldManager.AlternativeField(
                    "Physical_InvertElevation", (int)AlternativeType.PhysicalAlternative, base.ElementTypeID,
                    physicalAlternativeId);
                IHmIDToDoubleDictionary tankBaseElevationValues = (IHmIDToDoubleDictionary)baseElevationField.GetValues();

                base.GetTinPoints((IDomainField)baseElevationField, scenarioId, tankBaseElevationValues, selectionSetElementIds, ref tinPoints);
            }
            else if (domainField.Name == "BasicHydraulicGradeResults_HydraulicGrade")
            {
                //Need to retrieve the resulting RENDATIA value only and not take base elevation
                //into account like tanks do.
                //We will cheat a little bit and retrieve the pump's downstream head because it
                //is almost the same.
                IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioId);
                // The downstream head result stands in for the hydraulic grade. The engine name
                // comes from the scenario's active numerical engine for PumpResults.
                IDomainField downstreamHeadResultField = (IDomainField)base.DomainElementManager.ResultField(
                    "PumpResults_DownstreamHead", scenario.GetActiveNumericalEngineTypeName("PumpResults"),
                    "PumpResults");
                // The result values are read without the scenario in the call. The same field
                // instance must therefore already refer to the scenario's results.
                IHmIDToDoubleDictionary downstreamHeadResultFieldValues = (IHmIDToDoubleDictionary)downstreamHeadResultField.GetValues();
                base.GetTinPoints(downstreamHeadResultField, scenarioId, downstreamHeadResultFieldValues, selectionSetElementIds, ref tinPoints);
            }
            else
            {
                base.GetTinPoints(domainField, scenarioId, fieldValues, selectionSetElementIds, ref tinPoints);
            }
        }

        public override bool GetMinAndMax(IDomainField domainField, out double min, out double max, bool estimate)
        {
            IDomainField fieldToCompute = domainField;
            if (domainField.Name == "Physical_InvertElevation")
            {
                fieldToCompute = (IDomainField)DomainDataSet.FieldManager.DomainElementField("Physical_InvertElevation",
                    (int)AlternativeType.PhysicalAlternative, base.ElementTypeID);
            }
            else if (domainField.Name == "BasicHydraulicGradeResults_HydraulicGrade")
            {
                // This is the same downstream head result as the points. It is looked up without
                // an engine name because no scenario is passed to this method.
                fieldToCompute = (IDomainField)DomainElementManager.ResultField("PumpResults_DownstreamHead",
                    "PumpResults");
            }

            return base.GetMinAndMax(fieldToCompute, out min, out max, estimate);
        }
        #endregion
    }

    /// <summary>
    /// The Wet well contour element type has the specific functionality to determine
    /// the wet well invert elevation from a wet well position.
    /// </summary>
    public class WetWellContouringElementType : ContourElementTypeBase
    {
        #region Public Methods
        public WetWellContouringElementType(IDomainDataSet domainDataSet)
            : base((int)DomainElementType.WetWellElementManager, domainDataSet)
        {
        }

        /// <summary>
        /// Note: This uses the base tank elevation to represent Invert Elevation
        /// </summary>
        /// <param name="domainField"></param>
        /// <param name="scenarioId"></param>
        /// <param name="fieldValues"></param>
        /// <param name="selectionSetElementIds"></param>
        /// <param name="tinPoints"></param>
        public override void GetTinPoints(IDomainField domainField, int scenarioId, IHmIDToDoubleDictionary fieldValues,
                                          IHmIDToObjectDictionary selectionSetElementIds, ref IList tinPoints)
        {
            // Wet well invert requests use the tank base elevation from the scenario's physical
            // alternative.
            if (domainField.Name == "Physical_InvertElevation")
            {
                IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioId);
                int physicalAlternativeId = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);

                IAlternativeField tankBaseElevationField = (IAlternativeField)DomainDataSet.FieldManager.AlternativeField(
                    "Physical_TankBaseElevation", (int)AlternativeType.PhysicalAlternative, base.ElementTypeID,
                    physicalAlternativeId);
                IHmIDToDoubleDictionary tankBaseElevationValues = (IHmIDToDoubleDictionary)tankBaseElevationField.GetValues();

                base.GetTinPoints((IDomainField)tankBaseElevationField, scenarioId, tankBaseElevationValues, selectionSetElementIds, ref tinPoints);
            }
            else
            {
                // Every other field, including results, uses the caller's values unchanged.
                base.GetTinPoints(domainField, scenarioId, fieldValues, selectionSetElementIds, ref tinPoints);
            }
        }

        /// <summary>
        /// Overridden so it can use a different cache key for the elevation field
        /// </summary>
        public override bool GetMinAndMax(IDomainField domainField, out double min, out double max, bool estimate)
        {
            IDomainField fieldToCompute = domainField;
            // Keep this field name in step with GetTinPoints so the range covers the tank base
            // elevations plotted as points.
            if (domainField.Name == "Physical_InvertElevation")
            {
                fieldToCompute = (IDomainField)DomainDataSet.FieldManager.DomainElementField("Physical_TankBaseElevation",
                    (int)AlternativeType.PhysicalAlternative, base.ElementTypeID);
            }
            return base.GetMinAndMax(fieldToCompute, out min, out max, estimate);
        }
        #endregion
    }
}

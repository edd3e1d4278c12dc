/*
 * Turns node elements from the engine input into GVFManhole nodes, each paired with one GVFInlet,
 * and appends them to lists the caller supplies. Four readers cover manholes, property
 * connections, cross sections and junction chambers. Each one looks up per-element values in
 * id-keyed maps and dictionaries held by the class, checks elevations through ManholeValidation,
 * and fills the inlet with rational-method data when the node appears in NodeIdCMap. The
 * m_boolManholeDWFAdded flag is shared by the manhole and property-connection readers, so the
 * dry-weather-flow warning is raised at most once while the flag stays set. A last method fills
 * catalog inlet geometry by inlet type, and empty virtual hooks let derived readers add extended
 * data.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.StormSewer;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.Melrevik.Validation;

namespace Syrofen.Calculations.Melrevik
{
    public partial class MelrevikManholeDataReader : MelrevikElementDataReaderBase, IGravitySurfaceStructureDataReader, IGravityStructureDataReader, IGravityNodeDataReader, INodeDataReader, IElementDataReader, IDisposable, ICrossSectionDataReader, IHeadwallCrossSectionDataReader
    {
        #region Protected Methods
        #region Read
        /// <summary>
        /// Builds one manhole node and one inlet for each id returned for this element type. Each
        /// pair is added to nodeList and inletList in the same iteration, so the two lists stay
        /// aligned in element order.
        /// </summary>
        protected void ReadManholeData(ArrayList nodeList, ArrayList inletList, bool isValidating)
        {
            // Labels are fetched once as an id-keyed dictionary, so the loop below does lookups
            // instead of reading the field per element.
            IField labelField = ManholeElementManager.DomainElementField("Label");
            IDictionary labelDictionary = labelField.GetValues();

            // The bolted-cover flag comes from the physical alternative. It decides below whether
            // a rim lower than the ground is raised.
            IField boltedCoverField = GetAlternativeField("Physical_IsBolted", AlternativeType.PhysicalAlternative, DomainElementType.ManholeElementManager);
            IDictionary boltedCoverDictionary = boltedCoverField.GetValues();

            HmIDCollection physicalManholeIdCollection = EngineInput.GetElementIDs(ModelingElementType.DomainElement, 1);

            for (int i = 0; i < physicalManholeIdCollection.Count; i++)
            {
                int physicalManholeHMiID = physicalManholeIdCollection[i];

                // Each element gets a fresh node from the NewManhole factory. Nothing is reused
                // between iterations.
                GVFManhole manhole = NewManhole();

                manhole.HmiID = physicalManholeHMiID;
                manhole.Label = (string)labelDictionary[physicalManholeHMiID];

                manhole.InvertElevation = (double)PhysicalNodeInvertElevationMap[physicalManholeHMiID];

                // This local keeps the rim as the element defines it. The validation call below
                // receives this value, not the rim that may have been raised to ground.
                double rimElevation = 0;

                // With set-rim-to-ground on, rim and ground are the same map value. Otherwise the
                // rim comes from the structure's own rim elevation.
                if ((bool)GravityStructureSetRimToGroundMap[physicalManholeHMiID])
                    rimElevation = (double)GravityNodeGroundElevationMap[physicalManholeHMiID];
                else
                    rimElevation = (double)GravityStructureRimElevationMap[physicalManholeHMiID];
                
                manhole.RimElevation = rimElevation;
                manhole.GroundElevation = (double)GravityNodeGroundElevationMap[physicalManholeHMiID];
                manhole.BoltedCover = (bool)boltedCoverDictionary[physicalManholeHMiID];

                // An unbolted cover cannot sit below ground, so the rim is lifted to ground with a
                // warning. For example, rim 100.0 and ground 101.5 give a rim of 101.5. A bolted
                // cover keeps 100.0.
                if (!manhole.BoltedCover && manhole.GroundElevation > manhole.RimElevation)
                {
                    manhole.RimElevation = manhole.GroundElevation;
                    ManholeValidation.CreateUserNotification(NotificationLevel.Warning, physicalManholeHMiID, "RimElavationWarning", isValidating);
                }

                // Elevations are checked per element. The isValidating flag is passed through to
                // every notification in these readers.
                ManholeValidation.ValidateElevations(physicalManholeHMiID, manhole.InvertElevation, rimElevation, isValidating);

                // Headloss and coordinates are read onto the node before diameter and extended
                // data are set.
                ReadNodeHeadloss(manhole, physicalManholeHMiID, isValidating);

                ReadManholeCoordinates(manhole);

                // The diameter comes back as the return value, and the cross-sectional area
                // arrives through the out parameter, which starts at 0.0.
                double crossSectionalArea = 0.0;
                manhole.Diameter = ReadManholeGravityStructureDiameter(physicalManholeHMiID, isValidating, out crossSectionalArea);
                manhole.CrossSectionalArea = crossSectionalArea;

                // In this class the hook does nothing. A derived reader can override it to add its
                // own per-manhole data.
                ReadExtendedManholeData(manhole);

                // Local constraints are set only for dynamic GVF calculations. Other calculation
                // types leave the node without them.
                if (this.EngineDataReader.GvfCalculationType == GVFCalculationType.Dynamic)
                {
                    SetNodeLocalConstraint(manhole, isValidating);
                }

                // Create Inlets (Manhole Inlets)

                double knownFlow = (double)KnownFlowMap[physicalManholeHMiID];

                // The sanitary load count is read per element from the SanitaryLoading field set.
                // It is used only to decide on the warning below.
                IField sanitaryLoadsCountField = ManholeElementManager.DomainElementField("SanitaryLoadsCount", "SanitaryLoading");
                int sanLoadsCount = (int)sanitaryLoadsCountField.GetValue(physicalManholeHMiID);  // When no load, count = 0

                // Dry-weather loads are not applied to manholes, and the user is told once rather
                // than per manhole. After the first hit the flag suppresses later warnings, and id
                // -1 ties the notice to no element.
                if (sanLoadsCount > 0 && !m_boolManholeDWFAdded)
                {
                    ManholeValidation.CreateUserNotification(NotificationLevel.Warning, -1, MessageKeys.DWFNotAppliedToManhole.ToString(), isValidating);
                    m_boolManholeDWFAdded = true;
                }

                // Every manhole gets an inlet. HmiID stays -1 unless rational data or a positive
                // flow below ties the inlet to the node.
                GVFInlet inlet = NewInlet();

                inlet.HmiID = -1;

                // This is used for holding additional flows added to collection based on hyetograph
                double totalAdditionalFlow = 0;

                // The wet-weather flow for this element is loaded with the same numeric type code
                // used to list the elements. Its result seeds the total additional flow.
                inlet.FlowTotalLocalInflowCollection = loadWWFForElement(physicalManholeHMiID, 1, isValidating);

                totalAdditionalFlow += inlet.FlowTotalLocalInflowCollection;


                // Membership in NodeIdCMap decides whether rational-method data (C, area, Tc)
                // exists for the node. All the Tc, area and C maps below are indexed with the same
                // id.
                if (NodeIdCMap.Contains(physicalManholeHMiID))
                {

                    inlet.HmiID = physicalManholeHMiID;
                    inlet.aInletMethod = InletMethod.ManualInput;
                    inlet.PercentCapacity = 100;
                    inlet.InletTc = (double)NodeIdTcMap[physicalManholeHMiID];
                    inlet.InletArea = (double)NodeIdAreaMap[physicalManholeHMiID];
                    inlet.InletRationaC = (double)NodeIdCMap[physicalManholeHMiID];
                    // The maximum rational flow is optional. Without an entry, the inlet keeps
                    // whatever value NewInlet gave it.
                    if (NodeIdInletMaxRationalFlowMap.Contains(physicalManholeHMiID))
                        inlet.InletMaxRationaFlow = (double)NodeIdInletMaxRationalFlowMap[physicalManholeHMiID];
                    inlet.InletRunoffMethodType = (int)NodeIdRunoffMethodTypeMap[physicalManholeHMiID];


                    
                    // Check for extended manhole data (most will not have this data)
                    object[] args = new object[]
                    {
                        inlet.InletRationaC,
                        inlet.InletArea
                    }; // args

                    // Extended data is applied only when the runoff method is neither 0 nor 4.
                    // The method is the node's, read from the runoff method map above.
                    if (inlet.InletRunoffMethodType != 0 && inlet.InletRunoffMethodType != 4)
                        SetExtendedManholeData(manhole, args);

                    // The inlet's CA is area times C, for example 2.0 × 0.6 = 1.2, and the system
                    // CA starts at that same value.
                    inlet.TotalInletCA = inlet.InletArea * inlet.InletRationaC;
                    inlet.SystemCA = inlet.TotalInletCA;

                    // wet weather hydrographs are added in collection when C value is available.
                    totalAdditionalFlow += LoadCatchmentWWFixedFlow(isValidating, physicalManholeHMiID);

                }

                // A positive known flow or additional flow makes the inlet a manual-input inlet
                // even without rational data. HmiID is set here too, so a flow-only inlet is still
                // tied to the node.
                if (knownFlow > 0 || totalAdditionalFlow > 0)
                {
                    inlet.aInletMethod = InletMethod.ManualInput;
                    inlet.PercentCapacity = 100;

                    inlet.InletKnownFlow = knownFlow;
                    inlet.InletAdditionalFlow = totalAdditionalFlow;

                    // FlowLocalIn carries the sum, for example known 0.5 plus additional 0.3 gives
                    // 0.8.
                    inlet.FlowLocalIn = knownFlow + totalAdditionalFlow; // This is for backward compatibility
                    
                    inlet.HmiID = physicalManholeHMiID;
                }

                // The inlet takes the node's label whether or not it carries any flow.
                inlet.Label = manhole.Label;
                inletList.Add(inlet);

                nodeList.Add(manhole);
            }
        }

        /// <summary>
        /// Returns the user-defined gutter length when the gutter's flag asks for it. Otherwise it
        /// returns the length scaled from the drawn geometry. Both values are read per gutter id.
        /// </summary>
        protected double GetBypassGutterLength(int gutterID)
        {
            double returnLength;

            if ((bool)IsUserDefinedGutterLength.GetValue(gutterID))
                returnLength = (double)UserDefinedGutterLength.GetValue(gutterID);
            else
                returnLength = (double)HMIGeometryScaledGutterLength.GetValue(gutterID);

            return returnLength;
        }

        /// <summary>
        /// Empty hook, called once per manhole after its diameter is set.
        /// </summary>
        protected virtual void ReadExtendedManholeData(GVFManhole manhole)
        {
        }

        /// <summary>
        /// Empty hook for catch-basin extended data. A derived reader can supply the body.
        /// </summary>
        protected virtual void SetExtendedCatchBasinData(GVFManhole manhole, object[] args)
        { }

        /// <summary>
        /// Empty hook, called by the junction chamber reader when the runoff method is neither 0
        /// nor 4. Its args hold C first, then area.
        /// </summary>
        protected virtual void SetExtendedJunctionChamberData(GVFManhole manhole, object[] args)
        { }

        /// <summary>
        /// Empty hook, called by the manhole and cross-section readers under the same runoff-method
        /// condition and with the same args order.
        /// </summary>
        protected virtual void SetExtendedManholeData(GVFManhole manhole, object[] args)
        { }
        #endregion

        /// <summary>
        /// Reads property connections as simple nodes. The cover is never bolted, the rim equals
        /// the ground, and diameter and area are fixed. No headloss or local constraint is read,
        /// and the inlet gets rational data only, with no known or additional flow.
        /// </summary>
        protected void ReadPropConnectionData(ArrayList nodeList, ArrayList inletList, bool isValidating)
        {
            IField labelField = PropConnectionManager.DomainElementField("Label");
            IDictionary labelDictionary = labelField.GetValues();

            HmIDCollection propConnections = EngineInput.GetElementIDs(ModelingElementType.DomainElement, 810);

            for (int i = 0; i < propConnections.Count; i++)
            {
                int propConnectionHMiID = propConnections[i];

                GVFManhole manhole = NewManhole();

                manhole.HmiID = propConnectionHMiID;
                manhole.Label = (string)labelDictionary[propConnectionHMiID];

                // With an unbolted cover and the rim set equal to the ground, the rim-raising rule
                // used for manholes has nothing to do here.
                manhole.BoltedCover = false;

                manhole.InvertElevation = (double)PropConnectionInvertMap[propConnectionHMiID];

                manhole.RimElevation = (double)PropConnectionGroundMap[propConnectionHMiID];
                manhole.GroundElevation = manhole.RimElevation;

                //Add Notification SanitaryLoading Data not used
                double sanBase = (double)PropConnectionSanBaseLoadMap[propConnectionHMiID];
                double sanUnitCount = (double)PropConnectionSanUnitCountMap[propConnectionHMiID];
                int sanHydrographCount = (int)PropConnectionSanHydrographCountMap[propConnectionHMiID];
                if (((!double.IsNaN(sanBase) && sanBase > 0) || (!double.IsNaN(sanUnitCount) && sanUnitCount > 0)
                    || sanHydrographCount > 0) && !m_boolManholeDWFAdded)
                {
                    ManholeValidation.CreateUserNotification(NotificationLevel.Warning, -1, MessageKeys.DWFNotAppliedToManhole.ToString(), isValidating);
                    m_boolManholeDWFAdded = true;
                }

                // Validation receives the rim, which here is the ground elevation.
                ManholeValidation.ValidateElevations(propConnectionHMiID, manhole.InvertElevation, manhole.RimElevation, isValidating);

                ReadManholeCoordinates(manhole);


                // A unit diameter and area are used for every property connection instead of a
                // per-element value.
                manhole.Diameter = 1.0;
                manhole.CrossSectionalArea = 1;

                // Here the node is added before its inlet is built, but each iteration still adds
                // one entry to each list.
                nodeList.Add(manhole);

                // Create Inlets (Manhole Inlets)
                GVFInlet inlet = NewInlet();

                // Without a C entry the inlet stays at HmiID -1 and carries no rational data.
                if (NodeIdCMap.Contains(propConnectionHMiID))
                {

                    inlet.aInletMethod = InletMethod.ManualInput;
                    inlet.PercentCapacity = 100;
                    inlet.InletTc = (double)NodeIdTcMap[propConnectionHMiID];
                    inlet.InletArea = (double)NodeIdAreaMap[propConnectionHMiID];
                    inlet.InletRationaC = (double)NodeIdCMap[propConnectionHMiID];
                    if (NodeIdInletMaxRationalFlowMap.Contains(propConnectionHMiID))
                        inlet.InletMaxRationaFlow = (double)NodeIdInletMaxRationalFlowMap[propConnectionHMiID];

                    inlet.TotalInletCA = inlet.InletArea * inlet.InletRationaC;
                    inlet.SystemCA = inlet.TotalInletCA;

                    inlet.HmiID = propConnectionHMiID;

                    object[] args = new object[]
                    {
                        inlet.InletRationaC,
                        inlet.InletArea
                    }; // args
                }
                else
                    inlet.HmiID = -1;  // not used if nodeIdCMap not contain node
                
                inletList.Add(inlet);
            }
        }

        /// <summary>
        /// Cross sections are read as nodes whose rim is the larger of ground and invert. The
        /// method returns before reading labels when there are no cross sections, leaving both
        /// lists untouched.
        /// </summary>
        protected void ReadCrossSectionData(ArrayList nodeList, ArrayList inletList, bool isValidating)
        {
            HmIDCollection crossSections = EngineInput.GetElementIDs(ModelingElementType.DomainElement, 9);
            if (crossSections.Count == 0) return;

            IField labelField = CrossSectionManager.DomainElementField("Label");
            IDictionary labelDictionary = labelField.GetValues();

            for (int i = 0; i < crossSections.Count; i++)
            {
                int crossSectionHMiID = crossSections[i];
                // A 0.0 entry for the id goes into the shared gravity ground-elevation map. The
                // node's own ground comes from CrossSectionGroundElevationMap below.
                GravityNodeGroundElevationMap.Add(crossSectionHMiID, 0.0);

                GVFManhole manhole = NewManhole();

                manhole.HmiID = crossSectionHMiID;
                manhole.Label = (string)labelDictionary[crossSectionHMiID];

                manhole.InvertElevation = (double)CrossSectionInvertMap[crossSectionHMiID];
                manhole.GroundElevation = (double)CrossSectionGroundElevationMap[crossSectionHMiID];
                // Taking the maximum keeps the rim from falling below the invert. For example,
                // ground 95.0 and invert 96.0 give a rim of 96.0, while the validation below still
                // receives the ground value.
                manhole.RimElevation = Math.Max(manhole.GroundElevation,manhole.InvertElevation); // use ground elevation as rim elevation.

                ManholeValidation.ValidateElevations(crossSectionHMiID, manhole.InvertElevation, manhole.GroundElevation, isValidating);

                ReadManholeCoordinates(manhole);

                // As with property connections, the node is added first and its inlet follows in
                // the same iteration.
                nodeList.Add(manhole);

                // Create Inlets (Manhole Inlets)
                GVFInlet inlet = NewInlet();

                inlet.HmiID = -1;

                // This is used for holding additional flows added to collection based on hyetograph
                double totalAdditionalFlow = 0;

                // The wet-weather load uses the cross-section type code, and its result starts the
                // additional flow total.
                inlet.FlowTotalLocalInflowCollection = loadWWFForElement(crossSectionHMiID, 9, isValidating);

                totalAdditionalFlow += inlet.FlowTotalLocalInflowCollection;

                // Rational data is handled as in the manhole reader. Catchment fixed flow is added
                // only when a C value exists.
                if (NodeIdCMap.Contains(crossSectionHMiID))
                {

                    inlet.HmiID = crossSectionHMiID;
                    inlet.aInletMethod = InletMethod.ManualInput;
                    inlet.PercentCapacity = 100;
                    inlet.InletTc = (double)NodeIdTcMap[crossSectionHMiID];
                    inlet.InletArea = (double)NodeIdAreaMap[crossSectionHMiID];
                    inlet.InletRationaC = (double)NodeIdCMap[crossSectionHMiID];
                    if (NodeIdInletMaxRationalFlowMap.Contains(crossSectionHMiID))
                        inlet.InletMaxRationaFlow = (double)NodeIdInletMaxRationalFlowMap[crossSectionHMiID];
                    inlet.InletRunoffMethodType = (int)NodeIdRunoffMethodTypeMap[crossSectionHMiID];

                    // Check for extended manhole data (most will not have this data)
                    object[] args = new object[]
                    {
                        inlet.InletRationaC,
                        inlet.InletArea
                    }; // args

                    if (inlet.InletRunoffMethodType != 0 && inlet.InletRunoffMethodType != 4)
                        SetExtendedManholeData(manhole, args);

                    totalAdditionalFlow += LoadCatchmentWWFixedFlow(isValidating, crossSectionHMiID);

                    inlet.TotalInletCA = inlet.InletArea * inlet.InletRationaC;
                    inlet.SystemCA = inlet.TotalInletCA;

                    inlet.HmiID = crossSectionHMiID;
                }

                // Cross sections have no known flow, so only additional flow can turn the inlet
                // into a manual-input inlet. FlowLocalIn then equals that additional flow.
                if (totalAdditionalFlow > 0)
                {
                    inlet.aInletMethod = InletMethod.ManualInput;
                    inlet.PercentCapacity = 100;

                    inlet.InletAdditionalFlow = totalAdditionalFlow;

                    inlet.FlowLocalIn = totalAdditionalFlow; // This is for backward compatibility

                    inlet.HmiID = crossSectionHMiID;
                }

                inlet.Label = manhole.Label;
                inletList.Add(inlet);
            }
        }

        /// <summary>
        /// Junction chambers are read as bolted nodes whose rim is either the ground or the top
        /// elevation. Their transition length is stored in the Diameter property. The inlet takes
        /// rational data and catchment fixed flow only when the node has a C value, and no
        /// wet-weather element load is read for them.
        /// </summary>
        protected void ReadJunctionChamberData(ArrayList nodeList, ArrayList inletList, bool isValidating)
        {
            IField labelField = JunctionChamberManager.DomainElementField("Label");
            IDictionary labelDictionary = labelField.GetValues();

            // The working unit is set to feet before GetValues, so the top elevations in the
            // dictionary come back in feet.
            IField topElevationField = GetAlternativeField("Physical_TopElevation", AlternativeType.PhysicalAlternative, DomainElementType.JunctionChamberElementManager);
            ((IUnitizedField)topElevationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            IDictionary topElevationDictionary = topElevationField.GetValues();

            IField setTopToGroundField = GetAlternativeField("Physical_SetTopToGroundElevation", AlternativeType.PhysicalAlternative, DomainElementType.JunctionChamberElementManager);
            IDictionary setTopToGroundDictionary = setTopToGroundField.GetValues();

            IField transitionLengthField = GetAlternativeField("Physical_TransitionLength", AlternativeType.PhysicalAlternative, DomainElementType.JunctionChamberElementManager);
            IDictionary transitionLengthDictionary = transitionLengthField.GetValues();


            HmIDCollection junctionChambers = EngineInput.GetElementIDs(ModelingElementType.DomainElement, 15);

            for (int i = 0; i < junctionChambers.Count; i++)
            {
                int physicalJunctionChamberHMiID = junctionChambers[i];

                GVFManhole manhole = NewManhole();

                manhole.HmiID = physicalJunctionChamberHMiID;
                manhole.Label = (string)labelDictionary[physicalJunctionChamberHMiID];

                manhole.InvertElevation = (double)PhysicalNodeInvertElevationMap[physicalJunctionChamberHMiID];

                double rimElevation;

                // Set-top-to-ground chooses the ground map value. Otherwise the chamber's own top
                // elevation is used.
                if ((bool)setTopToGroundDictionary[physicalJunctionChamberHMiID])
                    rimElevation = (double)GravityNodeGroundElevationMap[physicalJunctionChamberHMiID];
                else
                    rimElevation = (double)topElevationDictionary[physicalJunctionChamberHMiID];

                manhole.RimElevation = rimElevation;
                manhole.GroundElevation = (double)GravityNodeGroundElevationMap[physicalJunctionChamberHMiID];

                ManholeValidation.ValidateElevations(physicalJunctionChamberHMiID, manhole.InvertElevation, manhole.RimElevation, isValidating);

                // The cover is always treated as bolted, so no rim-raising rule is applied to
                // chambers.
                manhole.BoltedCover = true;

                ReadNodeHeadloss(manhole, physicalJunctionChamberHMiID, isValidating);

                ReadManholeCoordinates(manhole);

                double length = (double)transitionLengthDictionary[physicalJunctionChamberHMiID];

                // A negative transition length raises an error notification, but the value is
                // still stored below.
                if (length < 0)
                    ManholeValidation.CreateValueNegativeNotification(NotificationLevel.Error, physicalJunctionChamberHMiID, TextManager.Current["Physical_TransitionLength"], isValidating);

                // Diameter carries the transition length for junction chambers rather than a
                // structure diameter.
                manhole.Diameter = length;

                // Need to know the calculation type for setting the constraint min/max 
                if (this.EngineDataReader.GvfCalculationType == GVFCalculationType.Dynamic)
                {
                    SetNodeLocalConstraint(manhole, isValidating);
                }

                nodeList.Add(manhole);

                // Create Inlets (Manhole Inlets)
                GVFInlet inlet = NewInlet();

                if (NodeIdCMap.Contains(physicalJunctionChamberHMiID))
                {

                    inlet.aInletMethod = InletMethod.ManualInput;
                    inlet.PercentCapacity = 100;
                    inlet.InletTc = (double)NodeIdTcMap[physicalJunctionChamberHMiID];
                    inlet.InletArea = (double)NodeIdAreaMap[physicalJunctionChamberHMiID];
                    inlet.InletRationaC = (double)NodeIdCMap[physicalJunctionChamberHMiID];
                    if (NodeIdInletMaxRationalFlowMap.Contains(physicalJunctionChamberHMiID))
                        inlet.InletMaxRationaFlow = (double)NodeIdInletMaxRationalFlowMap[physicalJunctionChamberHMiID];
                    inlet.InletRunoffMethodType = (int)NodeIdRunoffMethodTypeMap[physicalJunctionChamberHMiID];

                    inlet.TotalInletCA = inlet.InletArea * inlet.InletRationaC;
                    inlet.SystemCA = inlet.TotalInletCA;

                    inlet.HmiID = physicalJunctionChamberHMiID;

                    // Check for extended manhole data (most will not have this data)
                    object[] args = new object[]
                    {
                        inlet.InletRationaC,
                        inlet.InletArea
                    }; // args

                    if (inlet.InletRunoffMethodType != 0 && inlet.InletRunoffMethodType != 4)
                        SetExtendedJunctionChamberData(manhole, args);

                    // Catchment fixed flow is stored only when positive. Unlike the manhole
                    // reader, this leaves the inlet method, FlowLocalIn and known flow untouched.
                    double totalAdditionalFlow = 0;

                    totalAdditionalFlow += LoadCatchmentWWFixedFlow(isValidating, physicalJunctionChamberHMiID);

                    if (totalAdditionalFlow > 0)
                    {
                        inlet.InletAdditionalFlow = totalAdditionalFlow;
                    }
                }
                else
                    inlet.HmiID = -1;

                inletList.Add(inlet);

            }
        }

        /// <summary>
        /// Fills type-specific catalog inlet properties for one catch basin, reading id-keyed
        /// dictionaries and validating each value before copying it onto the inlet. The inlet is
        /// passed by ref and edited in place, and an unmatched inlet type leaves it unchanged.
        /// </summary>
        protected virtual void ReadDomainElementSupplementalDataToCatalogInletData(ref GVFInlet inlet, int catchbasinId, int gutterId, bool isValidating, IDictionary ditchBottomWidthDic, IDictionary leftSideSlopeDic, IDictionary rightSideSlopeDic, IDictionary slotLengthDic)
        {
            double sideSlope;
            double bottomWidth;
            double cloggingFactor;
            double leftSideSlope;
            double rightSideSlope;
            double trapBottomWidth;
            double length;
            IField inletGutterTypeField;
            int inletGutterType;

            switch ((InletType)inlet.InletType)
            {
                // Grate inlets take length and clogging factor from the grate dictionaries, and
                // the curb opening length goes into OpeningLength.
                case InletType.Grate:
                    // grate length is in inches and for now the unit code used displays number of decimal places
                    length = (double)m_grateLengthDic[catchbasinId];

                    ManholeValidation.ValidateGrateLength(catchbasinId, length, isValidating);
                    inlet.InletLength = length;

                    cloggingFactor = (double)m_grateCloggingFactorDic[catchbasinId];

                    ManholeValidation.ValidateCloggingFactor(catchbasinId, cloggingFactor, isValidating);

                    inlet.CloggingFactor = cloggingFactor;

                    bottomWidth = (double)m_curbOpeningLengthDic[catchbasinId];

                    ManholeValidation.ValidateCurbOpeningLength(catchbasinId, bottomWidth, isValidating);

                    inlet.OpeningLength = bottomWidth;

                    break;

                // Curb inlets copy only the opening length, with no validation.
                case InletType.Curb:
                    bottomWidth = (double)m_curbOpeningLengthDic[catchbasinId];
                    inlet.OpeningLength = bottomWidth;
                    break;

                // Kerb validation uses the alpha and beta angles already set on the inlet together
                // with the maintenance factor and opening length read here.
                case InletType.KerbUK:
                    inlet.GratingMaintenanceFactor = (double)m_gratingMaintenanceFactorDic[catchbasinId];
                    bottomWidth = (double)m_curbOpeningLengthDic[catchbasinId];

                    //added method to validator for Kerb Validation because it was called in two different places.
                    ManholeValidation.ValidateKerbInlet(catchbasinId, inlet.GratingMaintenanceFactor, bottomWidth, inlet.AngleAlphaInDegrees, inlet.AngleBetaInDegrees, isValidating);

                    inlet.OpeningLength = bottomWidth;

                    break;

                // Comb inlets take grate length and clogging like grates, then read gutter
                // geometry either from the catalog gutter or from the physical alternative. A
                // gutter shape that is not a trapezoidal ditch triggers validation and ends the
                // case before any gutter slope is assigned.
                case InletType.Comb:
                    // grate length is in inches and for now the unit code used displays number of decimal places
                    length = (double)m_grateLengthDic[catchbasinId];

                    ManholeValidation.ValidateGrateLength(catchbasinId, length, isValidating);
                    inlet.InletLength = length;

                    cloggingFactor = (double)m_grateCloggingFactorDic[catchbasinId];

                    ManholeValidation.ValidateCloggingFactor(catchbasinId, cloggingFactor, isValidating);

                    inlet.CloggingFactor = cloggingFactor;

                    // The slopes and width start at zero, so a case that reaches the assignment
                    // below has defined values even if neither source set them.
                    leftSideSlope = 0;
                    rightSideSlope = 0;
                    trapBottomWidth = 0;

                    //final inlet gutter
                    inletGutterTypeField = EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.CatchBasinElementManager).DomainElementField("InletGutterType", "Physical");
                    inletGutterType = (int)inletGutterTypeField.GetValue(catchbasinId);
                    // Gutter type 1 reads the catalog gutter. Any other value reads the physical
                    // alternative dictionaries passed in.
                    if (inletGutterType == 1) //from HMI geometry
                    {
                        IField gutterIdField = EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.CatchBasinElementManager).DomainElementField("CatalogGutterType_CatalogGutterID", "Physical");
                        object gutterIdFieldValue = gutterIdField.GetValue(catchbasinId);
                        // Without a catalog gutter id the method returns at once. The grate length
                        // and clogging factor stay set, and no gutter geometry is assigned.
                        if (gutterIdFieldValue == null)
                        {
                            return;
                        }
                        int gutterIdInt = (int)gutterIdField.GetValue(catchbasinId);
                        ISupportElementManager gutterElementManager = EngineInput.DomainDataSet.SupportElementManager((int)SupportElementType.CatalogGutter);
                        IField gutterShapeField = gutterElementManager.SupportElementField("GutterShape");
                        GutterShapeTypeEnum gutterShape = (GutterShapeTypeEnum)gutterShapeField.GetValue(gutterIdInt);

                        //Assign first entry distance to left side slope, right side slope and top chord length
                        IUnitizedField leftField = (IUnitizedField)gutterElementManager.SupportElementField("GutterShapeType_LeftSideSlope");
                        // Working units are set before each GetDoubleValue, so the slopes come
                        // back as feet horizontal per foot vertical and the bottom width in feet.
                        leftField.WorkingUnitIndex = UnitConversionManager.UnitIndex.FootHorizontalPerFootVertical;
                        leftSideSlope = leftField.GetDoubleValue(gutterIdInt);

                        IUnitizedField rightField = (IUnitizedField)gutterElementManager.SupportElementField("GutterShapeType_RightSideSlope");
                        rightField.WorkingUnitIndex = UnitConversionManager.UnitIndex.FootHorizontalPerFootVertical;
                        rightSideSlope = rightField.GetDoubleValue(gutterIdInt);

                        IUnitizedField bottomField = (IUnitizedField)gutterElementManager.SupportElementField("TrapezoidalGutterType_BottomWidth");
                        bottomField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                        trapBottomWidth = bottomField.GetDoubleValue(gutterIdInt);

                        //Currently we only allow "Ditch" type of gutter for dynamic calculations
                        if (gutterShape != GutterShapeTypeEnum.TrapezoidalDitch)
                        {
                            ManholeValidation.ValidateDitchGutterType(catchbasinId, InletType.Comb, gutterShape, isValidating);
                            break;
                        }
                        else
                        {
                            ManholeValidation.ValidateDitchInlet(catchbasinId, trapBottomWidth, leftSideSlope, rightSideSlope, isValidating);
                            ManholeValidation.ValidateDitchWidthAndTrapezoidalBottomWidth(catchbasinId, (InletType)inlet.InletType, gutterShape, inlet.InletWidth, trapBottomWidth, isValidating);
                        }

                    }
                    else //from alternative
                    {
                        // Only this branch writes the gutter shape onto InterceptGutter. The
                        // catalog branch validates the shape without storing it.
                        IField gutterShapeField = GetAlternativeField("GutterShape", AlternativeType.PhysicalAlternative, DomainElementType.CatchBasinElementManager);
                        GutterShapeTypeEnum gutterShape = (GutterShapeTypeEnum)gutterShapeField.GetValue(catchbasinId);

                        inlet.InterceptGutter.GutterShapeType = gutterShape;

                        //Currently we only allow "Ditch" type of gutter for bifurcated calculations
                        if (inlet.InterceptGutter.GutterShapeType != GutterShapeTypeEnum.TrapezoidalDitch)
                        {
                            ManholeValidation.ValidateDitchGutterType(catchbasinId, InletType.Comb, inlet.InterceptGutter.GutterShapeType, isValidating);
                            break;
                        }
                        else
                        {
                            leftSideSlope = (double)leftSideSlopeDic[catchbasinId];
                            rightSideSlope = (double)rightSideSlopeDic[catchbasinId];
                            trapBottomWidth = (double)ditchBottomWidthDic[catchbasinId];

                            ManholeValidation.ValidateDitchInlet(catchbasinId, trapBottomWidth, leftSideSlope, rightSideSlope, isValidating);
                            ManholeValidation.ValidateDitchWidthAndTrapezoidalBottomWidth(catchbasinId, (InletType)inlet.InletType, inlet.InterceptGutter.GutterShapeType, inlet.InletWidth, trapBottomWidth, isValidating);
                        }
                    }

                    // A gutterId of 0 means no gutter, so the ditch geometry is set to NaN instead
                    // of the values read above.
                    if (gutterId != 0)
                    {
                        inlet.InterceptGutter.LeftSideSlope = leftSideSlope;
                        inlet.InterceptGutter.RightSideSlope = rightSideSlope;
                        inlet.InterceptGutter.DitchBottomWidth = trapBottomWidth;
                    }
                    else //no gutter
                    {
                        inlet.InterceptGutter.LeftSideSlope = Double.NaN;
                        inlet.InterceptGutter.RightSideSlope = Double.NaN;
                        inlet.InterceptGutter.DitchBottomWidth = Double.NaN;
                    }

                    break;

                // Median inlets take grate length and clogging factor only. No opening length is
                // set.
                case InletType.Median:

                    length = (double)m_grateLengthDic[catchbasinId];
                    ManholeValidation.ValidateGrateLength(catchbasinId, length, isValidating);

                    inlet.InletLength = length;

                    cloggingFactor = (double)m_grateCloggingFactorDic[catchbasinId];
                    ManholeValidation.ValidateCloggingFactor(catchbasinId, cloggingFactor, isValidating);
                    inlet.CloggingFactor = cloggingFactor;

                    break;

                case InletType.Slot:

                    // The slot length is stored in OpeningLength. A value below SMALLVALUE,
                    // including zero, raises an error notification but is still assigned.
                    bottomWidth = (double)slotLengthDic[catchbasinId];
                    // The summary of trouble report defines inlet flow by various  built-in inlet types. Therefore, slot length must be validated when slotted inlet type is used.
                    if (bottomWidth < SMALLVALUE) 
                    {
                        String slotLength = TextManager.Current["SlotLength"];
                        ManholeValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, catchbasinId, slotLength, isValidating);
                    }
                    inlet.OpeningLength = bottomWidth;

                    break;

                // Sloping inlets validate the maintenance factor against the width and length
                // already on the inlet, then store the factor and grating type.
                case InletType.Sloping:
                    double gratingMaintenanceFactor = (double)m_gratingMaintenanceFactorDic[catchbasinId];
                    int gratingType = (int)m_gratingTypeDic[catchbasinId];

                    ManholeValidation.ValidateGratingInlet(catchbasinId, gratingMaintenanceFactor, inlet.InletWidth, inlet.InletLength, isValidating);

                    inlet.GratingMaintenanceFactor = gratingMaintenanceFactor;
                    inlet.GratingType = gratingType;

                    break;

                default:

                    break;
            }
        }
        #endregion
    }
}

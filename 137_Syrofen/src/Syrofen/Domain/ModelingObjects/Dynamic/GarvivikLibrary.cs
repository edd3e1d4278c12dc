/*
 * Works out the vertical extent of drainage network elements: the bottom and top elevations of
 * nodes, and the rise and span of conduits, gutters and channels. Values are read from the data
 * set's physical fields in a requested length unit. The node entry point finds the element's type
 * and hands it to a per-type helper. Pond, cross-section, wet-well and conduit helpers in turn
 * reduce collection-valued curves to a minimum and maximum. Physical field lookups go through
 * GetStandardField, which reads either the default domain-element field or one alternative's
 * field, depending on two static members. Overloads taking a scenario ID fill those members from
 * the scenario's physical alternative, run the ordinary overload, then switch the flag off again.
 */
using System;
using H2OUnits=Syrofen.Support.Units.UnitConversionManager;
using UnitIndex=Syrofen.Support.Units.UnitConversionManager.UnitIndex;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	/// <summary>
	/// All members are static. The only state is the alternative flag and ID at the bottom of the
	/// class, which every caller in the process sees while a scenario overload is running.
	/// </summary>
	public class GarvivikLibrary
	{
		/// <summary>
		/// Tells the node helpers which elevation to read. Helpers that honour it skip the field
		/// lookups for the unwanted side and leave that output at 0. Some element types ignore it
		/// and always fill both outputs.
		/// </summary>
		public enum NodeElevationDesired
		{
			Top,
			Bottom,
			TopAndBottom
		}

        /// <summary>
        /// Scenario-bound variant that always requests both elevations; the seven-argument overload
        /// shows how the scenario is applied.
        /// </summary>
        public static void GetTopAndBottomOfNode(int nodeID, IDomainDataSet dataSet, UnitIndex lengthUnit, int scenarioID, out double bottom, out double top)
        {
            GetTopAndBottomOfNode(nodeID, dataSet, lengthUnit, scenarioID, out bottom, out top, NodeElevationDesired.TopAndBottom);
        }

        /// <summary>
        /// Reads both elevations from the default physical fields. It uses a scenario's alternative
        /// only if a scenario overload further up the call stack has already raised the static
        /// flag.
        /// </summary>
        public static void GetTopAndBottomOfNode(int nodeID, IDomainDataSet dataSet, UnitIndex lengthUnit, out double bottom, out double top)
        {
            GetTopAndBottomOfNode(nodeID, dataSet, lengthUnit, out bottom, out top, NodeElevationDesired.TopAndBottom);
        }

        /// <summary>
        /// Requests only the bottom, so gravity, headwall, junction-chamber and trapezoidal
        /// cross-section nodes skip reading their top fields; the top output is discarded.
        /// </summary>
        public static double GetBottomOfNode(int nodeID, IDomainDataSet dataSet, UnitIndex lengthUnit, int scenarioID)
        {
            double top, bottom;
            GetTopAndBottomOfNode(nodeID, dataSet, lengthUnit, scenarioID, out bottom, out top, NodeElevationDesired.Bottom);
            return bottom;
        }

        /// <summary>
        /// Requests only the top, so gravity, headwall and junction-chamber nodes skip reading
        /// their invert field; the bottom output is discarded.
        /// </summary>
        public static double GetTopOfNode(int nodeID, IDomainDataSet dataSet, UnitIndex lengthUnit, int scenarioID)
        {
            double top, bottom;
            GetTopAndBottomOfNode(nodeID, dataSet, lengthUnit, scenarioID, out bottom, out top, NodeElevationDesired.Top);
            return top;
        }
        /// <summary>
        /// Points field lookups at the scenario's physical alternative for the duration of the
        /// inner call. The alternative ID is stored first and the flag is raised second. The flag
        /// is lowered afterwards so later calls without a scenario go back to the default fields.
        /// The stored ID is left in place, but it is only read while the flag is true.
        /// </summary>
        public static void GetTopAndBottomOfNode(int nodeID, IDomainDataSet dataSet, UnitIndex lengthUnit, int scenarioID, out double bottom, out double top, NodeElevationDesired desiredElevations)
        {
            ////Set alternatives fields
            IScenario scenario = (IScenario)dataSet.ScenarioManager.Element(scenarioID);
            m_intPhysAltID = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);
            m_UseAlternativeFields = true;

            //Now call the method we want to call
            GetTopAndBottomOfNode(nodeID, dataSet, lengthUnit, out bottom, out top, desiredElevations);

            ////Reset alternatives flag
            m_UseAlternativeFields = false;
        }

		/// <summary>
		/// Looks up the element's type from its ID, fetches the element from that type's manager
		/// and picks a helper for that type. Results are in lengthUnit wherever the branch sets a
		/// working unit on the field it reads.
		/// </summary>
		public static void GetTopAndBottomOfNode(int nodeID, IDomainDataSet dataSet, UnitIndex lengthUnit, out double bottom, out double top, NodeElevationDesired desiredElevations)
		{
			DomainElementType elTypeEnum = (DomainElementType)dataSet.DomainElementTypeID(nodeID);
			IDomainElement el = (IDomainElement)dataSet.DomainElementManager((int)elTypeEnum).Element(nodeID);

            IField field;
            switch (elTypeEnum)
            {
                case DomainElementType.ManholeElementManager:
                case DomainElementType.CatchBasinElementManager:
                    GetTopAndBottomOfGravityNode(el, lengthUnit, out bottom, out top, desiredElevations);
                    break;
                case DomainElementType.PondElementManager:
                    GetTopAndBottomOfPond(el, lengthUnit, out bottom, out top, desiredElevations);
                    break;
                case DomainElementType.Headwall:
                    // A headwall that names an existing upstream pond reports the pond's
                    // elevations instead of its own invert and ground elevations.
                    field = GetReferenceField(dataSet, el.DomainElementTypeID, (int)AlternativeType.PhysicalAlternative, "Physical_UpstreamPondID");
                    int pondID = 0;
                    object val = field.GetValue(nodeID);
                    // Only a boxed int is accepted. A null or non-int value leaves pondID at 0,
                    // which is treated as no pond.
                    if (val != null && val is int)
                    {
                        pondID = (int)val;
                    }
                    // An ID of 0 or below, or one the data set does not contain, falls back to the
                    // headwall's own fields.
                    if (pondID > 0 && dataSet.Exists(pondID))
                    {
                        // This cast requires the data set to be a DynamicDomainDataSet, because
                        // the pond manager is reached through that type.
                        IDomainElement pond = (IDomainElement)((DynamicDomainDataSet)dataSet).PondElementManager.Element(pondID);
                        GetTopAndBottomOfPond(pond, lengthUnit, out bottom, out top, desiredElevations);
                    }
                    else
                    {
                        GetTopAndBottomOfHeadwallNode(el, lengthUnit, out bottom, out top, desiredElevations);
                    }
                    break;
                case DomainElementType.OutfallElementManager:
                    // Outfalls follow the same upstream-pond rule as headwalls, but have no
                    // elevation fields of their own to fall back on.
                    field = GetReferenceField(dataSet, el.DomainElementTypeID, (int)AlternativeType.PhysicalAlternative, "Physical_UpstreamPondID");
                    int pondID2 = 0;
                    object val2 = field.GetValue(nodeID);
                    if (val2 != null && val2 is int)
                    {
                        pondID2 = (int)val2;
                    }
                    if (pondID2 > 0 && dataSet.Exists(pondID2))
                    {
                        IDomainElement pond = (IDomainElement)((DynamicDomainDataSet)dataSet).PondElementManager.Element(pondID2);
                        GetTopAndBottomOfPond(pond, lengthUnit, out bottom, out top, desiredElevations);
                    }
                    else
                    {
                        // Without a pond both outputs are NaN rather than 0, and any arithmetic a
                        // caller does with them also yields NaN.
                        bottom = Double.NaN;
                        top = Double.NaN;
                    }
                    break;
                case DomainElementType.CrossSectionNodeElementManager:
                    GetTopAndBottomOfCrossSection(el, lengthUnit, out bottom, out top, desiredElevations);
                    break;
                case DomainElementType.WetWellElementManager:
                    GetTopAndBottomOfWetWell(el, lengthUnit, out bottom, out top, desiredElevations);
                    break;
                case DomainElementType.GenericNode:
                    // A generic node has a single elevation, so bottom and top are both its
                    // invert, converted to lengthUnit.
                    field = GetStandardField(dataSet, el.DomainElementTypeID, (int)AlternativeType.PhysicalAlternative, "Physical_InvertElevation");
                    ((IUnitizedField)field).WorkingUnitIndex = lengthUnit;
                    bottom = top = (double)field.GetValue(nodeID);
                    break;
                case DomainElementType.PressureJunctionElementManager:
                    // The top is placed a fixed 1000 above the junction elevation, so an elevation
                    // of 25 gives bottom 25 and top 1025. desiredElevations is not consulted in
                    // this branch.
                    field = GetStandardField(dataSet, el.DomainElementTypeID, (int)AlternativeType.PhysicalAlternative, "Physical_PressureJunctionElevation");
                    bottom = (double)field.GetValue(nodeID);
                    top = bottom + 1000;
                    break;
                case DomainElementType.JunctionChamberElementManager:
                    GetTopAndBottomOfJunctionChamber(el, lengthUnit, out bottom, out top, desiredElevations);
                    break;
                default:
                    // Unrecognised types are logged at debug level and reported as 0 for both,
                    // which looks the same as a real zero elevation.
                    TraceLibrary.WriteLine(HmTraceLevel.Debug, "InvertElevation for an unknown element type requested.");
                    bottom = 0;
                    top = 0;
                    break;
            }
 		}

        /// <summary>
        /// Junction chambers use the invert for the bottom and the top-elevation field for the top.
        /// Each is converted to attributeUnit, and each is skipped when it is not requested.
        /// </summary>
        public static void GetTopAndBottomOfJunctionChamber(IDomainElement el, UnitIndex attributeUnit,
            out double bottom, out double top, NodeElevationDesired desiredElevations)
        {
            top = 0;
            bottom = 0;

            if (desiredElevations != NodeElevationDesired.Top)
            {
                IUnitizedField field = (IUnitizedField)GetStandardField(el.Manager.DomainDataSet, el.DomainElementTypeID, (int)AlternativeType.PhysicalAlternative, "Physical_InvertElevation");
                field.WorkingUnitIndex = attributeUnit;

                bottom = (double)field.GetValue(el.Id);
            }

            if (desiredElevations != NodeElevationDesired.Bottom)
            {
                IUnitizedField field = (IUnitizedField)GetStandardField(el.Manager.DomainDataSet, el.DomainElementTypeID, (int)AlternativeType.PhysicalAlternative, "Physical_TopElevation");
                field.WorkingUnitIndex = attributeUnit;

                top = (double)field.GetValue(el.Id);
            }
        }

        /// <summary>
        /// Scenario-bound curve overload: raises the alternative flag, stores the scenario's
        /// physical alternative ID, reads the curve, then lowers the flag. The flag is raised
        /// before the ID is set here, the reverse of the node overload; either way both are set
        /// before any field is read.
        /// </summary>
        public static void GetTopAndBottomOfCurve(IDomainElement el, UnitIndex attributeUnit, string listAttribute, string alternative, string attribute, int scenarioID,
            out double bottom, out double top)
        {
            ////Set alternatives fields
            m_UseAlternativeFields = true;
            IScenario scenario = (IScenario)el.Manager.DomainDataSet.ScenarioManager.Element(scenarioID);
            m_intPhysAltID = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);

            GetTopAndBottomOfCurve(el, attributeUnit, listAttribute, alternative, attribute, out bottom, out top);

            ////Reset alternatives flag
            m_UseAlternativeFields = false;
        }

        /// <summary>
        /// Support-element variant. The list field comes from the three-argument GetStandardField,
        /// so it never uses the alternative flag, even when a scenario overload has set it.
        /// </summary>
        public static void GetTopAndBottomOfCurve(ISupportElement el, UnitIndex attributeUnit, string listAttribute, string attribute,
            out double bottom, out double top)
        {
            IField collectField = GetStandardField(el.Manager.DomainDataSet, el.SupportElementTypeID, listAttribute);
            int elementID = el.Id;
            GetTopAndBottomOfCurve(attributeUnit, attribute, collectField, elementID, out bottom, out top);
        }

        /// <summary>
        /// Domain-element variant. The list field is looked up as a physical field, so it follows
        /// the alternative flag when that flag is set.
        /// </summary>
        private static void GetTopAndBottomOfCurve(IDomainElement el, UnitIndex attributeUnit, string listAttribute,
            string alternative, string attribute, out double bottom, out double top)
        {
            IField collectField = GetStandardField(el.Manager.DomainDataSet, el.DomainElementTypeID, (int)AlternativeType.PhysicalAlternative, listAttribute);
            int elementID = el.Id;

            GetTopAndBottomOfCurve(attributeUnit, attribute, collectField, elementID, out bottom, out top);
        }

        /// <summary>
        /// Reduces a collection-valued field to its range. The field's value for elementID is a
        /// list manager whose rows hold the attribute column, read in attributeUnit. Both outputs
        /// start from row 0 and each row can widen the range; an empty list gives 0 and 0.
        /// </summary>
        private static void GetTopAndBottomOfCurve(UnitIndex attributeUnit, string attribute, 
            IField collectionField, int elementID, out double bottom, out double top)
        {
            ICollectionFieldListManager mgr = (ICollectionFieldListManager)collectionField.GetValue(elementID);
            int listCount = mgr.Count;
            IField field = mgr.Field(attribute);
            ((IUnitizedField)field).WorkingUnitIndex = attributeUnit;

            if (listCount > 0)
            {
                top = (double)field.GetValue(0);
                bottom = (double)field.GetValue(0);
                // For elevations 3, 1, 5, both outputs start at 3, row 1 lowers bottom to 1 and
                // row 2 raises top to 5. Row 0 is visited again but changes nothing. The else-if
                // is enough because top never falls below bottom, so a value above top cannot also
                // be below bottom.
                for (int j = 0; j < listCount; j++)
                {
                    double doubleValue = (double)field.GetValue(j);
                    if (doubleValue > top)
                    {
                        top = doubleValue;
                    }
                    else if (doubleValue < bottom)
                    {
                        bottom = doubleValue;
                    }
                }
            }
            else
            {
                top = 0;
                bottom = 0;
            }
        }

        /// <summary>
        /// Manholes and catch basins use the invert for the bottom. The top is either the ground or
        /// the rim elevation, chosen by a per-element boolean.
        /// </summary>
        private static void GetTopAndBottomOfGravityNode(IDomainElement el, UnitIndex lengthUnit, out double bottom, out double top, NodeElevationDesired desiredElevations)
        {
            bottom = top = 0;

            if (desiredElevations != NodeElevationDesired.Top)
            {
                IField field = GetStandardField(el.Manager.DomainDataSet, el.DomainElementTypeID, (int)AlternativeType.PhysicalAlternative, "Physical_InvertElevation");
                ((IUnitizedField)field).WorkingUnitIndex = lengthUnit;

                bottom = (double)field.GetValue(el.Id);
            }

            if (desiredElevations != NodeElevationDesired.Bottom)
            {
                // Determine whether to use ground or rim elevation as top elevation
                IField field = GetStandardField(el.Manager.DomainDataSet, el.DomainElementTypeID, (int)AlternativeType.PhysicalAlternative, "Physical_SetRimToGroundElevation");
                // The boolean is read from the same physical field set as the elevations, so under
                // a scenario it comes from that scenario's alternative.
                bool setRimToGround = (bool)field.GetValue(el.Id);

                // Only the field differs between the two cases. The unit is set once after the
                // choice so it applies to either field.
                if (setRimToGround)
                {
                    field = GetStandardField(el.Manager.DomainDataSet, el.DomainElementTypeID, (int)AlternativeType.PhysicalAlternative, "Physical_GroundElevation");
                }
                else
                {
                    field = GetStandardField(el.Manager.DomainDataSet, el.DomainElementTypeID, (int)AlternativeType.PhysicalAlternative, "Physical_RimElevation");
                }

                ((IUnitizedField)field).WorkingUnitIndex = lengthUnit;
                top = (double)field.GetValue(el.Id);
            }
        }

        /// <summary>
        /// Used for headwalls without an upstream pond: the invert gives the bottom and the ground
        /// elevation gives the top.
        /// </summary>
        private static void GetTopAndBottomOfHeadwallNode(IDomainElement el, UnitIndex lengthUnit, out double bottom, out double top, NodeElevationDesired desiredElevations)
        {
            bottom = top = 0;

            if (desiredElevations != NodeElevationDesired.Top)
            {
                IField field = GetStandardField(el.Manager.DomainDataSet, el.DomainElementTypeID, (int)AlternativeType.PhysicalAlternative, "Physical_InvertElevation");
                ((IUnitizedField)field).WorkingUnitIndex = lengthUnit;

                bottom = (double)field.GetValue(el.Id);
            }

            if (desiredElevations != NodeElevationDesired.Bottom)
            {
                IField field = GetStandardField(el.Manager.DomainDataSet, el.DomainElementTypeID, (int)AlternativeType.PhysicalAlternative, "Physical_GroundElevation");
                ((IUnitizedField)field).WorkingUnitIndex = lengthUnit;

                top = (double)field.GetValue(el.Id);
            }
        }


        /// <summary>
        /// The pond's volume type decides where its extent comes from: the range of an
        /// elevation-area or elevation-volume curve, invert plus maximum depth, or the inverts and
        /// diameter of a pipe. The two curve types and the pipe type compute both outputs whatever
        /// desiredElevations says.
        /// </summary>
        private static void GetTopAndBottomOfPond(IDomainElement el, UnitIndex lengthUnit, 
            out double bottom, out double top, NodeElevationDesired desiredElevations)
        {
            // Uses the pond manager's type ID explicitly, unlike the other lookups here, which use
            // the element's own type ID.
            IField field = GetStandardField(el.Manager.DomainDataSet, (int)DomainElementType.PondElementManager, (int)AlternativeType.PhysicalAlternative, "VolumeType");
            VolumeTypeEnum volumeType = (VolumeTypeEnum)field.GetValue(el.Id);

            switch (volumeType)
            {
                case VolumeTypeEnum.ElevationAreaType:
                    GetTopAndBottomOfCurve(el, lengthUnit, "ElevationAreaListItem", "Physical",
                        "ElevationAreaListItem_PondElevation", out bottom, out top);
                    break;
                case VolumeTypeEnum.ElevationVolumeType:
                    GetTopAndBottomOfCurve(el, lengthUnit, "ElevationVolumeListItem", "Physical",
                        "ElevationVolumeListItem_PondElevation", out bottom, out top);
                    break;
                case VolumeTypeEnum.VolumeFunctionType:
                    // eSimplePond and eTabularPond use the same fields for bottom elevation
                    // and pond depth.

                    IUnitizedField bottomField = (IUnitizedField)GetStandardField(el.Manager.DomainDataSet, el.DomainElementTypeID, (int)AlternativeType.PhysicalAlternative, "VolumeFunctionType_PondInvertElevation");
                    bottomField.WorkingUnitIndex = lengthUnit;
                    bottom = (double)bottomField.GetValue(el.Id);

			        if (desiredElevations!=NodeElevationDesired.Bottom)
			        {
                        IUnitizedField topField = (IUnitizedField)GetStandardField(el.Manager.DomainDataSet, el.DomainElementTypeID, (int)AlternativeType.PhysicalAlternative, "VolumeFunctionType_PondMaxDepth");
                        topField.WorkingUnitIndex = lengthUnit;
                        // Depth is added to the invert, so invert 12.0 and maximum depth 3.5 give
                        // top 15.5. When only the bottom is wanted, the depth field is not read
                        // and top stays 0.
                        top = bottom + (double)topField.GetValue(el.Id);
			        }
			        else
			        {
				        top = 0;
			        }
                    break;
                // Added new for estmated depth/volume curve
                case VolumeTypeEnum.PipeVolumeType:
                    IUnitizedField pipeInletField = (IUnitizedField)GetStandardField(el.Manager.DomainDataSet, el.DomainElementTypeID, (int)AlternativeType.PhysicalAlternative, "PipeVolumeType_DownstreamInvert");
                    IUnitizedField pipeOutletField = (IUnitizedField)GetStandardField(el.Manager.DomainDataSet, el.DomainElementTypeID, (int)AlternativeType.PhysicalAlternative, "PipeVolumeType_UpstreamInvert");
                    IUnitizedField pipeDiameterField = (IUnitizedField)GetStandardField(el.Manager.DomainDataSet, el.DomainElementTypeID, (int)AlternativeType.PhysicalAlternative, "PipeVolumeType_PipeDiameter");

                    pipeInletField.WorkingUnitIndex = lengthUnit;
                    pipeOutletField.WorkingUnitIndex = lengthUnit;
                    pipeDiameterField.WorkingUnitIndex = lengthUnit;

                    double pipeOutlet = pipeOutletField.GetDoubleValue(el.Id);
                    double pipeInlet = pipeInletField.GetDoubleValue(el.Id);
                    double pipeDiameter = pipeDiameterField.GetDoubleValue(el.Id);
                    bottom = 0;
                    top = 0;

                    // Bottom is the lower of the two inverts, and top is the higher invert plus
                    // the diameter. For inverts 10 and 12 with diameter 1.5, bottom is 10 and top
                    // is 13.5, whichever end holds which value. Equal inverts take the first
                    // branch.
                    if (pipeInlet <= pipeOutlet)
                    {
                        bottom = pipeInlet;
                        top = pipeOutlet + pipeDiameter;
                    }
                    else
                    {
                        bottom = pipeOutlet;
                        top = pipeInlet + pipeDiameter;
                    }
                    break;
                // Any other volume type yields 0 for both.
                default:
                    bottom = 0;
                    top = 0;
                    break;
            }
        }

        /// <summary>
        /// Cross sections are reported in absolute elevations built from the invert field. The
        /// invert is read in lengthUnit up front because both supported data types need it.
        /// </summary>
        private static void GetTopAndBottomOfCrossSection(IDomainElement el, UnitIndex lengthUnit, 
            out double bottom, out double top, NodeElevationDesired desiredElevations)
        {
            IField field = GetStandardField(el.Manager.DomainDataSet, el.DomainElementTypeID, (int)AlternativeType.PhysicalAlternative, "CxDataType");
            CxDataTypeEnum cxDataType = (CxDataTypeEnum)field.GetValue(el.Id);

            // set defaults for bottom and top
            bottom = 0;
            top = 0;

            IField cxField = GetStandardField(el.Manager.DomainDataSet, el.DomainElementTypeID, 
                (int)AlternativeType.PhysicalAlternative, "Physical_InvertElevation");
            ((IUnitizedField)cxField).WorkingUnitIndex = lengthUnit;

            switch (cxDataType)
            {
                // Trapezoidal: the channel depth sits on top of the invert, so invert 100 and
                // depth 2 give bottom 100 and top 102. Top stays 0 when only the bottom is
                // requested.
                case CxDataTypeEnum.TrapizoidalCxType:
                    bottom = (double)cxField.GetValue(el.Id);

                    if (desiredElevations != NodeElevationDesired.Bottom)
                    {
                        IField field2 = GetStandardField(el.Manager.DomainDataSet, el.DomainElementTypeID, (int)AlternativeType.PhysicalAlternative,
                            "TrapizoidalCxType_CxChannelDepth");
                        ((IUnitizedField)field2).WorkingUnitIndex = lengthUnit;
                        top = (double)field2.GetValue(el.Id);
                        top = top + bottom;
                    }
                    break;
                case CxDataTypeEnum.GenericCxType:
                    // Generic sections store elevations relative to the invert, so the curve range
                    // is shifted by it: a curve spanning 0 to 4 with invert 100 gives bottom 100
                    // and top 104. Other data types leave both at 0.
                    GetTopAndBottomOfCurve(el, lengthUnit, "IrregularChannelCollection",
                        "Physical", "IrregularChannelCollection_Elevation", out bottom, out top);
                    double offset = (double)cxField.GetValue(el.Id);
                    bottom = bottom + offset;
                    top = top + offset;
                    break;
            }
        }

        /// <summary>
        /// The tank base elevation is read first because the level-type and depth-area cases are
        /// measured from it. The element must be a WetWellElement, since the cast is needed to read
        /// its section and operating-range properties.
        /// </summary>
        private static void GetTopAndBottomOfWetWell(IDomainElement el, UnitIndex lengthUnit, 
            out double bottom, out double top, NodeElevationDesired desiredElevations)
        {
            WetWellElement ww = (WetWellElement)el;
            // GET: Physical Tank Base Elevation
            IField field = GetStandardField(el.Manager.DomainDataSet, el.DomainElementTypeID, (int)AlternativeType.PhysicalAlternative, "Physical_TankBaseElevation");
            ((IUnitizedField)field).WorkingUnitIndex = lengthUnit;
            double tankBaseElevation = (double)field.GetValue(el.Id);

            bottom = 0;
            top = 0;

            // if the tank has a Rectangular, Circular, or Other Structured
            // Geometry, the operating range controls the top of the tank
            switch (ww.TankSection)
            {
                case TankSectionType.CircularTankSectionType:
                case TankSectionType.NonCircularTankSectionType:
                    // For circular and non-circular sections the operating range gives the extent,
                    // either directly as minimum and maximum elevations or as levels above the
                    // base. Operating range types other than these two leave 0 and 0.
                    switch (ww.OperatingRangeType)
                    {
                        case OperatingRangeTypeEnum.OperatingRange_ElevationType:
                            IUnitizedField bottomField = (IUnitizedField)GetStandardField(el.Manager.DomainDataSet, el.DomainElementTypeID, (int)AlternativeType.PhysicalAlternative, "Physical_TankMinimumElevation");
                            IUnitizedField topField = (IUnitizedField)GetStandardField(el.Manager.DomainDataSet, el.DomainElementTypeID, (int)AlternativeType.PhysicalAlternative, "Physical_TankMaximumElevation");
                            bottomField.WorkingUnitIndex = lengthUnit;
                            topField.WorkingUnitIndex = lengthUnit;
                            bottom = bottomField.GetDoubleValue(el.Id);
                            top = topField.GetDoubleValue(el.Id);
                            break;
                        // For base 50 with minimum level 1 and maximum level 5, bottom is 51 and
                        // top is 55.
                        case OperatingRangeTypeEnum.OperatingRange_LevelType:
                            IUnitizedField bottomDepthField = (IUnitizedField)GetStandardField(el.Manager.DomainDataSet, el.DomainElementTypeID, (int)AlternativeType.PhysicalAlternative, "Physical_TankMinimumLevel");
                            IUnitizedField topDepthField = (IUnitizedField)GetStandardField(el.Manager.DomainDataSet, el.DomainElementTypeID, (int)AlternativeType.PhysicalAlternative, "Physical_TankMaximumLevel");
                            bottomDepthField.WorkingUnitIndex = lengthUnit;
                            topDepthField.WorkingUnitIndex = lengthUnit;

                            // convert the top/bottom depths to absolute elevations from
                            // the tank base elevation
                            bottom = bottomDepthField.GetDoubleValue(el.Id) + tankBaseElevation;
                            top = topDepthField.GetDoubleValue(el.Id) + tankBaseElevation;
                            break;
                    }
                    break;

                // If the tank's Geometry type is Depth-Area, get the min and max
                // of the depth-area curve and add that to the tank's base elevation
                case TankSectionType.DepthAreaTankSectionType:
                    // Only the curve's maximum depth is used; its minimum is discarded and the
                    // bottom is the base itself. Base 50 with depths up to 6 gives bottom 50 and
                    // top 56. Section types not handled in this switch leave 0 and 0.
                    double tmp;
                    GetTopAndBottomOfCurve(el, lengthUnit, "TankDepthAreaCurve",
                        "Physical", "TankDepthAreaCurve_Depth", out tmp, out top);
                    bottom = tankBaseElevation;
                    top = tankBaseElevation + top;
                    break;
            }
        }

        /// <summary>
        /// This method finds the invert elevation of the node with the given id.
        /// If the node type is an Outfall or an End Section, then 0 is returned.
        /// </summary>
        public static double GetReferencedInvert(IDomainDataSet domainDataSet, int elementID)
        {
            // Fields here come from GetField, which always reads the default domain-element field
            // and never the alternative selected by a scenario overload.
            int domainElementTypeID = domainDataSet.DomainElementTypeID(elementID);

            if (domainElementTypeID == (int)DomainElementType.OutfallElementManager)
            {
                return 0.0;
            }
            else if (domainElementTypeID == (int)DomainElementType.ManholeElementManager || domainElementTypeID == (int)DomainElementType.CatchBasinElementManager)
            {
                IField field = GetField(domainDataSet, domainElementTypeID, (int)AlternativeType.PhysicalAlternative, "Physical_InvertElevation");

                double height = (double)field.GetValue(elementID);
                return height;
            }
            else if (domainElementTypeID == (int)DomainElementType.CrossSectionNodeElementManager)
            {
                // Only trapezoidal cross sections report their invert. Every other data type
                // returns 0, as do all element types not matched above.
                CrossSectionNodeElement el =
                    (CrossSectionNodeElement)domainDataSet.DomainElementManager(domainElementTypeID).Element(elementID);
                if (el.CxDataType == CxDataTypeEnum.TrapizoidalCxType)
                {
                    IField field = GetField(domainDataSet, domainElementTypeID, (int)AlternativeType.PhysicalAlternative,
                        "Physical_InvertElevation");
                    double height = (double)field.GetValue(elementID);
                    return height;
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Runs GetRiseAndSpanForClosedConduit with the scenario's physical alternative selected
        /// and discards the span. The flag is lowered again after the call.
        /// </summary>
        public static void GetRiseForClosedConduit(ConduitElement el, int scenarioID, out double rise)
        {
            ////Set alternatives fields
            m_UseAlternativeFields = true;
            IScenario scenario = (IScenario)el.Manager.DomainDataSet.ScenarioManager.Element(scenarioID);
            m_intPhysAltID = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);
                        
            double span;
            GetRiseAndSpanForClosedConduit(el, out rise, out span);

            ////Reset alternatives flag
            m_UseAlternativeFields = false;
        }

        public static void GetGutterRise(GutterLinkElement el, int scenarioID, out double rise)
        {
            // The rise is the element's maximum gutter depth property; no field lookup or
            // alternative selection is made.
            rise = el.MaxGutterDepth;
        }

        /// <summary>
        /// Averages the depth of the given cross-section nodes under the scenario's physical
        /// alternative. Trapezoidal nodes add their channel depth and generic nodes add the range
        /// of their elevation curve, read in meters. Nodes of any other data type add nothing but
        /// still count in the divisor.
        /// </summary>
        public static void GetChannelRise(IDomainElementManager manager, int scenarioID, int[] nodeIDs, out double rise)
        {
            rise = 0;

            ////Set alternatives fields
            m_UseAlternativeFields = true;
            IScenario scenario = (IScenario)manager.DomainDataSet.ScenarioManager.Element(scenarioID);
            m_intPhysAltID = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);

            for (int i = 0; i < nodeIDs.Length; i++)
            {
                // All nodes are read through the same manager's element type, so every ID must
                // belong to that type.
                IField field = GetStandardField(manager.DomainDataSet, manager.DomainElementType().Id, (int)AlternativeType.PhysicalAlternative, "CxDataType");
                CxDataTypeEnum cxDataType = (CxDataTypeEnum)field.GetValue(nodeIDs[i]);
                if (cxDataType == CxDataTypeEnum.TrapizoidalCxType)
                {
                    IField field2 = GetStandardField(manager.DomainDataSet, manager.DomainElementType().Id, (int)AlternativeType.PhysicalAlternative,
                            "TrapizoidalCxType_CxChannelDepth");
                    rise += (double)field2.GetValue(nodeIDs[i]);
                }
                else if (cxDataType == CxDataTypeEnum.GenericCxType)
                {
                    double bottomEle, topEle;
                    GetTopAndBottomOfCurve(
                        (IDomainElement)manager.Element(nodeIDs[i]), UnitIndex.Meters,
                        "IrregularChannelCollection",
                        "Physical", 
                        "IrregularChannelCollection_Elevation", out bottomEle, out topEle);
                    rise += topEle - bottomEle;
                }
            }
            // For two nodes, one trapezoidal of depth 2 and one generic spanning 10 to 13, rise is
            // (2 + 3) / 2 = 2.5. An empty array gives 0 divided by 0, which is NaN for doubles.
            rise /= nodeIDs.Length;

            ////Reset alternatives flag
            m_UseAlternativeFields = false;
        }

        /// <summary>
        /// Picks the rise and span source from the conduit type: user-defined conduits read their
        /// own shape fields, and catalog conduits look their size up in the referenced catalog
        /// entry. Any other type, or a catalog ID that is 0, negative or not in the data set,
        /// leaves both at 0.
        /// </summary>
        public static void GetRiseAndSpanForClosedConduit(ConduitElement el, out double rise, out double span)
        {
        	rise = 0;
        	span = 0;

            ConduitTypeEnum conduitType = el.ConduitType;
            switch (conduitType)
            {
                case ConduitTypeEnum.UserDefined:
                    GetRiseAndSpanForUserDefinedPipe(el, out rise, out span);
                    break;
                case ConduitTypeEnum.CatalogConduit:
                    int catalogPipeType_CatalogPipeID = ((ConduitTypeObject_CatalogConduitType)el.ConduitTypeObject()).CatalogPipeType_CatalogPipeID;
                    if (catalogPipeType_CatalogPipeID > 0 && el.Manager.DomainDataSet.Exists(catalogPipeType_CatalogPipeID))
                    {
                        IField field = GetStandardField(el.Manager.DomainDataSet, (int)DomainElementType.ConduitElementManager, (int)AlternativeType.PhysicalAlternative, "CatalogPipeType_CatalogPipeSize");
                        // The conduit's chosen size is stored as a string key, which is matched
                        // against the catalog's size rows.
                        string pipeSize = (string)field.GetValue(el.Id);
                        CatalogConduitElement cel = (CatalogConduitElement)el.Manager.DomainDataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager).Element(catalogPipeType_CatalogPipeID);
                        GetRiseAndSpanForCatalogPipe(cel, pipeSize, out rise, out span);
                    }
                    break;
            }
        }

        private static void GetRiseAndSpanForUserDefinedPipe(ConduitElement el, out double rise, out double span)
        {
            // Circular conduits use the diameter for both rise and span. The listed closed shapes
            // read explicit rise and span fields, and trapezoidal uses the base width as its span.
            // Irregular shapes take the rise as the range of their elevation curve in meters and
            // report span 0.
            ConduitShapeEnum conduitShape = el.ConduitShape;
            switch (conduitShape)
            {
                case ConduitShapeEnum.CircularConduitType:
                    IField field = GetStandardField(el.Manager.DomainDataSet, el.DomainElementTypeID, (int)AlternativeType.PhysicalAlternative, "ConduitDiameter");
                    rise = (double)field.GetValue(el.Id);
                    span = rise;
                    break;
                case ConduitShapeEnum.BoxConduitType:
                case ConduitShapeEnum.PipeArchConduitType:
                case ConduitShapeEnum.EggConduitType:
                case ConduitShapeEnum.EllipseConduitType:
                case ConduitShapeEnum.CatenaryConduitType:
                case ConduitShapeEnum.SemiEllipseConduitType:
                case ConduitShapeEnum.BasketHandleConduitType:
                case ConduitShapeEnum.HorseshoeConduitType:
                    IField riseField = GetStandardField(el.Manager.DomainDataSet, el.DomainElementTypeID, (int)AlternativeType.PhysicalAlternative, "ConduitRise");
                    IField spanField = GetStandardField(el.Manager.DomainDataSet, el.DomainElementTypeID, (int)AlternativeType.PhysicalAlternative, "ConduitSpan");
                    rise = (double)riseField.GetValue(el.Id);
                    span = (double)spanField.GetValue(el.Id);
                    break;
                case ConduitShapeEnum.TrapezoidalConduitType:
                    riseField = GetStandardField(el.Manager.DomainDataSet, el.DomainElementTypeID, (int)AlternativeType.PhysicalAlternative, "ConduitRise");
                    spanField = GetStandardField(el.Manager.DomainDataSet, el.DomainElementTypeID, (int)AlternativeType.PhysicalAlternative, "TrapezoidalChannelType_BaseWidth");
                    rise = (double)riseField.GetValue(el.Id);
                    span = (double)spanField.GetValue(el.Id);
                    break;
                case ConduitShapeEnum.IrregularClosedSectionType:
                    double topIrrElev, botIrrElev;
                    GetTopAndBottomOfCurve(el, UnitIndex.Meters,
                        "ElevationWidthCurve", "Physical", "ElevationWidthCurve_IrregClosedElevation", out botIrrElev, out topIrrElev);
                    span = 0;
                    rise = topIrrElev - botIrrElev;
                    break;
                case ConduitShapeEnum.IrregularChannel:
                    double topIrrElev2, botIrrElev2;
                    GetTopAndBottomOfCurve(el, UnitIndex.Meters,
                        "IrregularChannelCollection", "Physical", "IrregularChannelCollection_Elevation", out botIrrElev2, out topIrrElev2);
                    span = 0;
                    rise = topIrrElev2 - botIrrElev2;
                    break;
                default:
                    rise = 0;
                    span = 0;
                    break;
            }
        }
         
        private static void GetRiseAndSpanForCatalogPipe(CatalogConduitElement el, string pipeSize, out double rise, out double span)
        {
            // The catalog entry holds a table of size rows. The rows are filtered to those whose
            // Guid column equals pipeSize, and the first matching row ID becomes the row index for
            // every column read below.
            IField field = el.Manager.DomainDataSet.FieldManager.SupportElementField("ClassSizeCollection", el.SupportElementTypeID);
            ICollectionFieldListManager clDAO = (ICollectionFieldListManager)field.GetValue(el.Id);

            FilterContextCollection filterContext = new FilterContextCollection();

            IField idField = clDAO.Field("ClassSizeCollection_Guid");
            filterContext.Add(idField, ComparisonOperator.EqualTo, pipeSize);

            HmIDCollection clSizeCollectionIDs = (HmIDCollection)((ISelectableManager)clDAO).SelectElementIDs(new SortContextCollection(), filterContext);

            // Irregular channels keep index -1 because their curve is read from the catalog entry
            // itself rather than from a size row.
            int index = -1;
            if (el.CatalogConduitShape != CatalogConduitShapeEnum.IrregularChannel)
            {
                index = clSizeCollectionIDs[0];
            }

            IUnitizedField riseField = clDAO.Field("ClassSizeCollection_Rise") as IUnitizedField;
            IUnitizedField spanField = clDAO.Field("ClassSizeCollection_Span") as IUnitizedField;

            rise = 0;
            span = 0;

            double top, bottom;
            switch (el.CatalogConduitShape)
            {
                // Circular pipes report only a rise; span stays 0.
                case CatalogConduitShapeEnum.CircularPipe:
                    rise = riseField.GetDoubleValue(index);
                    break;
                case CatalogConduitShapeEnum.PipeArch:
                    rise = riseField.GetDoubleValue(index);
                    span = spanField.GetDoubleValue(index);
                    break;
                // Elliptical CMP takes its rise from the inside diameter column and leaves span at
                // 0.
                case CatalogConduitShapeEnum.EllipticalCMP:
                    IUnitizedField insideWidthField = clDAO.Field("ClassSizeCollection_InsideDiameter") as IUnitizedField;
                    rise = insideWidthField.GetDoubleValue(index);
                    break;
                case CatalogConduitShapeEnum.IrregularClosedSectionPipe:
                    // The depth-width curve is nested inside the selected size row, so the row
                    // index is passed as the element ID to the curve reader.
                    IField curveField = clDAO.Field("IrregClosedDepthWidthCurve");
                    GetTopAndBottomOfCurve(
                        UnitIndex.Meters,
                        "IrregClosedDepthWidthCurve_IrregClosedElevation",
                        curveField, index, out bottom, out top);
                    rise = top - bottom;
                    break;
                case CatalogConduitShapeEnum.SquareCMP:
                    // Square CMP reads its span from the bottom width column.
                    IUnitizedField bottomWidthField = clDAO.Field("ClassSizeCollection_BottomWidth") as IUnitizedField;
                    span = bottomWidthField.GetDoubleValue(index);
                    rise = riseField.GetDoubleValue(index);
                    break;
                case CatalogConduitShapeEnum.IrregularChannel:
                    // The channel curve is read from the catalog entry, keyed by the catalog
                    // element's own ID.
                    curveField = GetStandardField(el.Manager.DomainDataSet, (int)SupportElementType.CatalogConduitElementManager, "IrregularChannelCollection");
                    GetTopAndBottomOfCurve(
                        UnitIndex.Meters,
                        "IrregularChannelCollection_Elevation",
                        curveField, el.Id, out bottom, out top);
                    rise = top - bottom;
                    break;
                default:
                    rise = 0;
                    span = 0;
                    break;
            }
        }

		/// <summary>
		/// Support-element lookup: it takes no alternative type and never consults the alternative
		/// flag.
		/// </summary>
		protected static IField GetStandardField(IDomainDataSet domainDataSet, int elementType, string attribute)
		{
            return domainDataSet.FieldManager.SupportElementField(attribute, elementType);
        }

		/// <summary>
		/// Every physical field lookup in this class, except those made through GetField, passes
		/// through here. With the flag set, it returns the field bound to the stored physical
		/// alternative ID; otherwise it returns the default domain-element field for the
		/// alternative type.
		/// </summary>
		protected static IField GetStandardField(IDomainDataSet domainDataSet, int elementType, int alternativeType, string attribute)
		{
            if (m_UseAlternativeFields)
            {
                return domainDataSet.FieldManager.AlternativeField(attribute, alternativeType, elementType, m_intPhysAltID);
            }
            else
            {
                return domainDataSet.FieldManager.DomainElementField(attribute, alternativeType, elementType);
            }
        }

		/// <summary>
		/// Unlike GetStandardField, this always returns the default domain-element field, cast to
		/// IDomainElementField.
		/// </summary>
		protected static IDomainElementField GetField(IDomainDataSet domainDataSet, int elementType, int alternativeType, string attribute)
		{
            return (IDomainElementField)domainDataSet.FieldManager.DomainElementField(attribute, alternativeType, elementType);
		}

        /// <summary>
        /// Wraps the physical field, looked up through GetStandardField and so following the
        /// alternative flag, in a ReferenceField. Callers read element IDs from it, such as the
        /// upstream pond ID.
        /// </summary>
        protected static IField GetReferenceField(IDomainDataSet domainDataSet, int elementTypeID, int alternativeTypeID, string fieldName)
        {
            ReferenceField field =
                new ReferenceField(GetStandardField(domainDataSet, elementTypeID, alternativeTypeID, fieldName) as IEditField);
            return field;
        }

        /// <summary>
        /// Physical alternative ID used by GetStandardField while the flag is set; it is read only
        /// when m_UseAlternativeFields is true.
        /// </summary>
        private static int m_intPhysAltID;
        /// <summary>
        /// Static, so all callers share it. The scenario overloads set it to true around their
        /// inner call and back to false afterwards.
        /// </summary>
        private static bool m_UseAlternativeFields;
    }
}

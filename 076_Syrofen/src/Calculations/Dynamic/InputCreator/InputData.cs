/*
 * Turns a scenario's network model into per-element data for the dynamic calculation engine: how
 * many computational sections each node contributes and how long they are, link and gutter
 * lengths, channel cross-section data, invert elevations and equivalent circular diameters of
 * conduits. The constructor stores the scenario inputs, caches an element-id-to-type table and
 * creates the helper objects for control structures and pumps, passing itself to each. Most
 * queries start from GetDomainElementType, which reads that table, and then branch on node, link,
 * conduit type or conduit shape. Invalid input is handled in two steps: a notification is added to
 * the shared notification list, and then a ValidationException is thrown.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Hydraulics;
using Syrofen.Hydraulics.InletElements;
using Syrofen.Garvivik.Validation;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Domain.StormSewer;


#endregion

namespace Syrofen.Calculations.Dynamic.InputCreator
{
    public partial class InputData : IDisposable
    {
        /// <summary>
        /// Upper limit applied by GetTransitionLengthOfSectionNode, so no transition section is
        /// longer than 250, whatever the input or the top-width rule gives.
        /// </summary>
        const double MaximumTransitionLength = 250;

        /// <summary>
        /// Filled by AddAllSectionNodePropertiesToHashtables and keyed by cross-section node id;
        /// holds the CxDataTypeEnum of every trapezoidal or generic node, matching the data object
        /// stored under the same key in the next table.
        /// </summary>
        Hashtable crossSectionNodeIdCrossSectionTypeTable = null;
        /// <summary>
        /// Holds a ChannelCrossSectionData_Trapezoidal or ChannelCrossSectionData_Generic per node
        /// id, so readers must cast according to the type stored in the previous table.
        /// </summary>
        Hashtable crossSectionNodeIdCrossSectionDataTable = null;
        /// <summary>
        /// Created empty in the constructor together with the two cross-section tables.
        /// </summary>
        Hashtable conduitChannelIdCompositeOutletStructureIdTable = null;
        IHmIDToObjectDictionary manholeLabels = null;
        IHmIDToObjectDictionary catchBasinLabels = null;
        IHmIDToObjectDictionary pondLabels = null;
        IHmIDToObjectDictionary crossSectionNodeLabels = null;
        IHmIDToObjectDictionary headwallNodeLabels = null;
        IHmIDToObjectDictionary outfallLabels = null;
        IHmIDToObjectDictionary conduitLabels = null;
        IHmIDToObjectDictionary channelLabels = null;
        IHmIDToObjectDictionary outletStructureLabels = null;
        IHmIDToObjectDictionary gutterLabels = null;
        IHmIDToObjectDictionary catalogPipeLabels = null;
        IHmIDToObjectDictionary wetwellLabels = null;
        IHmIDToObjectDictionary pumpLabels = null;
        IHmIDToObjectDictionary pressurePipeLabels = null;
        IHmIDToObjectDictionary pressureJunctionLabels = null;
        IHmIDToObjectDictionary airValveLabels = null;

        /// <summary>
        /// Shared with the helpers and validators: every error found here is appended to this list
        /// before the matching exception is thrown, so callers can report it after catching.
        /// </summary>
        protected IList userNotificationList = null;
        /// <summary>
        /// Passed through to validation calls to format numbers in notification messages.
        /// </summary>
        protected IDictionary numericFormatterMap = null;
        // hydraulic element ids
        HmIDCollection manholeIDs = null;
        HmIDCollection catchbasinIDs = null;
        HmIDCollection wetwellIDs = null;
        HmIDCollection pondIDs = null;
        /// <summary>
        /// Forwarded as IsRunningCalculation to the circular diameter validation in
        /// GetUserDefinedConduit.
        /// </summary>
        bool m_isRunningCalculation = true;

        /// <summary>
        /// Each inlet option value below starts at zero and is paired with a flag that starts
        /// false.
        /// </summary>
        GrateFlowOption m_GrateFlowOption = 0;
        bool m_IsGrateFlowOptionSet = false;
        CombinationCalculationOption m_CombInletGradeOption = 0;
        bool m_IsCombInletGradeOptionSet = false;
        CombinationCalculationOption m_CombInletSagOption = 0;
        bool m_IsCombInletSagOptionSet = false;
        bool m_NeglectGutterCrossSlopeForSideFlow = false;
        bool m_IsNeglectGutterCrossSlopeForSideFlowSet = false;
        /// <summary>
        /// Both tractive stress maps start null.
        /// </summary>
        IDictionary m_hasConduitLocalTractiveStressMap = null;
        IDictionary m_conduitLocalTractiveStressMap = null;

        #region Constructors

        /// <summary>
        /// Convenience overload that chains to the full constructor with detailed-data validation
        /// turned off.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        public InputData(int scenarioId, DomainNetworkElementInput networkinput, SupportElementElementInput supportinput,
         IList userNotificationList, IDictionary numericFormatterMap)
            : this(scenarioId, networkinput, supportinput, userNotificationList, numericFormatterMap, false)
        {
        }

        /// <param name="validateDetailedData">Whether to validate all the detail data</param>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        public InputData(int scenarioId, DomainNetworkElementInput networkinput, SupportElementElementInput supportinput,
         IList userNotificationList, IDictionary numericFormatterMap, bool validateDetailedData)
        {
            // Stored before the helper objects are built below, because each helper is given these
            // same values and a reference to this instance.
            this.scenarioId = scenarioId;
            this.networkinput = networkinput;
            this.supportinput = supportinput;
            this.userNotificationList = userNotificationList;
            this.numericFormatterMap = numericFormatterMap;

            // When true, the extra shape checks in GetUserDefinedConduit (radius, triangle height,
            // power exponent, rise and span) are run, and the flag is also passed to each helper
            // object.
            validateDetailData = validateDetailedData;

            // Filled here so that GetDomainElementType can look up ids directly;
            // GetDomainElementType rebuilds the table only if this field is later found null.
            elementIdTypeTable = networkinput.DomainDataSet.DomainElementIdTable(true);

            manholeMan = networkinput.DomainDataSet.ManholeElementManager;
            catchBasinMan = networkinput.DomainDataSet.CatchBasinElementManager;
            conduitMan = networkinput.DomainDataSet.ConduitElementManager;
            crossNodeMan = networkinput.DomainDataSet.CrossSectionNodeElementManager;
            outfallMan = networkinput.DomainDataSet.OutfallElementManager;


            // These tables start empty; the two cross-section tables are filled only when
            // AddAllSectionNodePropertiesToHashtables is called.
            crossSectionNodeIdCrossSectionTypeTable = new Hashtable();
            crossSectionNodeIdCrossSectionDataTable = new Hashtable();
            conduitChannelIdCompositeOutletStructureIdTable = new Hashtable();

            // The four helpers are given this instance and the notification list passed in here;
            // replacing the list later through SetUserNotificationList changes only this object's
            // field.
            conduitControlStructureData = new ConduitControlStructureData(this.scenarioId, this.networkinput, this.supportinput, this, this.userNotificationList, this.numericFormatterMap, validateDetailData);
            linkControlStructureData = new LinkControlStructureData(this.scenarioId, this.networkinput, this.supportinput, this, this.userNotificationList, this.numericFormatterMap, validateDetailData);
            channelControlStructureData = new ChannelControlStructureData(this.scenarioId, this.networkinput, this.supportinput, this, this.userNotificationList, this.numericFormatterMap, validateDetailData);
            pumpData = new PumpData(this.scenarioId, this.networkinput, this.supportinput, this, this.userNotificationList, this.numericFormatterMap, validateDetailData);
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Replaces the list that later notifications raised by this object are appended to.
        /// </summary>
        public void SetUserNotificationList(IList notificationList)
        {
            userNotificationList = notificationList;
        }

        /// <summary>
        /// Loads every cross-section node of the network into the two lookup tables, so that later
        /// code can fetch a node's shape type and parsed shape data by id. Nodes whose data type is
        /// neither trapezoidal nor generic are skipped and get no entry. Hashtable.Add throws on a
        /// key that is already present, so calling this a second time on the same instance fails at
        /// the first node.
        /// </summary>
        public void AddAllSectionNodePropertiesToHashtables()
        {
            HmIDCollection crossSectionNodeIdList = NetworkInput.DomainDataSet.CrossSectionNodeElementManager.ElementIDs();
            for (int i = 0; i < crossSectionNodeIdList.Count; i++)
            {
                int nodeId = crossSectionNodeIdList[i];
                CrossSectionNodeElement crossSectionNode =
                   (CrossSectionNodeElement)NetworkInput.DomainDataSet.CrossSectionNodeElementManager.Element(nodeId);
                // Each shape class reads its own fields through SetDataForCrossSectionNode; the
                // generic one also takes the scenario id and notification list so it can report
                // problems with the data.
                switch (crossSectionNode.CxDataType)
                {
                    case CxDataTypeEnum.Trapezoidal:
                        {
                            ChannelCrossSectionData_Trapezoidal csData = new ChannelCrossSectionData_Trapezoidal();
                            csData.SetDataForCrossSectionNode(this.NetworkInput, nodeId);
                            crossSectionNodeIdCrossSectionTypeTable.Add(nodeId, CxDataTypeEnum.Trapezoidal);
                            crossSectionNodeIdCrossSectionDataTable.Add(nodeId, csData);
                            break;
                        }
                    case CxDataTypeEnum.Generic:
                        {
                            ChannelCrossSectionData_Generic csData_generic = new ChannelCrossSectionData_Generic(scenarioId, userNotificationList);
                            csData_generic.SetDataForCrossSectionNode(this.NetworkInput, nodeId);
                            crossSectionNodeIdCrossSectionTypeTable.Add(nodeId, CxDataTypeEnum.Generic);
                            crossSectionNodeIdCrossSectionDataTable.Add(nodeId, csData_generic);
                            break;
                        }
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Decides how a headwall contributes to the computational grid. A headwall whose derived
        /// boundary type is anything other than none or boundary element gets zero sections and
        /// zero length. One without a cross section always gets two sections 3 long. One with a
        /// cross section gets a single zero-length section when its links are channels (only the
        /// next link for the first node, both links otherwise), and otherwise two sections spanning
        /// its transition length. preLinkId is read only when isFirstNode is false.
        /// </summary>
        void GetNumberOfSectionsAndLengthOfHeadwall(int nodeId, int nextLinkId, int preLinkId, out int sectionNum,
            out double length, bool isFirstNode)
        {
            IDomainElementManager headwallNodeElementManager =
                NetworkInput.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall);
            IField hasXSField =
                headwallNodeElementManager.DomainElementField("Physical_HeadwallHasCrossSection", "Physical");
            IField boundaryTypeField = headwallNodeElementManager.ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");
            // The boundary type comes from a derived result field, not from user input, so it
            // reflects the headwall's computed boundary role.
            switch ((int)(boundaryTypeField.GetValue(nodeId)))
            {
                case (int)BoundaryKeyEnum.BCNone:
                case (int)BoundaryKeyEnum.BCBoundaryElement:
                    break;
                default:
                    {
                        sectionNum = 0;
                        length = 0.0;
                        return;
                    }
            }

            // Example: a headwall with a cross section, not first, between a conduit and a channel
            // does not meet the both-channels test, so it gets two sections whose length comes
            // from GetTransitionLengthOfSectionNode.
            bool hasXS = (bool)(hasXSField.GetValue(nodeId));
            if (hasXS == true)
            {
                if (isFirstNode == true)
                {
                    if (this.GetDomainElementType(nextLinkId) == DomainElementType.ChannelElementManager)
                    {
                        sectionNum = 1;
                        length = 0;
                    }
                    else
                    {
                        sectionNum = 2;
                        length = GetTransitionLengthOfSectionNode(nodeId);
                    }
                }
                else // not first node
                {
                    if (this.GetDomainElementType(preLinkId) == DomainElementType.ChannelElementManager &&
                        this.GetDomainElementType(nextLinkId) == DomainElementType.ChannelElementManager)
                    {
                        sectionNum = 1;
                        length = 0.0;
                    }
                    else
                    {
                        sectionNum = 2;
                        length = GetTransitionLengthOfSectionNode(nodeId); ;
                    }
                }
            }
            else
            {
                // Fixed default for headwalls without a cross section; no transition data is read
                // in this case.
                sectionNum = 2;
                length = 3;
            }
        }

        /// <summary>
        /// Section count only, with no length, for the node at the start of a path. Transitions and
        /// headwalls followed by a channel, and subsurface nodes, give 1; every other type,
        /// including unknown ones, gives 2. This is looser than
        /// GetNumberOfSectionsAndLengthOfFirstNode, which can return 0 for unhandled types and
        /// checks headwall boundary types.
        /// </summary>
        public int GetNumberOfSectionsOfFirstNode(int nodeId, int nextLinkId)
        {
            DomainElementType elementType = this.GetDomainElementType(nodeId);
            if (((elementType == DomainElementType.Transition ||
                  elementType == DomainElementType.Headwall) &&
                  this.GetDomainElementType(nextLinkId) == DomainElementType.ChannelElementManager) ||
                  elementType == DomainElementType.SubsurfaceNodeElement)
            {
                return 1;
            }
            else
            {
                return 2;
            }
        }



        /// <summary>
        /// Section count for an interior node between preLinkId and nextLinkId. Structure-type
        /// nodes always give 2. Transitions and headwalls give 1 only when both neighbours are
        /// channels. Any other element type throws a plain Exception, so callers must pass only
        /// node types listed here.
        /// </summary>
        public int GetNumberOfSectionsOfNode(int preLinkId, int nodeId, int nextLinkId)
        {
            DomainElementType elementType = this.GetDomainElementType(nodeId);
            if (elementType == DomainElementType.ManholeElementManager ||
                elementType == DomainElementType.CatchBasinElementManager ||
                elementType == DomainElementType.OutfallElementManager ||
                elementType == DomainElementType.PondElementManager ||
                elementType == DomainElementType.JunctionElement ||
                elementType == DomainElementType.StormNodeElement ||
                elementType == DomainElementType.WetWellElementManager)
            {
                return 2;
            }
            else if (elementType == DomainElementType.Transition ||
                      elementType == DomainElementType.Headwall)
            {
                if (this.GetDomainElementType(preLinkId) == DomainElementType.ChannelElementManager &&
                     this.GetDomainElementType(nextLinkId) == DomainElementType.ChannelElementManager)
                {
                    return 1;
                }
                else
                {
                    // A transition with a conduit on both sides is rejected: a calculation-level
                    // error is added to the notification list first, then a ValidationException
                    // carrying the looked-up message text is thrown.
                    if (elementType == DomainElementType.Transition
                        && GetDomainElementType(preLinkId) == DomainElementType.ConduitElementManager
                        && GetDomainElementType(nextLinkId) == DomainElementType.ConduitElementManager)
                    {
                        IUserNotification userNotification = new CalculationUserNotification(
                              0,
                              NotificationLevel.Error,
                              MessageKeys.Node_OutfallTransitionedByChannelsOnBothSide.ToString(),
                              "HydraulicsValidationSource",
                              nodeId,
                              string.Empty,
                              this.scenarioId);
                        userNotificationList.Add(userNotification);
                        throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
                    }
                    else

                    {
                        return 2;
                    }

                }

            }
            else
                throw new Exception("InputData::GetNumberOfSectionsOfNode : elementType is not one of the following (Manhole, Catchbasin, Pond)");
        }

        /// <summary>
        /// Section count and length for the node at the start of a path; derived types may override
        /// it. Manholes and catch basins take their length from the structure's plan size.
        /// Transitions depend only on the next link. Headwalls delegate with preLinkId 0, which is
        /// ignored on the first-node path. Outfalls and ponds use a fixed 100. Subsurface nodes
        /// give one zero-length section, and unhandled types give 0 and 0 without an error.
        /// </summary>
        public virtual void GetNumberOfSectionsAndLengthOfFirstNode(int nodeId, int nextLinkId, out int sectionNum,
                                                                                                  out double length)
        {
            switch (GetDomainElementType(nodeId))
            {
                case DomainElementType.ManholeElementManager:
                case DomainElementType.CatchBasinElementManager:
                    {
                        sectionNum = 2;
                        // Circular structures use their diameter and box structures their length;
                        // any other structure type falls back to 5.0. So a circular manhole of
                        // diameter 1.2 gives two sections with length 1.2.
                        GravityStructureType gravityStructureType
                            = networkinput.GravityStructureInput().GravityStructureType(nodeId);
                        if (gravityStructureType == GravityStructureType.Circular)
                            length = networkinput.GravityStructureInput().CircularStructureType_Diameter(nodeId);
                        else if (gravityStructureType == GravityStructureType.Box)
                            length = networkinput.GravityStructureInput().BoxStructureType_Length(nodeId);
                        else
                            length = 5.0;
                        break;
                    }

                case DomainElementType.Transition:
                    {
                        if (GetDomainElementType(nextLinkId) == DomainElementType.ChannelElementManager)
                        {
                            sectionNum = 1;
                            length = 0.0;
                        }
                        else
                        {
                            sectionNum = 2;
                            length = GetTransitionLengthOfSectionNode(nodeId);
                        }

                        break;
                    }

                case DomainElementType.Headwall:
                    {
                        GetNumberOfSectionsAndLengthOfHeadwall(nodeId, nextLinkId, 0, out sectionNum, out length, true);
                        break;
                    }

                case DomainElementType.OutfallElementManager:
                case DomainElementType.PondElementManager:
                    {
                        sectionNum = 2;
                        length = 100.0;
                        break;
                    }

                case DomainElementType.SubsurfaceNodeElement:
                    {
                        sectionNum = 1;
                        length = 0;
                        break;
                    }

                default:
                    {
                        sectionNum = 0;
                        length = 0.0;
                        break;
                    }
            }
        }

        /// <summary>
        /// Interior-node version of GetNumberOfSectionsAndLengthOfFirstNode. Transitions use both
        /// neighbouring links: a single zero-length section only between two channels. Unlike
        /// GetNumberOfSectionsOfNode, unlisted types do not throw; they keep the 0 and 0 preset in
        /// the else branch, and subsurface nodes have no case here.
        /// </summary>
        public virtual void GetNumberOfSectionsAndLengthOfNode(int preLinkId, int nodeId, int nextLinkId,
             out int sectionNum, out double length)
        {
            DomainElementType elementType = this.GetDomainElementType(nodeId);
            if (elementType == DomainElementType.ManholeElementManager || elementType == DomainElementType.CatchBasinElementManager)
            {
                sectionNum = 2;
                GravityStructureType gravityStructureType
                    = networkinput.GravityStructureInput().GravityStructureType(nodeId);
                if (gravityStructureType == GravityStructureType.Circular)
                {
                    length = networkinput.GravityStructureInput().CircularStructureType_Diameter(nodeId);
                }
                else if (gravityStructureType == GravityStructureType.Box)
                {
                    length = networkinput.GravityStructureInput().BoxStructureType_Length(nodeId);
                }
                else
                    length = 5.0;

            }
            else
            {
                // Presets both outputs so every branch below, including the fall-through for
                // unlisted types, leaves them assigned.
                length = 0.0;
                sectionNum = 0;
                if (elementType == DomainElementType.Transition)
                {
                    if (this.GetDomainElementType(preLinkId) == DomainElementType.ChannelElementManager &&
                    this.GetDomainElementType(nextLinkId) == DomainElementType.ChannelElementManager)
                    {
                        sectionNum = 1;
                        length = 0.0;
                    }
                    else
                    {
                        sectionNum = 2;
                        length = GetTransitionLengthOfSectionNode(nodeId);
                    }
                }
                else if (elementType == DomainElementType.Headwall)
                {
                    GetNumberOfSectionsAndLengthOfHeadwall(nodeId, nextLinkId, preLinkId, out sectionNum,
                                                                      out length, false);
                }
                else if (elementType == DomainElementType.OutfallElementManager || GetDomainElementType(nodeId) == DomainElementType.PondElementManager)
                {
                    sectionNum = 2;
                    length = 100.0;
                }
            }
        }

        /// <summary>
        /// Maps an element id to its domain type through the cached table, rebuilding the table
        /// from the domain data set if the field is null. An id that is not in the table causes an
        /// exception whose text includes the id formatted with the invariant culture, so callers
        /// never get a default type.
        /// </summary>
        public virtual DomainElementType GetDomainElementType(int elementId)
        {
            if (elementIdTypeTable == null)
                elementIdTypeTable = NetworkInput.DomainDataSet.DomainElementIdTable(true);

            if (elementIdTypeTable.Contains(elementId))
                return (DomainElementType)elementIdTypeTable[elementId];
            else
            {
                throw new Exception(TextManager.Current["hcdi.error.InputDataGetDomainElementTypeElementWithIDDoesntExistInProject",
                        elementId.ToString(CultureInfo.InvariantCulture)]);
            }
        }



        /// <summary>
        /// Length of a transition at a cross-section node: the larger of the user-entered gradual
        /// transition length and the length derived by the node's shape data, capped at
        /// MaximumTransitionLength. For non-gradual transitions the user value counts as 0, and
        /// shapes other than trapezoidal or generic derive 0. Example: gradual input 40 and derived
        /// 60 give 60; gradual input 300 gives 250.
        /// </summary>
        double GetTransitionLengthOfSectionNode(int crossNodeId)
        {
            // The element manager is resolved from the node's own type id, so the same code serves
            // transitions and headwalls, which both call this method.
            int elementTypeId = NetworkInput.DomainDataSet.DomainElementTypeID(crossNodeId);
            IDomainElementManager elementMan = NetworkInput.DomainDataSet.DomainElementManager(elementTypeId);
            TransitionTypeEnum transitionType =
                (TransitionTypeEnum)(elementMan.DomainElementField("TransitionType", "Physical").GetValue(crossNodeId));
            double lengthFromInput = 0;
            if (transitionType == TransitionTypeEnum.GradualType)
                lengthFromInput = (double)(elementMan.DomainElementField("GradualType_TransitionLength", "Physical").GetValue(crossNodeId));

            double lengthByTopWidth = 0;
            switch (NetworkInput.CrossSectionNodeElementInput().CxDataType(crossNodeId))
            {
                case CxDataTypeEnum.Trapezoidal:
                    ChannelCrossSectionData_Trapezoidal csData = new ChannelCrossSectionData_Trapezoidal();
                    csData.SetDataForCrossSectionNode(this.NetworkInput, crossNodeId);
                    lengthByTopWidth = csData.TransitionLength;
                    break;
                case CxDataTypeEnum.Generic:
                    ChannelCrossSectionData_Generic csData_generic = new ChannelCrossSectionData_Generic(scenarioId, userNotificationList);
                    csData_generic.SetDataForCrossSectionNode(this.NetworkInput, crossNodeId);
                    lengthByTopWidth = csData_generic.TrsitionLength;
                    break;
                default:
                    lengthByTopWidth = 0.0;
                    break;
            }

            // Taking the maximum means a user-entered length can lengthen the transition but never
            // make it shorter than the length derived from the shape.
            double transitionLength = lengthFromInput > lengthByTopWidth ? lengthFromInput : lengthByTopWidth;
            return transitionLength > MaximumTransitionLength ? MaximumTransitionLength : transitionLength;
        }

        /// <summary>
        /// Returns the node's physical invert elevation in meters: the unitized field's working
        /// unit is switched to meters before the value is read, whatever units the project shows.
        /// </summary>
        public double GetInvertOfChannelCrossSectionNode(int crossSectionNodeId)
        {
            int ElementTypeId = DomainDataSet.DomainElementTypeID(crossSectionNodeId);
            IUnitizedField field
                = DomainDataSet.FieldManager.DomainElementField("Physical_InvertElevation",
                                                                (int)AlternativeType.PhysicalAlternative, ElementTypeId) as IUnitizedField;
            field.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
            return field.GetDoubleValue(crossSectionNodeId);
        }
        /// <summary>
        /// Length of a link for the engine; derived types may override it. Conduits and channels
        /// use the user-defined length when that flag is set, otherwise the scaled geometric
        /// length. The result is then validated, which can add notifications. Virtual-link conduits
        /// return the fixed VIRTUALLINKLENGTH before any validation, and links of any other type
        /// get 0.1.
        /// </summary>
        public virtual double GetLengthOfLink(int linkId)
        {
            double ret;
            switch (GetDomainElementType(linkId))
            {
                case DomainElementType.ConduitElementManager:
                    {
                        if (NetworkInput.ConduitElementInput().ConduitShape(linkId)
                            == ConduitShapeEnum.VirtualLink)
                            return VIRTUALLINKLENGTH;

                        if (NetworkInput.BaseLinkInput().Physical_IsUserDefinedLength(linkId))
                            ret = NetworkInput.BaseLinkInput().Physical_UserDefinedLength(linkId);
                        else
                            ret = NetworkInput.ConduitElementInput().HMIGeometryScaledLength(linkId);

                        LinkValidation.ValidateLength(scenarioId, linkId, ret, DomainElementType.ConduitElementManager, this, userNotificationList, numericFormatterMap, true);
                        break;
                    }

                case DomainElementType.ChannelElementManager:
                    {
                        if (NetworkInput.BaseLinkInput().Physical_IsUserDefinedLength(linkId))
                            ret = NetworkInput.BaseLinkInput().Physical_UserDefinedLength(linkId);
                        else
                            ret = NetworkInput.ChannelElementInput().HMIGeometryScaledLength(linkId);
                        LinkValidation.ValidateLength(scenarioId, linkId, ret, DomainElementType.ChannelElementManager, this, userNotificationList, numericFormatterMap, true);
                        break;
                    }

                default:
                    {
                        ret = 0.1;
                        break;
                    }
            }
            return ret;
        }
        /// <summary>
        /// Gutter version of the link-length rule: the user-defined length if flagged, else the
        /// scaled geometric length, then validated as a gutter link.
        /// </summary>
        public double GetLenghOfGutter(int gutterId)
        {
            double ret;
            if (NetworkInput.BaseLinkInput().Physical_IsUserDefinedLength(gutterId))
                ret = NetworkInput.BaseLinkInput().Physical_UserDefinedLength(gutterId);
            else
                ret = NetworkInput.GutterLinkElementInput().HMIGeometryScaledLength(gutterId);
            LinkValidation.ValidateLength(scenarioId, gutterId, ret, DomainElementType.GutterLinkElementManager, this, userNotificationList, numericFormatterMap, true);
            return ret;
        }
        /// <summary>
        /// Engine name reported for the calculation option; derived input builders may override it.
        /// </summary>
        public virtual string CalcOptionEngineName
        {
            get
            {
                return "CivilStormDynamicEngine";
            }
        }

        /// <summary>
        /// Equivalent circular diameter of a conduit, by conduit type. User-defined conduits go
        /// through the shape-by-shape rules in GetUserDefinedConduit. Catalog conduits are first
        /// checked for a matching pipe catalog entry, then return 0 if the barrel count is below 1,
        /// otherwise the catalog diameter for that size and barrel count. Type None gives 0.1, and
        /// any other type throws a ValidationException.
        /// </summary>
        public double GetConduitDiameter(int conduitId)
        {
            ConduitTypeEnum csType = networkinput.ConduitElementInput().ConduitType(conduitId);
            switch (csType)
            {
                case ConduitTypeEnum.UserDefined:
                {
                        return GetUserDefinedConduit(conduitId);
                }
                               
                case ConduitTypeEnum.CatalogConduit:
                {
                    int catalogPipeId = NetworkInput.ConduitElementInput().CatalogPipeType_CatalogPipeID(conduitId);
                    IField field = DomainDataSet.FieldManager.DomainElementField("CatalogPipeType_CatalogPipeSize",
                                                                            "Physical",
                                                                            "Conduit");
                    // The catalog size text is read from the conduit's own field and passed both
                    // to the existence check and to the diameter lookup, so both use the same
                    // size.
                    string catalogPipeSize = (string)field.GetValue(conduitId);
                    ConduitValidation.ValidateIfConduitReferencedPipeCatalogExist(scenarioId, networkinput, conduitId, catalogPipeId,
                        catalogPipeSize, userNotificationList, true);
                    int numOfBarrels = NetworkInput.ConduitElementInput().Physical_NumberOfBarrels(conduitId);
                    if (numOfBarrels < 1)
                    {
                        return 0;
                    }
                    else
                    {
                        return GetCatalogPipeDiameter(catalogPipeId, conduitId, catalogPipeSize, numOfBarrels);
                    }

                }
                case ConduitTypeEnum.None:
                {
                    return 0.1; // simulating a circular pipe with a diameter of 0.1
                }
                default:
                {
                    throw new ValidationException("Cross-section type not supported");
                }
            }
        }

        /// <summary>
        /// Computes one diameter whose circle area matches the conduit's flow area, D =
        /// 2·sqrt(A/π), per user-defined shape. Circular, trapezoidal, generic, irregular closed
        /// and virtual-link shapes return early and skip the final rise/span check. All other cases
        /// break out, so rise and span, filled through the ref parameters or read directly, are
        /// checked at the end when validateDetailData is set. A missing shape selection is fatal,
        /// and unlisted shapes give 0.
        /// </summary>
        private double GetUserDefinedConduit(int conduitId)
        {
            double rise = 0.0;
            double span = 0.0;
            double ret = 0.0;
            int numOfBarrels = 1;
            ConduitShapeEnum csShape = NetworkInput.ConduitElementInput().ConduitShape(conduitId);
            switch (csShape)
            {
                // Several circular barrels are replaced by one circle of the same total area, so
                // the diameter grows with the square root of the barrel count. Example: diameter
                // 0.5 with 4 barrels gives 0.5 × 2 = 1.0.
                case ConduitShapeEnum.CircularConduitType:
                {
                    double localDiameter = NetworkInput.ConduitElementInput().ConduitDiameter(conduitId);
                    ConduitValidation.ValidateLocalCircularDiameter(scenarioId, conduitId, localDiameter,
                                                                       userNotificationList, numericFormatterMap, IsRunningCalculation);
                    numOfBarrels = NetworkInput.ConduitElementInput().Physical_NumberOfBarrels(conduitId);
                    if (numOfBarrels > 1)
                        ret = localDiameter * Math.Sqrt(numOfBarrels);
                    else
                        ret = localDiameter;
                    return ret;
                }
                case ConduitShapeEnum.Arched:
                {
                    // The coefficients passed to the rise helpers scale rise squared to the area
                    // of one barrel of that shape; the rise-and-span cases pass their coefficient
                    // on to GetDiameterByRiseSpan along with the barrel count.
                    ret = GetDiameterByRiseSpanMultipleBarrels(conduitId, 1, ref rise, ref span);
                    break;
                }
                case ConduitShapeEnum.Ellipse5788:
                {
                    ret = GetDiameterByRiseMultipleBarrels(conduitId, 0.8, ref rise);
                    break;
                }
                case ConduitShapeEnum.Pipe_Arch_9362:
                {
                    ret = GetDiameterByRiseMultipleBarrels(conduitId, 0.8 * 0.667, ref rise);
                    break;
                }
                case ConduitShapeEnum.Ellipse78585:
                {
                    ret = GetDiameterByRiseSpanMultipleBarrels(conduitId, 0.85, ref rise, ref span);
                    break;
                }
                case ConduitShapeEnum.HorizontalEllipse:
                {
                    ret = GetDiameterByRiseMultipleBarrels(conduitId, 0.9, ref rise);
                    break;
                }
                case ConduitShapeEnum.BoxCulvert:
                {
                    ret = GetDiameterByRiseSpanMultipleBarrels(conduitId, 5.0/6, ref rise, ref span);
                    break;
                }
                case ConduitShapeEnum.VerticalEllipse:
                {
                    ret = GetDiameterByRiseMultipleBarrels(conduitId, 0.85, ref rise);
                    break;
                }
                case ConduitShapeEnum.TrapezoidalConduitType:
                {
                    ChannelCrossSectionData_Trapezoidal csTrapezoidal = new ChannelCrossSectionData_Trapezoidal();
                    csTrapezoidal.SetDataForConduitChannel(this.NetworkInput, conduitId);
                    // Trapezoidal and generic shapes take the equivalent diameter computed by
                    // their own cross-section class instead of the area formula here.
                    return csTrapezoidal.EquivalentDiameter;
                }
                case ConduitShapeEnum.Rectangular_1_x_1_5:
                {
                    // The rectangular cases call GetDiameterByRiseSpan directly with a barrel
                    // count of 1, so the conduit's own barrel count is not read for them.
                    ret = GetDiameterByRiseSpan(conduitId, 1, 1, ref rise, ref span);
                    break;
                }
                case ConduitShapeEnum.GenericConduitType:
                {
                    ChannelCrossSectionData_Generic csGeneric = new ChannelCrossSectionData_Generic(this.scenarioId,this.userNotificationList);
                    csGeneric.SetDataForCrossSectionNode(this.networkinput, conduitId);
                    return csGeneric.EquivalentDiameter;
                }
                case ConduitShapeEnum.IrregularClosedSectionType:
                {
                    return GetIrregularClosedSectionDiameter(conduitId);
                }                
                case ConduitShapeEnum.SemiCircularConduitType:
                {
                    ret = GetDiameterByRiseMultipleBarrels(conduitId, Math.PI / 2, ref rise);
                    break;
                }
                case ConduitShapeEnum.Semi_Elliptical_0_5:
                {
                    ret = GetDiameterByRiseMultipleBarrels(conduitId, 0.36, ref rise);
                    break;
                }
                case ConduitShapeEnum.Semi_Elliptical_5786:
                {
                    ret = GetDiameterByRiseMultipleBarrels(conduitId, 0.9, ref rise);
                    break;
                }
                case ConduitShapeEnum.Rectangular_1x_0_75:
                {
                    ret = GetDiameterByRiseSpan(conduitId, 0.75, 1, ref rise, ref span);
                    break;
                }
                case ConduitShapeEnum.Rectangular_1_x_0_5:
                {
                    ret = GetDiameterByRiseSpan(conduitId, 0.5, 1, ref rise, ref span);
                    break;
                }
                case ConduitShapeEnum.Rectangular_Round_Bottom:
                {
                    // Area is a rise-by-span rectangle plus a full circle of the bottom radius,
                    // whose field is read in meters. Example: rise 1, span 2, radius 0.5 give area
                    // 2 + 0.785 = 2.785 and a diameter of 2·sqrt(2.785/π) ≈ 1.88.
                    rise = NetworkInput.ConduitElementInput().ConduitRise(conduitId);
                    span = NetworkInput.ConduitElementInput().ConduitSpan(conduitId);
                    IField radiusField = NetworkInput.DomainDataSet.ConduitElementManager
                                         .DomainElementField("RectRoundChannelType_RectBottomRadius", "Physical");
                    ((IUnitizedField)radiusField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
                    double bottomRadius = (double)radiusField.GetValue(conduitId);
                    if (validateDetailData)
                        ConduitValidation.ValidateRectangularRoundChannelRadius(this.scenarioId, conduitId, bottomRadius, span,
                            userNotificationList, numericFormatterMap, true);
                    double area = rise * span + Math.PI * bottomRadius * bottomRadius;
                    if (area > 0)
                        ret = 2 * Math.Sqrt(area / Math.PI);
                    else
                        ret = 0;
                    break;
                }
                case ConduitShapeEnum.Triangular_Bottom:
                {
                    rise = NetworkInput.ConduitElementInput().ConduitRise(conduitId);
                    span = NetworkInput.ConduitElementInput().ConduitSpan(conduitId);
                    IField triHeightField = NetworkInput.DomainDataSet.ConduitElementManager
                                            .DomainElementField("RectTriangleChannelType_RectTriangleTriangleHeight", "Physical");
                    ((IUnitizedField)triHeightField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
                    double triHeight = (double)triHeightField.GetValue(conduitId);
                    if (validateDetailData)
                        ConduitValidation.ValidateRectangularTriangularChannelTriangleHeight(this.scenarioId, conduitId, rise, triHeight,
                            userNotificationList, numericFormatterMap, true);
                    // Area is the rectangle plus a triangle with the span as base and triHeight as
                    // height.
                    double area = rise * span + triHeight * span / 2;
                    if (area > 0)
                        ret = 2 * Math.Sqrt(area / Math.PI);
                    else
                        ret = 0;
                    break;
                }
                case ConduitShapeEnum.Circular_Bottom_Sewer:
                {
                    rise = NetworkInput.ConduitElementInput().ConduitRise(conduitId);
                    span = NetworkInput.ConduitElementInput().ConduitSpan(conduitId);
                    // Area is the rectangle plus a half circle whose diameter is the span.
                    // Example: rise 1, span 1 give 1 + π/8 ≈ 1.393 and a diameter of about 1.33.
                    double area = rise * span + Math.PI / 2 * (span / 2) * (span / 2);
                    if (area > 0)
                        ret = 2 * Math.Sqrt(area / Math.PI);
                    else
                        ret = 0;
                    break;
                }
                case ConduitShapeEnum.Power_Function:
                {
                    // The diameter comes only from rise and span with coefficient 0.65; the
                    // exponent is read only so it can be validated, and it does not change the
                    // result.
                    ret = GetDiameterByRiseSpan(conduitId, 0.65, 1, ref rise, ref span);
                    IField exponentField = NetworkInput.DomainDataSet.ConduitElementManager
                                           .DomainElementField("PowerChannelType_PowerExponenet", "Physical");
                    double exp = (double)exponentField.GetValue(conduitId);
                    if (validateDetailData)
                        ConduitValidation.ValidatePowerFunctionChannelPowerExponent(this.scenarioId, conduitId, exp, userNotificationList,
                            numericFormatterMap, true);
                    break;
                }
                case ConduitShapeEnum.VirtualLink:
                {
                    return 1;
                }
                default:
                {                    
                    // A conduit with no shape chosen gets a fatal notification recorded before the
                    // ValidationException, so the calculation stops with a reportable reason.
                    if (csShape == ConduitShapeEnum.NoSelection)
                    {
                        IUserNotification userNotification = new CalculationUserNotification(
                                3,
                                NotificationLevel.FatalError,
                                "NoConduitShapeSpecified",
                                "HydraulicsValidationSource",
                                conduitId, string.Empty,
                                this.scenarioId,
                                new object[0], new Unit[0], new string[0], -1);
                        userNotificationList.Add(userNotification);
                        throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
                    }
                    rise = 0;
                    span = 0;
                    ret = 0;
                    break;
                }

            }
            // Runs for every shape that reached a break, including the zero-diameter fallback,
            // which passes rise and span of 0.
            if (validateDetailData)
                ConduitValidation.ValidateLocalRiseSpan(this.scenarioId, conduitId, rise, span, csShape,
                    userNotificationList, numericFormatterMap, true);
            return ret;
        }

        /// <summary>
        /// Reads the conduit's barrel count and hands it to GetDiameterByRise, so multi-barrel
        /// conduits of rise-only shapes are sized by total area.
        /// </summary>
        private double GetDiameterByRiseMultipleBarrels(int conduitId, double coefficient, ref double rise)
        {
            int numOfBarrels = NetworkInput.ConduitElementInput().Physical_NumberOfBarrels(conduitId);
            return GetDiameterByRise(conduitId, coefficient, numOfBarrels, ref rise);
        }
        /// <summary>
        /// Area is rise² × coefficient × barrels, turned into D = 2·sqrt(A/π). The rise is written
        /// back through the ref parameter before the check, so the caller can validate it even when
        /// 0 is returned for a zero or negative area or no barrels. Example: rise 1, coefficient
        /// 0.8, one barrel give 2·sqrt(0.8/π) ≈ 1.01.
        /// </summary>
        private double GetDiameterByRise(int conduitId, double coefficient, int numOfBarrels, ref double rise)
        {
            rise = NetworkInput.ConduitElementInput().ConduitRise(conduitId);
            double singleAreaCoefficient = rise * rise * coefficient;
            if (singleAreaCoefficient > 0 && numOfBarrels > 0)
                return 2 * Math.Sqrt(singleAreaCoefficient * numOfBarrels / Math.PI);
            else
                return 0;
        }
        /// <summary>
        /// Rise-and-span counterpart of GetDiameterByRiseMultipleBarrels: reads the barrel count
        /// and passes it, with the coefficient, to GetDiameterByRiseSpan, which also fills rise and
        /// span for the later validation.
        /// </summary>
        private double GetDiameterByRiseSpanMultipleBarrels(int conduitId, double coefficient, ref double rise, ref double span)
        {
            int numOfBarrels = NetworkInput.ConduitElementInput().Physical_NumberOfBarrels(conduitId);
            return GetDiameterByRiseSpan(conduitId, coefficient, numOfBarrels, ref rise, ref span);
        }

        #endregion Methods

        #region Fields

        /// <summary>
        /// Source of all domain data read here; the NetworkInput and DomainDataSet members used
        /// above read from this model.
        /// </summary>
        DomainNetworkElementInput networkinput;
        SupportElementElementInput supportinput;
        /// <summary>
        /// Cache behind GetDomainElementType; it is protected, and any code that sets it to null
        /// makes the next lookup rebuild it from the domain data set.
        /// </summary>
        protected IDictionary elementIdTypeTable;
        ManholeElementManager manholeMan;
        CatchBasinElementManager catchBasinMan;
        ConduitElementManager conduitMan;
        CrossSectionNodeElementManager crossNodeMan;
        OutfallElementManager outfallMan;
        /// <summary>
        /// Set once in the constructor from the validateDetailedData argument.
        /// </summary>
        protected bool validateDetailData;
        protected int scenarioId;

        /// <summary>
        /// Length returned by GetLengthOfLink for virtual-link conduits, before any length
        /// validation.
        /// </summary>
        const double VIRTUALLINKLENGTH = 20;

        IDictionary tapIdIsActiveDic;
        /// <summary>
        /// The pump and control-structure helpers below are created in the constructor and share
        /// this instance's scenario, inputs and notification list.
        /// </summary>
        PumpData pumpData;

        ConduitControlStructureData conduitControlStructureData;
        LinkControlStructureData linkControlStructureData;
        ChannelControlStructureData channelControlStructureData;
        #endregion

        #region Hydraulic Parameters



        const double ComparisonSmallValue = 0.01;

        #endregion


    }
}

/*
 * Supplies the callbacks the storm sewer element editor uses to decide, field by field, how each
 * row behaves: a filtered roughness choice list, plus boolean predicates driven by element type,
 * physical field values, topology start and stop node types, and solver-aware custom include
 * filters. Each callback takes a field definition and an element ID, reads values through the
 * owning editor model, and returns a list or a bool. Many of them also leave the dependentField
 * member pointing at the field that decided the answer, or reset it to null. The custom filters
 * empty two owner maps, combine exclusion, enumerated, custom and solver checks, and return the
 * negation of that combined include result.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.StormSewer.Library;
using Syrofen.Support.Support;
using System.Collections;

namespace Syrofen.StormSewerProduct.EditorModel.Domain
{
    public abstract partial class GenericStormSewerDomainElementEditorModelBase
    {
        private sealed partial class DependentFieldClosure
        {
            // The editor model the delegates below read, and the dependent field each one reads last.
            public GenericStormSewerDomainElementEditorModelBase owner;
            /// <summary>
            /// Some delegates set this to the field that decided their result and reset it to null
            /// when a later check decides instead. The roughness and depth delegates clear it on
            /// entry; the custom filters never touch it.
            /// </summary>
            public IField dependentField;
            /// <summary>
            /// The non-enumerated branches of the ShareNode, ActiveSolver, Gutter and CrossSection
            /// filters pass this member, not the attribute they resolve, to ApplyCustomFilter.
            /// </summary>
            public IField field;

            #region Roughness

            /// <summary>
            /// Builds the full roughness list, then narrows it by element type, the conduit shape
            /// or channel CxDataType, and the active solver. For example, a non-circular conduit
            /// under "CivilStormDynamicEngine" gets the list filtered with {0, 1, 2}, while under
            /// any other solver it is filtered with {0}. Every element type other than channel and
            /// conduit gets the list back unfiltered.
            /// </summary>
            internal IList GetRoughnessTypeChoices(IFieldDefinition fieldDefinition, int domainElementID)
            {
                // Each branch below replaces choices with a filtered version of this one list, so
                // only a single filter is ever applied per call.
                IList choices = ChoiceFieldDefinitionFactory.NewFactoryChoiceList(owner.DomainElementField("RoughnessType", "Physical") as IEnumeratedField, true);
                // Channels take their filter from CxDataType: ArchPipe uses a solver-dependent
                // set, and any other data type is filtered with {0} whatever the solver.
                if (owner.ElementTypeID == (int)DomainElementType.ChannelElementManager)
                {
                    IField cxDataTypeField = owner.DomainElementField("CxDataType", "Physical");
                    if ((CxDataTypeEnum)cxDataTypeField.GetValue(domainElementID) == CxDataTypeEnum.ArchPipe)
                    {
                        // This is an exact, case-sensitive string comparison, so any other solver
                        // name, null included, takes the else branch and the smaller set.
                        if (owner.ActiveSolver == "CivilStormDynamicEngine")
                        {
                            // The dynamic engine gets the five-entry set; the other solvers get
                            // {0, 3, 4}, which leaves out 1 and 2.
                            choices = GenericFieldDefinitionFactory.FilterRoughnessList(choices, new int[] { 0, 1, 2, 3, 4 });
                        }
                        else
                        {
                            choices = GenericFieldDefinitionFactory.FilterRoughnessList(choices, new int[] { 0, 3, 4 });
                        }
                    }
                    else
                    {
                        choices = GenericFieldDefinitionFactory.FilterRoughnessList(choices, new int[] { 0 });
                    }
                }
                else if (owner.ElementTypeID == (int)DomainElementType.ConduitElementManager)
                {
                    // Conduits choose by shape: circular conduits use the same solver-dependent
                    // sets as ArchPipe channels.
                    IField shapeField = owner.DomainElementField("ConduitShape", "Physical");
                    if ((ConduitShapeEnum)shapeField.GetValue(domainElementID) == ConduitShapeEnum.CircularConduitType)
                    {
                        if (owner.ActiveSolver == "CivilStormDynamicEngine")
                        {
                            choices = GenericFieldDefinitionFactory.FilterRoughnessList(choices, new int[] { 0, 1, 2, 3, 4 });
                        }
                        else
                        {
                            choices = GenericFieldDefinitionFactory.FilterRoughnessList(choices, new int[] { 0, 3, 4 });
                        }
                    }
                    else
                    {
                        // Non-circular conduits get {0, 1, 2} under the dynamic engine and {0}
                        // otherwise, so entries 3 and 4 are never offered for them.
                        if (owner.ActiveSolver == "CivilStormDynamicEngine")
                        {
                            choices = GenericFieldDefinitionFactory.FilterRoughnessList(choices, new int[] { 0, 1, 2 });
                        }
                        else
                        {
                            choices = GenericFieldDefinitionFactory.FilterRoughnessList(choices, new int[] { 0 });
                        }
                    }
                }
                // Reached by every path, including element types that skipped both branches and so
                // get the unfiltered list.
                return choices;
            }

            /// <summary>
            /// Returns true for a Cell conduit or a SingleWall conduit, for a conduit whose
            /// ConduitType value equals 3, or for a channel whose CrossSectionType is Irregular.
            /// Every other case, including element types other than conduit and channel, returns
            /// false.
            /// </summary>
            internal bool ApplyRoughnessDependentField(IFieldDefinition fieldDefinition, int domainElementID)
            {
                // This stays false throughout, so falling off the end means no rule matched.
                bool dependentRules = false;
                string dependentFieldName = null;
                // Together with the null name, the -1 marks that the element type chose no final
                // type comparison, so the guard below skips it.
                int dependentFieldValue = -1;

                // Cleared on entry so a field from an earlier call is not left behind when the
                // element type matches neither branch.
                dependentField = null;
                if (owner.ElementTypeID == (int)DomainElementType.ConduitElementManager)
                {
                    dependentField = owner.DomainElementField("ConduitType", "Physical");
                    // A Cell conduit returns true at once and leaves dependentField holding the
                    // ConduitType field.
                    if ((ConduitTypeEnum)dependentField.GetValue(domainElementID) == ConduitTypeEnum.Cell)
                    {
                        return true;
                    }

                    // The shape is checked only after the Cell test fails; SingleWall returns true
                    // and leaves dependentField on the shape field.
                    dependentField = owner.DomainElementField("ConduitShape", "Physical");
                    if ((ConduitShapeEnum)dependentField.GetValue(domainElementID) == ConduitShapeEnum.SingleWall)
                    {
                        return true;
                    }

                    // Once both early tests fail, dependentField is reset so that the final type
                    // comparison leaves it null whatever it finds.
                    dependentField = null;
                    dependentFieldName = "ConduitType";
                    // The final comparison casts the stored ConduitType value to int and matches
                    // it against this literal.
                    dependentFieldValue = 3;
                }
                else if (owner.ElementTypeID == (int)DomainElementType.ChannelElementManager)
                {
                    dependentFieldName = "CrossSectionType";
                    // Channels skip the early tests; only an Irregular cross section type returns
                    // true.
                    dependentFieldValue = (Int32)(Syrofen.StormSewer.CrossSectionTypeEnum.Irregular);
                }

                // Both markers must have been set by one of the element-type branches; otherwise
                // the field lookup is skipped entirely.
                if (dependentFieldName != null && dependentFieldValue != -1)
                {
                    IField typeField = owner.DomainElementField(dependentFieldName, "Physical");

                    // The stored enumeration value is compared as an int, so the target must be
                    // the integer form of the enum member, as built above.
                    if ((int)typeField.GetValue(domainElementID) == dependentFieldValue)
                    {
                        return true;
                    }
                }

                return dependentRules;
            }

            /// <summary>
            /// Runs exactly the same checks, in the same order and with the same targets, as
            /// ApplyRoughnessDependentField, so the two always return the same result for the same
            /// element.
            /// </summary>
            internal bool ApplyIDepthODepthFieldVisible(IFieldDefinition fieldDefinition, int domainElementID)
            {
                bool dependentRules = false;
                string dependentFieldName = null;
                int dependentFieldValue = -1;

                dependentField = null;
                if (owner.ElementTypeID == (int)DomainElementType.ConduitElementManager)
                {
                    dependentField = owner.DomainElementField("ConduitType", "Physical");
                    if ((ConduitTypeEnum)dependentField.GetValue(domainElementID) == ConduitTypeEnum.Cell)
                    {
                        return true;
                    }

                    dependentField = owner.DomainElementField("ConduitShape", "Physical");
                    if ((ConduitShapeEnum)dependentField.GetValue(domainElementID) == ConduitShapeEnum.SingleWall)
                    {
                        return true;
                    }

                    dependentField = null;
                    dependentFieldName = "ConduitType";
                    dependentFieldValue = 3;
                }
                else if (owner.ElementTypeID == (int)DomainElementType.ChannelElementManager)
                {
                    dependentFieldName = "CrossSectionType";
                    dependentFieldValue = (Int32)(Syrofen.StormSewer.CrossSectionTypeEnum.Irregular);
                }

                if (dependentFieldName != null && dependentFieldValue != -1)
                {
                    IField typeField = owner.DomainElementField(dependentFieldName, "Physical");

                    if ((int)typeField.GetValue(domainElementID) == dependentFieldValue)
                    {
                        return true;
                    }
                }

                return dependentRules;
            }

            #endregion

            #region StructureElevations

            /// <summary>
            /// Ignores element type and the passed definition, and returns the inverse of the
            /// Design_DesignStructureElevation flag: a stored true gives false, and a stored false
            /// gives true.
            /// </summary>
            internal bool ApplyStructureElevationsDependentField(IFieldDefinition fieldDefinition, int domainElementID)
            {
                IDomainFieldDefinition dependentFieldDefinition = owner.FieldDefinitionNamed("Design_DesignStructureElevation") as IDomainFieldDefinition;
                bool inversesOutverts = (bool)dependentFieldDefinition.GetValue(domainElementID);

                return !inversesOutverts; 
            }

            #endregion

            #region Tailwater Elevation

            /// <summary>
            /// Only headwalls can return true, and only when the derived HeadwallBoundaryType
            /// result for the element is NormalDepth. The value is read with ResultField from the
            /// HeadwallNodeDerivedResults group rather than from an input field, and every other
            /// element type gets false.
            /// </summary>
            internal bool ApplyTailwaterElevationDependentField(IFieldDefinition fieldDefinition, int domainElementID)
            {
                if (owner.ElementTypeID == (int)DomainElementType.Headwall)
                {
                    // This local hides the closure's field member, so neither that member nor
                    // dependentField is changed here.
                    IField field = owner.ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");
                    HeadwallNetworkBoundaryType headwallNetworkBoundaryType = (HeadwallNetworkBoundaryType)field.GetValue(domainElementID);
                    return headwallNetworkBoundaryType == HeadwallNetworkBoundaryType.NormalDepth;
                }
                else
                {
                    return false;
                }
            }

            #endregion

            #region Start Node

            /// <summary>
            /// For headwalls, true only when the existing start node is a junction, manhole, outlet
            /// or cross-section node. For conduits, gutter links and channels, false when it is one
            /// of the listed node types and true for any other existing node. Alternative-table
            /// editors and prototype conduit managers get false early. A missing start node, or any
            /// other element type, falls through to true.
            /// </summary>
            internal bool ApplyStartNodePropertiesDependentField(IFieldDefinition fieldDefinition, int domainElementID)
            {
                if (owner.ElementTypeID == (int)DomainElementType.Headwall)
                {
                    // Alternative-table editor models return false before any topology value is
                    // read.
                    if (owner is IAlternativeTableEditorModel)
                        return false;
                    // The start node ID is read through a ReferenceField wrapped around the
                    // editable topology field, and dependentField keeps that wrapper after the
                    // method returns.
                    dependentField = new ReferenceField(owner.EditableDomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology"));
                    int startNodeID = (int)dependentField.GetValue(domainElementID);

                    // An ID of 0 or less, or one that is not in the data set, skips the type
                    // lookup; a headwall with start node ID 0 therefore returns true from the
                    // final statement.
                    if (startNodeID > 0 && owner.Manager.DomainDataSet.Exists(startNodeID))
                    {
                        DomainElementType startNodeType = (DomainElementType)owner.Manager.DomainDataSet.DomainElementTypeID(startNodeID);
                        switch (startNodeType)
                        {
                            case DomainElementType.JunctionNode:
                            case DomainElementType.ManholeElementManager:
                            case DomainElementType.OutletNode:
                            case DomainElementType.CrossSectionNodeElementManager:
                                return true;
                            default:
                                return false;
                        }
                    }
                }
                else if (owner.ElementTypeID == (int)DomainElementType.ConduitElementManager)
                {
                    // Prototype conduit managers return false before the shape or the topology is
                    // consulted.
                    if (owner.Manager is IPrototypeDomainElementManager)
                        return false;

                    // A SingleWall conduit returns true whatever its start node is.
                    dependentField = owner.DomainElementField("ConduitShape", "Physical");
                    if ((ConduitShapeEnum)dependentField.GetValue(domainElementID) == ConduitShapeEnum.SingleWall)
                    {
                        return true;
                    }

                    // Cleared so that, once the shape test fails, dependentField no longer names
                    // the shape field; the topology wrapper replaces it below.
                    dependentField = null;
                    if (owner is IAlternativeTableEditorModel)
                        return false;
                    dependentField = new ReferenceField(owner.EditableDomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology"));
                    int startNodeID = (int)dependentField.GetValue(domainElementID);

                    if (startNodeID > 0 && owner.Manager.DomainDataSet.Exists(startNodeID))
                    {
                        DomainElementType startNodeType = (DomainElementType)owner.Manager.DomainDataSet.DomainElementTypeID(startNodeID);
                        // For conduits these five node types give false; any other existing
                        // element type at the start gives true.
                        switch (startNodeType)
                        {
                            case DomainElementType.CatchBasinElementManager:
                            case DomainElementType.ManholeElementManager:
                            case DomainElementType.JunctionNode:
                            case DomainElementType.CrossSectionNodeElementManager:
                            case DomainElementType.OutletNode:
                                return false;
                            default:
                                return true;
                        }
                    }
                }
                else if (owner.ElementTypeID == (int)DomainElementType.GutterLinkElementManager)
                {
                    dependentField = owner.DomainElementField("ConduitShape", "Physical");
                    dependentField = null;

                    if (owner is IAlternativeTableEditorModel)
                        return false;

                    dependentField = new ReferenceField(owner.EditableDomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology"));
                    int startNodeID = (int)dependentField.GetValue(domainElementID);

                    if (startNodeID > 0 && owner.Manager.DomainDataSet.Exists(startNodeID))
                    {
                        DomainElementType startNodeType = (DomainElementType)owner.Manager.DomainDataSet.DomainElementTypeID(startNodeID);
                        // Gutter links use the conduit's five node types plus
                        // LateralLinkElementManager, all returning false; any other existing start
                        // element returns true.
                        switch (startNodeType)
                        {
                            case DomainElementType.CatchBasinElementManager:
                            case DomainElementType.ManholeElementManager:
                            case DomainElementType.JunctionNode:
                            case DomainElementType.CrossSectionNodeElementManager:
                            case DomainElementType.OutletNode:
                                return false;
                            case DomainElementType.LateralLinkElementManager:
                                return false;
                            default:
                                return true;
                        }
                    }
                }
                else if (owner.ElementTypeID == (int)DomainElementType.ChannelElementManager)
                {
                    // Channels skip the prototype and shape checks and go straight to the
                    // start-node test, using the same five node types as conduits.
                    if (owner is IAlternativeTableEditorModel)
                        return false;

                    dependentField = new ReferenceField(owner.EditableDomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology"));
                    int startNodeID = (int)dependentField.GetValue(domainElementID);

                    if (startNodeID > 0 && owner.Manager.DomainDataSet.Exists(startNodeID))
                    {
                        DomainElementType startNodeType = (DomainElementType)owner.Manager.DomainDataSet.DomainElementTypeID(startNodeID);
                        switch (startNodeType)
                        {
                            case DomainElementType.CatchBasinElementManager:
                            case DomainElementType.ManholeElementManager:
                            case DomainElementType.JunctionNode:
                            case DomainElementType.CrossSectionNodeElementManager:
                            case DomainElementType.OutletNode:
                                return false;
                            default:
                                return true;
                        }
                    }
                }
                // Reached for element types outside the four branches and for a start node ID that
                // is 0 or less or not in the data set.
                return true;
            }

            #endregion

            #region Stop Node

            /// <summary>
            /// Follows the same branch order and node-type sets as
            /// ApplyStartNodePropertiesDependentField, but reads HMITopologyStopNodeID. A headwall
            /// returns true only for a junction, manhole, outlet or cross-section stop node. The
            /// other element types return false for the listed node types, and a missing stop node
            /// falls through to true.
            /// </summary>
            internal bool ApplyStopNodePropertiesDependentField(IFieldDefinition fieldDefinition, int domainElementID)
            {
                if (owner.ElementTypeID == (int)DomainElementType.Headwall)
                {
                    if (owner is IAlternativeTableEditorModel)
                        return false;
                    dependentField = new ReferenceField(owner.EditableDomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology"));
                    int stopNodeID = (int)dependentField.GetValue(domainElementID);

                    // The same guard as for start nodes: a stop node ID of 0 or less, or one
                    // missing from the data set, reaches the final true.
                    if (stopNodeID > 0 && owner.Manager.DomainDataSet.Exists(stopNodeID))
                    {
                        DomainElementType prevType = (DomainElementType)owner.Manager.DomainDataSet.DomainElementTypeID(stopNodeID);
                        switch (prevType)
                        {
                            case DomainElementType.JunctionNode:
                            case DomainElementType.ManholeElementManager:
                            case DomainElementType.OutletNode:
                            case DomainElementType.CrossSectionNodeElementManager:
                                return true;
                            default:
                                return false;
                        }
                    }
                }
                else if (owner.ElementTypeID == (int)DomainElementType.ConduitElementManager)
                {
                    // Prototype conduit managers return false before anything is read.
                    if (owner.Manager is IPrototypeDomainElementManager)
                        return false;

                    // SingleWall conduits return true before the topology is read.
                    dependentField = owner.DomainElementField("ConduitShape", "Physical");
                    if ((ConduitShapeEnum)dependentField.GetValue(domainElementID) == ConduitShapeEnum.SingleWall)
                    {
                        return true;
                    }
                    // Reset after the shape test fails, and then replaced by the stop-node wrapper
                    // unless an alternative-table editor returns first.
                    dependentField = null;
                    if (owner is IAlternativeTableEditorModel)
                        return false;
                    dependentField = new ReferenceField(owner.EditableDomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology"));
                    int stopNodeID = (int)dependentField.GetValue(domainElementID);

                    if (stopNodeID > 0 && owner.Manager.DomainDataSet.Exists(stopNodeID))
                    {
                        DomainElementType prevType = (DomainElementType)owner.Manager.DomainDataSet.DomainElementTypeID(stopNodeID);
                        switch (prevType)
                        {
                            case DomainElementType.JunctionNode:
                            case DomainElementType.ManholeElementManager:
                            case DomainElementType.OutletNode:
                            case DomainElementType.CatchBasinElementManager:
                            case DomainElementType.CrossSectionNodeElementManager:
                                return false;
                            default:
                                return true;
                        }
                    }
                }
                else if (owner.ElementTypeID == (int)DomainElementType.GutterLinkElementManager)
                {
                    dependentField = owner.DomainElementField("ConduitShape", "Physical");
                    dependentField = null;

                    if (owner is IAlternativeTableEditorModel)
                        return false;

                    dependentField = new ReferenceField(owner.EditableDomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology"));
                    int stopNodeID = (int)dependentField.GetValue(domainElementID);

                    if (stopNodeID > 0 && owner.Manager.DomainDataSet.Exists(stopNodeID))
                    {
                        DomainElementType prevType = (DomainElementType)owner.Manager.DomainDataSet.DomainElementTypeID(stopNodeID);
                        // The conduit set is extended with LateralLinkElementManager for gutter
                        // links; both cases give false.
                        switch (prevType)
                        {
                            case DomainElementType.JunctionNode:
                            case DomainElementType.ManholeElementManager:
                            case DomainElementType.OutletNode:
                            case DomainElementType.CatchBasinElementManager:
                            case DomainElementType.CrossSectionNodeElementManager:
                                return false;
                            case DomainElementType.LateralLinkElementManager:
                                return false;
                            default:
                                return true;
                        }
                    }
                }
                else if (owner.ElementTypeID == (int)DomainElementType.ChannelElementManager)
                {
                    // Channels use the conduit node-type set without the prototype or shape
                    // checks.
                    if (owner is IAlternativeTableEditorModel)
                        return false;

                    dependentField = new ReferenceField(owner.EditableDomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology"));
                    int stopNodeID = (int)dependentField.GetValue(domainElementID);

                    if (stopNodeID > 0 && owner.Manager.DomainDataSet.Exists(stopNodeID))
                    {
                        DomainElementType prevType = (DomainElementType)owner.Manager.DomainDataSet.DomainElementTypeID(stopNodeID);
                        switch (prevType)
                        {
                            case DomainElementType.JunctionNode:
                            case DomainElementType.ManholeElementManager:
                            case DomainElementType.OutletNode:
                            case DomainElementType.CatchBasinElementManager:
                            case DomainElementType.CrossSectionNodeElementManager:
                                return false;
                            default:
                                return true;
                        }
                    }
                }
                // This default covers other element types and stop nodes that are absent or have
                // an ID of 0 or less.
                return true;
            }

            #endregion

            #region Set Invert To Upstream

            /// <summary>
            /// Headwalls whose start node is a junction, manhole, outlet or cross-section node
            /// return true. SingleWall conduits also return true. Alternative-table headwalls and
            /// prototype conduit managers return false. Every other path returns the stored
            /// Physical_SetInvertToUpstream flag for the element.
            /// </summary>
            internal bool ApplySetInvertToUpstreamDependentField(IFieldDefinition fieldDefinition, int domainElementID)
            {
                if (owner.ElementTypeID == (int)DomainElementType.Headwall)
                {
                    if (owner is IAlternativeTableEditorModel)
                        return false;
                    // Unlike the start-node delegate, the headwall branch looks up the node type
                    // directly from the ID read here.
                    dependentField = new ReferenceField(owner.EditableDomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology"));
                    int startNodeID = (int)dependentField.GetValue(domainElementID);

                    DomainElementType startNodeType = (DomainElementType)owner.Manager.DomainDataSet.DomainElementTypeID(startNodeID);
                    switch (startNodeType)
                    {
                        case DomainElementType.JunctionNode:
                        case DomainElementType.ManholeElementManager:
                        case DomainElementType.OutletNode:
                        case DomainElementType.CrossSectionNodeElementManager:
                            return true;
                        default:
                            // A non-matching node type does not return; it leaves the switch so
                            // that the headwall falls through to the stored flag below.
                            break;
                    }
                }
                else if (owner.ElementTypeID == (int)DomainElementType.ConduitElementManager)
                {
                    if (owner.Manager is IPrototypeDomainElementManager)
                        return false;

                    dependentField = owner.DomainElementField("ConduitShape", "Physical");
                    if ((ConduitShapeEnum)dependentField.GetValue(domainElementID) == ConduitShapeEnum.SingleWall)
                    {
                        return true;
                    }
                }
                // Cleared before the flag is read, so dependentField does not keep the topology or
                // shape field from a branch that did not decide the result.
                dependentField = null;
                IDomainFieldDefinition enableAutoPipeBend = owner.FieldDefinitionNamed("Physical_SetInvertToUpstream") as IDomainFieldDefinition;

                // For example, a circular conduit whose Physical_SetInvertToUpstream value is true
                // returns true here.
                bool enableAutoBendsForConduit = (Boolean)enableAutoPipeBend.GetValue(domainElementID);
                return enableAutoBendsForConduit;
            }

            #endregion

            #region Set Invert To Downstream

            /// <summary>
            /// Mirrors ApplySetInvertToUpstreamDependentField with the stop node and the
            /// Physical_SetInvertToDownstream flag. The headwall branch still stores the ID in a
            /// variable named startNodeID.
            /// </summary>
            internal bool ApplySetInvertToDownstreamDependentField(IFieldDefinition fieldDefinition, int domainElementID)
            {
                if (owner.ElementTypeID == (int)DomainElementType.Headwall)
                {
                    if (owner is IAlternativeTableEditorModel)
                        return false;

                    dependentField = new ReferenceField(owner.EditableDomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology"));
                    int startNodeID = (int)dependentField.GetValue(domainElementID);

                    DomainElementType startNodeType = (DomainElementType)owner.Manager.DomainDataSet.DomainElementTypeID(startNodeID);
                    switch (startNodeType)
                    {
                        case DomainElementType.JunctionNode:
                        case DomainElementType.ManholeElementManager:
                        case DomainElementType.OutletNode:
                        case DomainElementType.CrossSectionNodeElementManager:
                            return true;
                        default:
                            // A non-matching stop node type falls through to the stored downstream
                            // flag rather than returning false.
                            break;
                    }
                }
                else if (owner.ElementTypeID == (int)DomainElementType.ConduitElementManager)
                {
                    if (owner.Manager is IPrototypeDomainElementManager)
                        return false;

                    dependentField = owner.DomainElementField("ConduitShape", "Physical");
                    if ((ConduitShapeEnum)dependentField.GetValue(domainElementID) == ConduitShapeEnum.SingleWall)
                    {
                        return true;
                    }
                }

                // Cleared for the same reason as in the upstream version: only the shape check is
                // allowed to leave a field in dependentField.
                dependentField = null;
                IDomainFieldDefinition enableAutoPipeBend = owner.FieldDefinitionNamed("Physical_SetInvertToDownstream") as IDomainFieldDefinition;
                bool enableAutoBendsForConduit = (Boolean)enableAutoPipeBend.GetValue(domainElementID);
                return enableAutoBendsForConduit;
            }

            #endregion

            #region Conduit Label

            /// <summary>
            /// Has no element-type check. SingleWall shapes return true; every other shape returns
            /// the inverse of Physical_UseLocalConduitShapeLabel.
            /// </summary>
            internal bool ApplyConduitAppearanceDependentField(IFieldDefinition fieldDefinition, int domainElementID)
            {
                dependentField = owner.DomainElementField("ConduitShape", "Physical");
                if ((ConduitShapeEnum)dependentField.GetValue(domainElementID) == ConduitShapeEnum.SingleWall)
                {
                    return true;
                }

                // Reset once the shape did not decide, so dependentField is null whenever the
                // result comes from the label flag.
                dependentField = null;
                IDomainFieldDefinition applyToConduitLabel = owner.FieldDefinitionNamed("Physical_UseLocalConduitShapeLabel") as IDomainFieldDefinition;
                // For example, a circular conduit with UseLocalConduitShapeLabel set to true
                // returns false, and with it set to false returns true.
                return !(Boolean)applyToConduitLabel.GetValue(domainElementID);
            }

            #endregion

            #region Set Ground Elevations

            /// <summary>
            /// Returns the stored Physical_SetTopToGroundElevation flag unchanged, for any element
            /// type.
            /// </summary>
            internal bool ApplySetTopInvertToGroundElevationDependentField(IFieldDefinition fieldDefinition, int domainElementID)
            {
                IDomainFieldDefinition setTopInvertElevation = owner.FieldDefinitionNamed("Physical_SetTopToGroundElevation") as IDomainFieldDefinition;

                bool enableTopInvertElevation = (Boolean)setTopInvertElevation.GetValue(domainElementID);
                return enableTopInvertElevation;
            }

            /// <summary>
            /// Returns the stored Physical_SetRimToGroundElevation flag unchanged, for any element
            /// type.
            /// </summary>
            internal bool ApplySetRimInvertToGroundElevationDependentField(IFieldDefinition fieldDefinition, int domainElementID)
            {
                IDomainFieldDefinition setRimElevation = owner.FieldDefinitionNamed("Physical_SetRimToGroundElevation") as IDomainFieldDefinition;

                bool enableRimElevation = (Boolean)setRimElevation.GetValue(domainElementID);
                return enableRimElevation;
            }

            /// <summary>
            /// Reads ConduitType through FieldDefinitionNamed rather than DomainElementField, and
            /// returns true only when the value is Cell.
            /// </summary>
            internal bool ApplyBottomConduitHeightDependentField(IFieldDefinition field, int domainElementID)
            {
                IDomainFieldDefinition typeField = owner.FieldDefinitionNamed("ConduitType") as IDomainFieldDefinition;
                ConduitTypeEnum type = (ConduitTypeEnum)typeField.GetValue(domainElementID);

                return (type == ConduitTypeEnum.Cell);
            }

            /// <summary>
            /// Both switch arms return true, so the result is true for every element type and
            /// element.
            /// </summary>
            internal bool ApplyBottomConduitWidthDependentField(IFieldDefinition field, int domainElementID)
            {
                DomainElementType type = (DomainElementType)owner.ElementTypeID;
                switch (type)
                {
                    case DomainElementType.ConduitElementManager:
                        return true;
                    default:
                        return true;
                }
            }

            /// <summary>
            /// Like the bottom-width delegate, every element type reaches a true result.
            /// </summary>
            internal bool ApplyTopConduitHeightDependentField(IFieldDefinition field, int domainElementID)
            {
                DomainElementType type = (DomainElementType)owner.ElementTypeID;
                switch (type)
                {
                    case DomainElementType.ConduitElementManager:
                        return true;
                    default:
                        return true;
                }
            }

            #endregion

            #region Custom Filters

            /// <summary>
            /// Decides per field whether it is left out. A field that is not an edit field returns
            /// true straight away. Otherwise the field must be absent from ExcludedFields and pass
            /// the enumerated, custom and solver checks to count as included, and the method
            /// returns the negation of that. For example, a field that is not excluded and passes
            /// every check yields result true, so the method returns false.
            /// </summary>
            internal bool ApplyShareNodeElementCustomFilter(IFieldDefinition fieldDefinition, int domainElementID)
            {
                // Both owner maps are emptied before every evaluation, so nothing left from an
                // earlier field or element is present when the checks below run.
                owner.FieldNameToEnumValueMap.Clear();
                owner.SubEnumFieldNameIsVisibleMap.Clear();

                // The definition must be a DomainFieldDefinition; otherwise the as-cast yields
                // null and this call throws NullReferenceException.
                IField field = (fieldDefinition as DomainFieldDefinition).GetAttribute();

                // Non-edit fields return true before the exclusion list or any owner filter is
                // consulted.
                if (!(field is IEditField))
                    return true;

                // Starts as true only when the field's name is not a key of ExcludedFields.
                bool result = !owner.ExcludedFields.ContainsKey(fieldDefinition.Name);

                IDomainField domainField = field as IDomainField;
                if (domainField != null)
                {
                    // For enumerated fields FilterEnumeratedField runs even when the field is
                    // excluded, because result is passed in; if it returns false, the && operators
                    // skip the custom and solver checks.
                    if (domainField.FieldType.IsEnumeratedMemberField || domainField.FieldType.IsSharedEnumeratedMemberField)
                    {
                        // Each call receives a new empty dictionary, so nothing is carried between
                        // the three checks or between calls through that argument.
                        result = owner.FilterEnumeratedField(result, domainField, domainElementID, false, new Dictionary<string, bool>(), -1) &&
                                 owner.ApplyCustomFilter(domainField, domainElementID, false, new Dictionary<string, bool>()) &&
                                 owner.ApplyActiveSolver(domainField);
                    }
                    else if (result)
                    {
                        // Non-enumerated domain fields are tested only when not excluded; an
                        // excluded one keeps result false, and the method returns true.
                        result = owner.ApplyCustomFilter(this.field, domainElementID, false, new Dictionary<string, bool>()) &&
                                 owner.ApplyActiveSolver(domainField);
                    }
                }
                else if (result)
                {
                    result = owner.ApplyCustomFilter(field, domainElementID, false, new Dictionary<string, bool>()) &&
                             owner.ApplyActiveSolver(domainField);
                }

                // The method reports the opposite of include: an excluded field returns true, and
                // a fully passing field returns false.
                return !result;
            }

            /// <summary>
            /// Behaves like ApplyShareNodeElementCustomFilter except for non-edit fields, which are
            /// decided by their data type.
            /// </summary>
            internal bool ApplyActiveSolverCustomFilter(IFieldDefinition fieldDefinition, int domainElementID)
            {
                owner.FieldNameToEnumValueMap.Clear();
                owner.SubEnumFieldNameIsVisibleMap.Clear();

                IField field = (fieldDefinition as DomainFieldDefinition).GetAttribute();

                if (!(field is IEditField))
                {
                    // A non-edit Boolean field returns false, while a non-edit field of any other
                    // data type returns true.
                    if (field.FieldDataType == FieldDataType.Boolean)
                    {
                        return false;
                    }
                    return true;
                }

                bool result = !owner.ExcludedFields.ContainsKey(fieldDefinition.Name);

                IDomainField domainField = field as IDomainField;
                if (domainField != null)
                {
                    if (domainField.FieldType.IsEnumeratedMemberField || domainField.FieldType.IsSharedEnumeratedMemberField)
                    {
                        result = owner.FilterEnumeratedField(result, domainField, domainElementID, false, new Dictionary<string, bool>(), -1) &&
                                 owner.ApplyCustomFilter(domainField, domainElementID, false, new Dictionary<string, bool>()) &&
                                 owner.ApplyActiveSolver(domainField);
                    }
                    else if (result)
                    {
                        result = owner.ApplyCustomFilter(this.field, domainElementID, false, new Dictionary<string, bool>()) &&
                                 owner.ApplyActiveSolver(domainField);
                    }
                }
                else if (result)
                {
                    result = owner.ApplyCustomFilter(field, domainElementID, false, new Dictionary<string, bool>()) &&
                             owner.ApplyActiveSolver(domainField);
                }

                // As in the share-node filter, a field that is not excluded and passes every check
                // gives result true and a return value of false.
                return !result;
            }

            /// <summary>
            /// Neither clears the owner maps nor checks for an edit field. Any domain field yields
            /// the negation of FilterEnumeratedField combined with ApplyActiveSolver; non-domain
            /// fields stay false. IrregularGutterCrossSection always returns false.
            /// </summary>
            internal bool ApplyGutterCWLBalloonCustomFilter(IFieldDefinition fieldDefinition, int domainElementID)
            {
                bool result = false;

                DomainFieldDefinition fd = (fieldDefinition as DomainFieldDefinition);
                IField fieldDef = fd.GetAttribute();

                bool include = !owner.ExcludedFields.ContainsKey(fieldDefinition.Name);

                if (fieldDef is IDomainField)
                {
                    IDomainField domainField = fieldDef as IDomainField;
                    // By De Morgan's law this equals !(filter && solver). FilterEnumeratedField
                    // runs for every domain field, enumerated or not, and when it returns false
                    // the || skips ApplyActiveSolver.
                    result = !owner.FilterEnumeratedField(include, domainField, domainElementID, false, new Dictionary<string, bool>(), -1) || !owner.ApplyActiveSolver(domainField);
                }

                // The name test comes after the evaluation above, so the helper calls still run
                // for this field before its result is overridden with false.
                if (fieldDefinition.Name == "IrregularGutterCrossSection")
                {
                    return false;
                }

                return result;
            }

            /// <summary>
            /// Computes the same include result as the share-node filter, except that there is no
            /// branch for non-domain edit fields. It then lets the gutter type of a gutter link or
            /// node inlet force true before returning the negated result.
            /// </summary>
            internal bool ApplyGutterCustomFilter(IFieldDefinition fieldDefinition, int domainElementID)
            {
                owner.FieldNameToEnumValueMap.Clear();
                owner.SubEnumFieldNameIsVisibleMap.Clear();

                IField field = (fieldDefinition as DomainFieldDefinition).GetAttribute();

                if (!(field is IEditField))
                    return true;

                bool result = !owner.ExcludedFields.ContainsKey(fieldDefinition.Name);

                // A non-domain edit field has no branch here, so its result stays the plain
                // exclusion test.
                if (field is IDomainField)
                {
                    IDomainField domainField = field as IDomainField;

                    if (domainField.FieldType.IsEnumeratedMemberField || domainField.FieldType.IsSharedEnumeratedMemberField)
                    {
                        result = owner.FilterEnumeratedField(result, domainField, domainElementID, false, new Dictionary<string, bool>(), -1) &&
                                 owner.ApplyCustomFilter(domainField, domainElementID, false, new Dictionary<string, bool>()) &&
                                 owner.ApplyActiveSolver(domainField);
                    }
                    else if (result)
                    {
                        result = owner.ApplyCustomFilter(this.field, domainElementID, false, new Dictionary<string, bool>()) &&
                                 owner.ApplyActiveSolver(domainField);
                    }
                }

                // This branch runs when ElementTypeID equals 10 and then reads the
                // GutterLinkGutterType physical field.
                if (owner.ElementTypeID == 10)
                {
                    IField isGutterConduitDependentEnumField = owner.DomainElementField("GutterLinkGutterType", "Physical");
                    // Any value other than NotGutterLink returns true, overriding the include
                    // result computed above.
                    if ((GutterPhysical_GutterLinkGutterTypeEnum)isGutterConduitDependentEnumField.GetValue(domainElementID) != GutterPhysical_GutterLinkGutterTypeEnum.NotGutterLink)
                    {
                        return true;
                    }
                }
                else if (owner.ElementTypeID == (int)DomainElementType.BaseNodeElementManager)
                {
                    // Base node elements return true unless InletGutterType is NotANodeInlet.
                    IField nodeInletGutterTypeField = owner.DomainElementField("InletGutterType", "Physical");
                    if ((InletGutterTypeEnum)nodeInletGutterTypeField.GetValue(domainElementID) != InletGutterTypeEnum.NotANodeInlet)
                    {
                        return true;
                    }
                }

                // Otherwise the usual negation: a field that passed every check returns false.
                return !result;
            }

            /// <summary>
            /// Follows the share-node filter's steps but never calls ApplyActiveSolver, so the
            /// active solver cannot hide or show a field here.
            /// </summary>
            internal bool ApplyCrossSectionCustomFilter(IFieldDefinition fieldDefinition, int domainElementID)
            {
                owner.FieldNameToEnumValueMap.Clear();
                owner.SubEnumFieldNameIsVisibleMap.Clear();

                IField field = (fieldDefinition as DomainFieldDefinition).GetAttribute();

                if (!(field is IEditField))
                    return true;

                bool result = !owner.ExcludedFields.ContainsKey(fieldDefinition.Name);

                if (field is IDomainField)
                {
                    IDomainField domainField = field as IDomainField;

                    if (domainField.FieldType.IsEnumeratedMemberField || domainField.FieldType.IsSharedEnumeratedMemberField)
                    {
                        result = owner.FilterEnumeratedField(result, domainField, domainElementID, false, new Dictionary<string, bool>(), -1) &&
                                 owner.ApplyCustomFilter(domainField, domainElementID, false, new Dictionary<string, bool>());
                    }
                    else if (result)
                    {
                        result = owner.ApplyCustomFilter(this.field, domainElementID, false, new Dictionary<string, bool>());
                    }
                }
                else if (result)
                {
                    result = owner.ApplyCustomFilter(field, domainElementID, false, new Dictionary<string, bool>());
                }

                // For example, an excluded non-enumerated edit field keeps result false and
                // returns true, while an included field that passes ApplyCustomFilter returns
                // false.
                return !result;
            }
            #endregion
        }
    }
}

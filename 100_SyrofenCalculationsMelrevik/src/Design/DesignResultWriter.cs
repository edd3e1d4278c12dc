/*
 * Copies the design values held in a solved GVF network back into the domain data set.
 * WriteDesignResults looks up the scenario's physical alternative and passes its id to the node
 * and conduit writers. The node pass writes manhole inverts, then calls the overridable inlet
 * writer, then writes outfall inverts. The conduit pass writes inverts, barrel counts and catalog
 * sizes. The network and data set come from the constructor and are only read here; all writes go
 * through edit fields keyed by each element's HmiID.
 */
using System;

using Syrofen.Calculations.GVFSolver;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.Melrevik.Design
{
    /// <summary>
    /// Only elements whose design constraint flag is set are written; everything else in the data
    /// set keeps its current values.
    /// </summary>
    public class DesignResultWriter
    {
        /// <summary>
        /// Solver network whose node, inlet, outfall and pipe lists supply the designed values.
        /// </summary>
        private GVFNetwork m_network;
        /// <summary>
        /// Target of every write; also supplies the scenario manager and the field managers.
        /// </summary>
        private IDomainDataSet m_domainDataSet = null;

        /// <summary>
        /// Both references are stored as given, and the other members read them without checking
        /// for null.
        /// </summary>
        public DesignResultWriter(IDomainDataSet domainDataSet, GVFNetwork network)
        {
            m_domainDataSet = domainDataSet;
            m_network = network;
        }

        /// <summary>
        /// Resolves the scenario id to its physical alternative id, then runs the node pass (which
        /// also writes inlets) before the conduit pass.
        /// </summary>
        public void WriteDesignResults(int scenarioId)
        {
            // Retrieve the scenario
            IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioId);

            // Retrieve the physical alternative id from the scenario for writing.
            int physicalAlternativeID = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);

            WriteNodeResults(physicalAlternativeID);
            WriteConduitResults(physicalAlternativeID);
        }

	    /// <summary>
	    /// Virtual, so a subclass can replace how inlet results are written. Its fields come from
	    /// the catch basin manager by name and the "Physical" category, with no alternative id
	    /// passed in.
	    /// </summary>
	    virtual protected void WriteInletResults()
	    {
            IDomainElementManager InletDomainElementManager = m_domainDataSet.DomainElementManager((int)DomainElementType.CatchBasinElementManager);

            //
            // Get alternative fields.
            //      
            IEditField CurbOpeningLengthField = (IEditField) InletDomainElementManager.DomainElementField("Physical_CurbOpeningLength", "Physical");
            IEditField SlotLengthField = (IEditField) InletDomainElementManager.DomainElementField("Physical_SlotLength", "Physical");
            IEditField GrateLengthField = (IEditField) InletDomainElementManager.DomainElementField("Physical_GrateLength", "Physical");
            IEditField GratingTypeField = (IEditField) InletDomainElementManager.DomainElementField("Physical_GratingType", "Physical");

            foreach (GVFInlet inlet in m_network.InletList)
            {
                // An inlet is written only if it has a positive HmiID, its method is not
                // BypassFromLeftNode, and its local constraint exists with DesignInletOpening set.
                if (inlet.HmiID>0 && inlet.aInletMethod != InletMethod.BypassFromLeftNode  && inlet.LocalConstraint != null  && inlet.LocalConstraint.DesignInletOpening)
                {
                    // The same designed InletLength goes into the curb opening, slot and grate
                    // length fields, whatever the inlet type.
                    CurbOpeningLengthField.SetValue(inlet.HmiID, inlet.InletLength);
                    SlotLengthField.SetValue(inlet.HmiID, inlet.InletLength);
                    GrateLengthField.SetValue(inlet.HmiID, inlet.InletLength);
                    // Grating type is written only for grate inlets; other inlet types leave that
                    // field unchanged.
                    if (inlet.InletType == (int)InletType.Grate)
                    {
                        GratingTypeField.SetValue(inlet.HmiID, inlet.GratingType);
                    }
                }
            }
	    }
        /// <summary>
        /// Protected access to the data set and network, for subclasses that override
        /// WriteInletResults.
        /// </summary>
        protected IDomainDataSet DomainDataSet
        {
            get{return m_domainDataSet;}
        }

        protected GVFNetwork Network
        {
            get {return m_network;}
        }
        

        /// <summary>
        /// Every edit field below is bound to the given physical alternative, so the designed
        /// values land in that alternative only.
        /// </summary>
        private void WriteConduitResults(int physicalAlternativeID)
        {
            IDomainElementManager conduitDomainElementManager = m_domainDataSet.DomainElementManager( (int)DomainElementType.ConduitElementManager );

            // get alternative fields
            IEditField SetInvertToUpstreamField = (IEditField) m_domainDataSet.FieldManager.AlternativeField("Physical_SetInvertToUpstream", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager, physicalAlternativeID);
            IEditField UpstreamInvertField	= (IEditField) m_domainDataSet.FieldManager.AlternativeField("Physical_UpstreamInvert", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager, physicalAlternativeID);
            IEditField SetInvertToDownstreamField	= (IEditField) m_domainDataSet.FieldManager.AlternativeField("Physical_SetInvertToDownstream", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager, physicalAlternativeID);
            IEditField DownstreamInvertField	= (IEditField) m_domainDataSet.FieldManager.AlternativeField("Physical_DownstreamInvert", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager, physicalAlternativeID);
            IEditField NumberOfBarrelsField		= (IEditField) m_domainDataSet.FieldManager.AlternativeField("Physical_NumberOfBarrels", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager, physicalAlternativeID);
            IEditField ConduitTypeField			= (IEditField) m_domainDataSet.FieldManager.AlternativeField("ConduitType", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager, physicalAlternativeID);
            IEditField CatalogPipeTypeCatalogPipeIDField		= (IEditField) m_domainDataSet.FieldManager.AlternativeField("CatalogPipeType_CatalogPipeID", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager, physicalAlternativeID);
            IEditField CatalogPipeTypeCatalogPipeSizeField		= (IEditField) m_domainDataSet.FieldManager.AlternativeField("CatalogPipeType_CatalogPipeSize", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager, physicalAlternativeID);
            // These are support element fields of the catalog conduit. They are read by catalog
            // conduit id, not by pipe id.
            IEditField CatalogConduitDataField =	(IEditField) conduitDomainElementManager.DomainDataSet.FieldManager.SupportElementField("ClassSizeCollection", "CatalogConduit");
            IField CatalogShapeField = (IEditField) conduitDomainElementManager.DomainDataSet.FieldManager.SupportElementField("CatalogConduitShape", (int)SupportElementType.CatalogConduitElementManager);

            foreach (GVFConduit conduit  in m_network.PipeList)
            {
                // Only pipes whose local constraint has DesignConduit set are changed.
                if (conduit.LocalConstraint.DesignConduit)
                {
                    // Each set-invert flag is written as false next to the matching designed
                    // invert, for both the upstream and downstream ends.
                    SetInvertToUpstreamField.SetValue(conduit.HmiID, false);
                    UpstreamInvertField.SetValue(conduit.HmiID, conduit.DesignedStartElevation);
                    SetInvertToDownstreamField.SetValue(conduit.HmiID, false);
                    DownstreamInvertField.SetValue(conduit.HmiID, conduit.DesignedStopElevation);
                    NumberOfBarrelsField.SetValue(conduit.HmiID, conduit.NumOfBarres);

                    // Conduit type and catalog id/size are written only when a designed section
                    // exists with a catalog id above zero; otherwise those fields keep their old
                    // values.
                    if (conduit.DesignedSectionData!=null&&conduit.DesignedSectionData.CatalogConduitId>0)
                    {
                        ConduitTypeField.SetValue(conduit.HmiID, (int)ConduitTypeEnum.CatalogConduit);
                        CatalogPipeTypeCatalogPipeIDField.SetValue(conduit.HmiID, conduit.DesignedSectionData.CatalogConduitId);
                        CatalogPipeTypeCatalogPipeSizeField.SetValue(conduit.HmiID, conduit.DesignedSectionData.Size);

                        // The shape is read from the catalog conduit's record, using the designed
                        // catalog id as the key.
                        if ((CatalogConduitShapeEnum)CatalogShapeField.GetValue(conduit.DesignedSectionData.CatalogConduitId) == CatalogConduitShapeEnum.Elliptical)
                        {
                            //
                            //For elliptical, one Size can be associated with multiple Rise, set the right one.
                            //   
                            ICollectionFieldListManager ClassSizeCollections = (ICollectionFieldListManager)CatalogConduitDataField.GetValue(conduit.DesignedSectionData.CatalogConduitId);
                            // Selects the size collection rows whose Guid field contains the
                            // designed Size value. Only the first match, IDs[0], gets the designed
                            // Rise.
                            IField GUIDField = ClassSizeCollections.Field("ClassSizeCollection_Guid");
                            FilterContextCollection SizeFilters = new FilterContextCollection();
                            SizeFilters.Add(GUIDField, ComparisonOperator.Contains, conduit.DesignedSectionData.Size);
                            HmIDCollection IDs = (HmIDCollection)((ISelectableManager)ClassSizeCollections).SelectElementIDs(new SortContextCollection(), SizeFilters);

                            IEditField RiseField = ClassSizeCollections.Field("ClassSizeCollection_Rise") as IEditField;
                            RiseField.SetValue(IDs[0], conduit.DesignedSectionData.Rise);

                            // The edited size collection is assigned back to the catalog conduit
                            // field, storing the new Rise on the catalog record.
                            CatalogConduitDataField.SetValue(conduit.DesignedSectionData.CatalogConduitId,ClassSizeCollections); 
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Manholes and outfalls share one invert field from the base node manager, bound to the
        /// given alternative.
        /// </summary>
        private void WriteNodeResults(int physicalAlternativeID)
        {
            //
            // Get node domain manager for the nodes
            //
            IDomainElementManager nodeDomainElementManager = m_domainDataSet.DomainElementManager( (int)DomainElementType.BaseNodeElementManager );

            //
            // Get alternative fields.
            //      
            IEditField InvertField = (IEditField)m_domainDataSet.FieldManager.AlternativeField("Physical_InvertElevation", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.BaseNodeElementManager, physicalAlternativeID);

            foreach (GVFManhole node  in m_network.NodeList)
            {
                // Manholes without a node constraint, or with DesignStructureElevation off, are
                // skipped.
                if (node.NodeConstraint != null && node.NodeConstraint.DesignStructureElevation)
                {
                    InvertField.SetValue(node.HmiID, node.InvertElevation);
                }
            }
            // Inlets are written between the manhole and outfall passes. This uses the virtual
            // method, so an override runs here.
            WriteInletResults();
            foreach (GVFBoundary boundaryNode  in m_network.OutfallList)
            {
                if (boundaryNode.NodeConstraint != null && boundaryNode.NodeConstraint.DesignStructureElevation)
                {
                    // Outfalls supply their value from Invert rather than InvertElevation, but
                    // write it to the same field as the manholes.
                    InvertField.SetValue(boundaryNode.HmiID, boundaryNode.Invert);
                }
            }
        }
    }
}

/*
 * Writes a solved design from a GVF network back into the domain data set's element fields.
 * WriteDesignResults first writes node results, which write manhole inverts, then inlet openings
 * when in StormCAD mode, then outfall inverts; it then writes conduit results: design inverts,
 * barrel counts and the chosen catalog conduit and size. Only elements whose design constraint
 * flags are set get their values written. Each stage registers and advances a task on the progress
 * indicator, which does nothing unless a caller replaces the default. IsStormCADDesign switches
 * the structure element manager to stair-step manholes and turns off the inlet stage.
 */
using System;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Calculations.StormSewer.Design
{
	///	<summary>
	/// This class writes the design results back to the model.
	///	</summary>
	public class DesignResultWriter
	{
        #region Fields
        /// <summary>
        /// Element type id passed to the field manager to reach the catalog conduit shape field.
        /// </summary>
        private const int CatalogConduitClassType = 106;
        /// <summary>
        /// Inlet type value for which the designed grating type is written as well as the opening
        /// lengths.
        /// </summary>
        private const int InletTypeCombination = 101;
        /// <summary>
        /// Defaults to true; setting it to false selects stair-step manholes and skips inlet
        /// results.
        /// </summary>
        private bool m_isStormCADDesign = true;
        /// <summary>
        /// The default indicator lets every progress call run without a real indicator being set.
        /// </summary>
        private IProgressIndicator m_progressIndicator = new NullProgressIndicator();
        private Domain.IDomainDataSet m_domainDataSet;
        private GVFSolver.GVFNetwork m_network;

        #endregion


        #region Constructors
        /// <summary>
        /// Initializes the instance of the design result writer.
        /// </summary>
        /// <param name="domainDataSet"></param>
        /// <param name="network"></param>
        public DesignResultWriter(Domain.IDomainDataSet domainDataSet, GVFSolver.GVFNetwork network)
		{
            m_domainDataSet = domainDataSet;
            m_network = network;
		}
        #endregion

        #region Public Members

        /// <summary>
        /// Writes the design results for Network, StairStep, and Inlet.
        /// </summary>
        public void WriteDesignResults()
        {
            WriteNodeResults();
            WriteConduitResults();
        }



        #endregion

        #region Private Member

        /// <summary>
		/// Write the design results for conduits.
		/// </summary>
		private void WriteConduitResults()
		{
            // Registers the conduit stage as its own task sized by the number of pipes; one step
            // is taken per pipe, including pipes that are not designed.
            ProgressIndicator.AddTask(TextManager.Current["WriteConduitDesignResults"]);
            ProgressIndicator.IncrementTask();
			ProgressIndicator.BeginTask(m_network.PipeList.Count);
            Domain.IDomainElementManager conduitElementMngr = m_domainDataSet.DomainElementManager((int)Domain.DomainElementType.ConduitElementManager);

            // All edit fields are resolved once before the loop and then written by element id for
            // each designed conduit.
            IEditField designStartInvertField = (IEditField)conduitElementMngr.DomainElementField("Physical_SetInvertToUpstream", "Physical");
            IEditField designStartElevationField = (IEditField)conduitElementMngr.DomainElementField("Physical_UpstreamInvert", "Physical");

            IEditField designStopInvertField = (IEditField)conduitElementMngr.DomainElementField("Physical_SetInvertToDownstream", "Physical");
            IEditField designStopElevationField = (IEditField)conduitElementMngr.DomainElementField("Physical_DownstreamInvert", "Physical");

            IEditField numberOfBarrelsField = (IEditField)conduitElementMngr.DomainElementField("Physical_NumberOfBarrels", "Physical");
            
            //Used for Material.
            IEditField conduitTypeField = (IEditField)conduitElementMngr.DomainElementField("ConduitType", "Physical");

			IEditField catalogPipeTypeCatalogPipeIDField = (IEditField)conduitElementMngr.DomainElementField("CatalogPipeType_CatalogPipeID", "Physical");
			IEditField catalogPipeTypeCatalogPipeSizeField = (IEditField)conduitElementMngr.DomainElementField("CatalogPipeType_CatalogPipeSize", "Physical");
            // Class size collection field of catalog conduits, read and written back only for box
            // catalog sizes.
            IEditField catalogPipeTypeClassSizeField = (IEditField)conduitElementMngr.DomainDataSet.FieldManager.SupportElementField("ClassSizeCollection", "CatalogConduit");
			IField catalogConduitShapeField = (IEditField)conduitElementMngr.DomainDataSet.FieldManager.SupportElementField("CatalogConduitShape", CatalogConduitClassType);

            foreach (GVFSolver.GVFConduit conduit in m_network.PipeList)
            {
                // Conduits that are not flagged for design keep all their stored values.
                if (conduit.LocalConstraint.DesignConduit)
                {
                    //Set InvertToUpstreamNode atfer solving to false.StormCAD-531151
                    designStartInvertField.SetValue(conduit.HmiID, false);
                    designStartElevationField.SetValue(conduit.HmiID, conduit.DesignedStartElevation);
                    
                    //Set InvertToDownstreamNode atfer solving to false.StormCAD-531151
                    designStopInvertField.SetValue(conduit.HmiID, false);
                    designStopElevationField.SetValue(conduit.HmiID, conduit.DesignedStopElevation);

                    //It should be set all the time becaue it gets reset when shape et
                    numberOfBarrelsField.SetValue(conduit.HmiID, conduit.NumOfBarres);
                    if(conduit.DesignedSectionData != null && conduit.DesignedSectionData.CatalogConduitId > 0)
                    {
                        // The conduit type is set to 1 before the catalog id and size are written,
                        // and only when a designed section carries a positive catalog conduit id;
                        // otherwise no catalog fields change.
                        conduitTypeField.SetValue(conduit.HmiID, 1);
                        catalogPipeTypeCatalogPipeIDField.SetValue(conduit.HmiID, conduit.DesignedSectionData.CatalogConduitId);
                        catalogPipeTypeCatalogPipeSizeField.SetValue(conduit.HmiID, conduit.DesignedSectionData.Size);
                        // Only box catalog conduits have their class size collection changed here.
                        if ((CatalogConduitShapeEnum)catalogConduitShapeField.GetValue(conduit.DesignedSectionData.CatalogConduitId) == CatalogConduitShapeEnum.Box)
                        {
                            Domain.ICollectionFieldListManager classSizeMng = (Domain.ICollectionFieldListManager)catalogPipeTypeClassSizeField.GetValue(conduit.DesignedSectionData.CatalogConduitId);                     
                            IField classSizeGuidField = classSizeMng.Field("ClassSizeCollection_Guid");
                            FilterContextCollection filterContext = new FilterContextCollection();
                            //We are fetching the rise value though it is span as well since Class size and size are same for Box shape.
                            filterContext.Add(classSizeGuidField, ComparisonOperator.EqualTo, conduit.DesignedSectionData.Size);
                            // Finds the class size row whose GUID equals the designed size; the
                            // rise is written to the first row found.
                            HmIDCollection selectedInlets = (HmIDCollection) ((Domain.ISelectableManager)classSizeMng).SelectElementIDs(new SortContextCollection(), filterContext);
                            IEditField riseField = classSizeMng.Field("ClassSizeCollection_Rise") as IEditField;
                            riseField.SetValue(selectedInlets[0], conduit.DesignedSectionData.Rise);
                            // The changed collection manager is assigned back to the catalog
                            // conduit so the new rise is kept on the catalog element.
                            catalogPipeTypeClassSizeField.SetValue(conduit.DesignedSectionData.CatalogConduitId, classSizeMng);
                        }
                    }                    
                }
                ProgressIndicator.IncrementStep();
            }
			ProgressIndicator.EndTask();
		}

        /// <summary>
        /// Write the design results for nodes.
        /// </summary>
        private void WriteNodeResults()
        {
            ProgressIndicator.AddTask(TextManager.Current["WriteGravityNodeDesignResults"]);
            ProgressIndicator.IncrementTask();
            // The step count covers manholes only; the outfall loop below reports no progress.
            ProgressIndicator.BeginTask(m_network.NodeList.Count);

            Domain.DomainElementType domainElementType = Domain.DomainElementType.ManholeElementManager;
            // In non-StormCAD mode the same invert field is taken from the stair-step manhole
            // manager instead.
            if (!this.IsStormCADDesign)
            {
                domainElementType = Domain.DomainElementType.StairStepManhole;
            }
            Domain.IDomainElementManager structureElementMngr = m_domainDataSet.DomainElementManager((int)domainElementType);
            IEditField designElevationField = (IEditField)structureElementMngr.DomainElementField("Physical_InvertElevation", "Physical");
            foreach (GVFSolver.GVFManhole manhole in m_network.NodeList)
            {
                // Only nodes flagged for structure elevation design have their invert elevation
                // overwritten.
                if (manhole.NodeConstraint.DesignStructureElevation)
                {
                    designElevationField.SetValue(manhole.HmiID, manhole.InvertElevation);
                }
                ProgressIndicator.IncrementStep();
            }
            ProgressIndicator.EndTask();

            if (IsStormCADDesign)
            {
                // Inlet results are written as their own progress task, after manholes and before
                // outfalls.
                WriteInletResults();
            }

            //Save Outfall inverts
            foreach (GVFSolver.GVFBoundary boundaryItem in this.m_network.OutfallList)
            {
                // Outfalls may have no node constraint, so it is null-checked before its design
                // flag is read; their inverts go to the invert field of the structure manager
                // chosen above.
                if (boundaryItem.NodeConstraint != null && boundaryItem.NodeConstraint.DesignStructureElevation)
                {
                    designElevationField.SetValue(boundaryItem.HmiID, boundaryItem.Invert);
                }
            }
        }

        /// <summary>
        /// Write the design results for inlets.
        /// </summary>
        private void WriteInletResults()
        {
            ProgressIndicator.AddTask(TextManager.Current["WriteInletDesignResults"]);
            ProgressIndicator.IncrementTask();
            ProgressIndicator.BeginTask(m_network.InletList.Count);
            Domain.IDomainElementManager inletElementMngr = m_domainDataSet.DomainElementManager((int)Domain.DomainElementType.CatchBasinElementManager);
            IEditField curbLengthField = (IEditField) inletElementMngr.DomainElementField("Physical_CurbOpeningLength", "Physical");
            IEditField slotLengthField = (IEditField) inletElementMngr.DomainElementField("Physical_SlotLength", "Physical");
            IEditField grateLengthField = (IEditField) inletElementMngr.DomainElementField("Physical_GrateLength", "Physical");
            IEditField gratingTypeField = (IEditField) inletElementMngr.DomainElementField("Physical_GratingType", "Physical");

            foreach (GVFSolver.GVFInlet inlet in m_network.InletList)
            {
                // Inlets without a positive element id, and inlets using the adjust-slope method,
                // are never written.
                if (inlet.HmiID > 0 && inlet.aInletMethod != GVFSolver.InletMethod.AdjustSlope)
                {
                    if (inlet.LocalConstraint.DesignInletOpening)
                    {
                        // The one designed opening length is written to the curb, slot and grate
                        // length fields.
                        curbLengthField.SetValue(inlet.HmiID, inlet.InletLength);
                        slotLengthField.SetValue(inlet.HmiID, inlet.InletLength);
                        grateLengthField.SetValue(inlet.HmiID, inlet.InletLength);

                        if (inlet.InletType == InletTypeCombination)
                        {
                            // The grating type is written only for combination inlets (type 101).
                            gratingTypeField.SetValue(inlet.HmiID, inlet.GratingType);
                        }
                    }
                }
                ProgressIndicator.IncrementStep();
            }
            ProgressIndicator.EndTask();
        }
        #endregion Private Member

        #region Public Properties
        /// <summary>
        /// For ModSCAD Set this property to false.
        /// </summary>
        public bool IsStormCADDesign
        {
            get { return m_isStormCADDesign; }
            set { m_isStormCADDesign = value; }
        }

        ///	<summary>
        /// Gets or sets the progress indicator.
        ///	</summary>
        ///	<value>The progress indicator.</value>
        public IProgressIndicator ProgressIndicator
        {
            get{ return m_progressIndicator;}
            set{ m_progressIndicator = value;}
        }
        #endregion Public Properties
    }
}

/*
 * Designs a gravity storm-sewer network held in a GVFNetwork, sizing conduits, inlet openings and
 * structure sumps, and then checks the results against design constraints and records warnings.
 * DesignRun walks every branch three times. First it designs conduits from upstream to downstream,
 * then it reconciles them from downstream to upstream. It then copies each designed catalog
 * section and slope into the conduit's section object and designs manhole and outfall sump
 * elevations. The conduit designer, node designer, constraint reader and calculators are built
 * lazily from the network and reused for every element, so each conduit step first retargets the
 * shared designer with SetDesignConduit. Validation methods append to one lazily created warning
 * list that no method in this class clears, so repeated validation calls accumulate warnings.
 */
namespace Syrofen.Calculations.GVFSolver.Design
{
    using System;
    using System.Diagnostics;
    using System.Collections;
    using Syrofen.Support.Units;
    using Syrofen.Support.Support;
    using Syrofen.Calculations.HHSolver.Domain;
    using Syrofen.Domain.StormSewer;
    using Syrofen.Hydraulics.UniformFlowSections;
    /// <summary>
    /// GVFDesign.
    /// </summary>
    public class GVFDesign
    {
        //++++++++++++++++++++++++++++++++++ CLASS MEMBERS ++++++++++++++++++++++++++++++++++++++++

        #region Class Members
        protected GVFNetwork m_gvfNetwork;
        /// <summary>
        /// One designer serves every conduit. SetDesignConduit retargets it, so its working state
        /// always belongs to the conduit set most recently, and every conduit routine must set it
        /// before calling any adjustment.
        /// </summary>
        private GravityReachDesigner conduitDesigner;
        private NodeDesigner m_nodeDesigner;
        /// <summary>
        /// Created on first access through DesignWarningList. All validation routines append
        /// DesignWarning entries here.
        /// </summary>
        private IList m_designWarningList;
        /// <summary>
        /// Catalog section lists indexed by [material type, shape]. The capacity check treats index
        /// DesignedCatalogPipeIndex - 1 of a list as the next smaller section. This class never
        /// fills the array, so a caller must assign it before a decrease-size check reaches it.
        /// </summary>
        private IList[,] crosssectionListArray;
        /// <summary>
        /// Maps a CatalogInletId to the candidate list that inlet sizing walks. The list holds
        /// boxed doubles for opening lengths or boxed ints for grating types, matching the unboxing
        /// in the two sizing routines. A caller must assign it before DesignInlet runs.
        /// </summary>
        private IDictionary inletIdAvailableLengthListMap;
        private DesignConstraintReader constraintReader;
        /// <summary>
        /// ValidateVelocity reads the global constraint through m_gvfNetwork.Designer rather than
        /// through this instance, so it uses whichever GVFDesign the network exposes.
        /// </summary>
        private GlobalConstraint globalConstraint;

        private ConduitVelocityCalculator m_velocityCalculator;
        private ConduitCapacityCalculator m_capacityCalculator;

        /// <summary>
        /// Tolerance for the cover, velocity and capacity comparisons. A value must miss its limit
        /// by more than 0.01 before a warning is raised.
        /// </summary>
        private const double SMALLVALUE = 0.01;
        /// <summary>
        /// Slope tolerance. Slopes below -0.0001 count as adverse, and a slope not above 0.0001 is
        /// treated as flat, so the capacity check skips it.
        /// </summary>
        private const double SMALLSLOPE = 0.0001;
        #endregion
        //++++++++++++++++++++++++++++++++++ CLASS MEMBERS ++++++++++++++++++++++++++++++++++++++++

        //++++++++++++++++++++++++++++++++++ CONSTRUCTORS ++++++++++++++++++++++++++++++++++++++++

        #region Constructors
        /// <summary>
        /// Initiates an instance of the network design.
        /// </summary>
        public GVFDesign(GVFNetwork gvfnetwork)
        {
            // Only the network is stored here. Every collaborator property builds its object from
            // this reference on first use.
            m_gvfNetwork = gvfnetwork;
        }

        //++++++++++++++++++++++++++++++++++ CONSTRUCTORS ++++++++++++++++++++++++++++++++++++++++

        #endregion

        #region Methods

        public void DesignRun()
        {
            // Runs a full design with the Normal step type.
            DesignRun(DesignStepType.Normal);
        }

        /// <summary>
        /// Runs the same Normal design as the parameterless overload.
        /// </summary>
        public void DesignRun(bool isFixPipeSizeRun)
        {
            DesignRun(DesignStepType.Normal);
        }

        /// <summary>
        /// The three passes must run in this order. Upstream-to-downstream design sets sizes and
        /// inverts. The downstream-to-upstream pass then matches inverts against already designed
        /// downstream pipes. Sump design needs the final section sizes, which are copied into the
        /// section objects only after both conduit passes finish.
        /// </summary>
        public void DesignRun(DesignStepType designStepType)
        {
            //Loop to design all branches
            //Trace the numbered tree from upstream to downstream, except use the original downstream inverts
            for (int i = m_gvfNetwork.NumBranch; i > 0; --i)
            {
                int m = (int)m_gvfNetwork.GVFNetworkParser.NumOfPipes[i - 1];
                // Branch element arrays hold entries in pairs, so j advances by 2. In this
                // upstream-ordered array the second entry of each pair is read as the pipe index.
                int[] branchElemIndex = GVFNetwork.BranchElementIndexFromU(i, m_gvfNetwork.GVFNetworkParser);
                int numOfElements = branchElemIndex.Length;
                for (int j = 0; j < numOfElements; j += 2)
                {
                    int pipeIndex = branchElemIndex[j + 1];
                    // The step type reaches flow loading and capacity sizing. In the
                    // IncreasePipeSizeAfterAnalysisRun step, storm flow loading is skipped.
                    DesignConduitFromUpstreamToDownstream(pipeIndex, designStepType);
                }
            }
            //Trace the numbered tree from downstream to upstream
            for (int i = 1; i <= m_gvfNetwork.NumBranch; ++i)
            {
                int m = (int)m_gvfNetwork.GVFNetworkParser.NumOfPipes[i - 1];
                // The downstream-ordered array also holds pairs, but here the first entry of each
                // pair is read as the pipe index.
                int[] branchElemIndex = GVFNetwork.BranchElementIndexFromD(i, m_gvfNetwork.GVFNetworkParser);
                int numOfElements = branchElemIndex.Length;
                for (int j = 0; j < numOfElements; j += 2)
                {
                    int pipeIndex = branchElemIndex[j];
                    DesignConduitFromDownstreamToUpstream(pipeIndex);
                }
            }
            //Set the catalog conduit section data with designed conduit section data and
            // conduit slope
            SetCatalogConduitSizesToDesignedConduitAndSetSlope();
            //Trace the numbered tree from upstream to downstream, except use the original downstream inverts
            for (int i = m_gvfNetwork.NumBranch; i > 0; --i)
            {
                int m = (int)m_gvfNetwork.GVFNetworkParser.NumOfPipes[i - 1];
                int[] branchElemIndex = GVFNetwork.BranchElementIndexFromU(i, m_gvfNetwork.GVFNetworkParser);
                int numOfElements = branchElemIndex.Length;
                for (int j = 0; j < numOfElements; j += 2)
                {
                    int pipeIndex = branchElemIndex[j + 1];
                    GVFConduit conduit = (GVFConduit)m_gvfNetwork.PipeList[pipeIndex];
                    int upNodeIndex = conduit.UpNodeIndex;
                    // The upstream node is always looked up in NodeList and cast to GVFManhole.
                    GVFManhole manhole = (GVFManhole)m_gvfNetwork.NodeList[upNodeIndex];
                    DesignManholeSumpElevation(manhole);
                    // When Dsfall is set, the downstream node index refers to OutfallList rather
                    // than NodeList, so the outfall sump is designed with the same pipe.
                    if (conduit.Dsfall)
                    {
                        int downNodeIndex = conduit.DownNodeIndex;
                        GVFBoundary outfall = (GVFBoundary)m_gvfNetwork.OutfallList[downNodeIndex];
                        DesignOutfallSumpElevation(outfall);
                    }
                }
            }
        }

        /// <summary>
        /// Sizes one inlet's opening from its catalog candidate list. Inlets with a negative HmiID
        /// are left untouched, and so are inlets using the percentage, maximum or full-capture
        /// methods.
        /// </summary>
        public void DesignInlet(GVFInletCal aGutter, GVFInlet aInlet)
        {
            if (aInlet.HmiID < 0)
            {
                return;
            }
            double localIntensity = aInlet.LocalIntensity;
            bool designInletOpening;
            InletMethod inletMethod = aInlet.aInletMethod;
            if (inletMethod == InletMethod.Percentage || inletMethod == InletMethod.Maximun
                || inletMethod == InletMethod.FullCapture) return;
            // Design only happens when the inlet's DesignInletOpening constraint is true.
            // Otherwise the inlet keeps its current opening.
            designInletOpening = (bool)ConstraintReader.GetInletConstraintValue(aInlet, InletConstraints.DesignInletOpening);
            if (designInletOpening)
            {
                // The minimum efficiency is read only for on-grade inlets. Other locations pass 0,
                // which the sizing loops do not consult for them.
                double minEfficiency = 0.0f;
                double maxSpread = 0.0f;
                double maxDepth = 0.0f;
                if (aInlet.InletLoc == 0) // 0 is InletLoc.OnGrade
                {
                    minEfficiency = (double)ConstraintReader.GetInletConstraintValue(aInlet, InletConstraints.MinEfficiencyOnGrade);
                }
                maxSpread = (double)ConstraintReader.GetInletConstraintValue(aInlet, InletConstraints.MaxSpread);
                maxDepth = (double)ConstraintReader.GetInletConstraintValue(aInlet, InletConstraints.MaxDepth);
                // The candidate list is looked up by catalog inlet id, not by the inlet's own id,
                // so inlets sharing a catalog entry share one list.
                IList availableNormalInletDimensionsList =
                    (IList)InletIdAvailableLengthListMap[aInlet.CatalogInletId];
                DesignInletSize(ref aInlet, ref aGutter, availableNormalInletDimensionsList,
                    minEfficiency, maxSpread, maxDepth, localIntensity);
            }
        }

        /// <summary>
        /// Checks every pipe in upstream-to-downstream order without stopping at the first failure,
        /// so every conduit gets its SizeAdjustmentType updated. Returns false when any conduit is
        /// marked for an increase or a decrease.
        /// </summary>
        public bool CheckConduitCapacityMatchDischarge(DesignStepType designStepType)
        {
            bool result = true;
            for (int i = m_gvfNetwork.NumBranch; i > 0; --i)
            {
                int m = (int)m_gvfNetwork.GVFNetworkParser.NumOfPipes[i - 1];
                int[] branchElemIndex = GVFNetwork.BranchElementIndexFromU(i, m_gvfNetwork.GVFNetworkParser);
                int numOfElements = branchElemIndex.Length;
                for (int j = 0; j < numOfElements; j += 2)
                {
                    int pipeIndex = branchElemIndex[j + 1];
                    if (!CheckConduitCapacityMatchDischargeForOnePipe(pipeIndex, designStepType))
                    {
                        result = false;
                    }
                }
            }
            return result;
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Type 101 is sized by choosing a grating type. Every other type, whether listed or not,
        /// is sized by opening length, so both outer branches call the same routine. Subclasses can
        /// override this dispatch.
        /// </summary>
        protected virtual void DesignInletSize(ref GVFInlet aInlet, ref GVFInletCal aGutter,
            IList availableInletDimensionsList,
            double minEfficiency, double maxSpread, double maxDepth, double localIntensity)
        {
            int type = aInlet.InletType;

            if (type == 2 || type == 4 || type == 1 || type == 3 || (type == 0) || type == 100)
            {
                this.DesignInletLengthImpl(ref aInlet, ref aGutter, availableInletDimensionsList, minEfficiency, 
                    maxSpread, maxDepth, localIntensity);
            }
            else if(type == 101)
            {
                this.DesignInletGratingTypeImpl(ref aInlet, ref aGutter, availableInletDimensionsList, minEfficiency,
                    maxSpread, maxDepth, localIntensity);
            }
            else
            {
                this.DesignInletLengthImpl(ref aInlet, ref aGutter, availableInletDimensionsList, minEfficiency,
                    maxSpread, maxDepth, localIntensity);
            }
        }

        /// <summary>
        /// Tries the grating types from the last list entry to the first and stops at the first one
        /// whose on-grade capture efficiency exceeds the minimum. Sag inlets return with
        /// GratingType unchanged. If no grating qualifies, or the inlet is neither on grade nor in
        /// sag, the whole list is tried and the inlet ends with entry 0.
        /// </summary>
        private void DesignInletGratingTypeImpl(ref GVFInlet aInlet, ref GVFInletCal aGutter, IList gratingList,
            double minEfficiency, double maxSpread, double maxDepth, double localIntensity)
        {
            if (aInlet.InletLoc == InletLoc.InSag)
            {// no capture efficiency concept for SAG grate inlet.
                return;
            }
            for (int i = gratingList.Count - 1; i >= 0; i--)
            {
                // Entries are unboxed as int, so this list must hold ints.
                int grating = (int)gratingList[i];
                aInlet.GratingType = grating;
                // Recomputes the flow for the grating just set. The efficiency test below reads
                // the CaptureEfficiency this call leaves on the inlet, so the call must come
                // first.
                aGutter.CalculateBypassFlow(aInlet);
                if (aInlet.InletLoc == 0)
                { //OnGrade
                    if (aInlet.CaptureEfficiency > minEfficiency)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Tries the lengths in list order and stops at the first acceptable one. If none is
        /// accepted, the inlet keeps the last length tried. On grade, a length is accepted when
        /// capture efficiency is strictly above the minimum. In sag, it is accepted when spread and
        /// net depth are both strictly below their maxima.
        /// </summary>
        private void DesignInletLengthImpl(ref GVFInlet aInlet, ref GVFInletCal aGutter, IList lengthList,
            double minEfficiency, double maxSpread, double maxDepth, double localIntensity)
        {
            int length = lengthList.Count;
            for (int i = 0; i < length; i++)
            {
                double newLength = (double)lengthList[i];
                // Both the inlet length and the opening length take the candidate, so the bypass
                // calculation sees one consistent size.
                aInlet.InletLength = newLength;
                aInlet.OpeningLength = newLength;
                aGutter.CalculateBypassFlow(aInlet);
                if (aInlet.InletLoc == 0)
                { //OnGrade
                    if (aInlet.CaptureEfficiency > minEfficiency)
                    {
                        break;
                    }
                }
                else if (aInlet.InletLoc == InletLoc.InSag)
                { //InSag
                    // In sag, types 100 and 101 accept the first length without any spread or
                    // depth test.
                    if (aInlet.InletType == 101 || aInlet.InletType == 100) {
                        break;
                    }
                    // Depth is measured net of the local depression. For example, a gutter depth
                    // of 0.5 with a depression of 0.2 gives 0.3, which passes against a maximum
                    // depth of 0.35 if the spread is also under its maximum.
                    double depth = aInlet.InterceptGutter.GutterDepth - aInlet.LocalDepression;
                    if (aInlet.InterceptGutter.GutterSpread < maxSpread && depth < maxDepth)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Design conduit from upstream to downstream.
        /// </summary>
        private void DesignConduitFromUpstreamToDownstream(int pipeIndex, DesignStepType designStepType)
        {
            // The shared designer is retargeted before either branch, because the non-designed
            // branch below also calls it.
            GVFConduit conduit = (GVFConduit)m_gvfNetwork.PipeList[pipeIndex];
            ConduitDesigner.SetDesignConduit(conduit);
            // Conduits excluded from design keep their geometry. When inlets exist and the
            // travel-time option is on, only their flow travel time is set: zero for laterals, and
            // length divided by velocity, converted from seconds to minutes, for the rest. For
            // example, 120 / 2 gives 60 s, which is 1 minute.
            if (!conduit.LocalConstraint.DesignConduit)
            { //if merge network conduit's DesignConduit isn't true, don't design it.
              //but, set the conduit open conduit flow travel time here.
                if (m_gvfNetwork.InletList != null && m_gvfNetwork.CalcOption.IncludeConduitFlowTravelTimeInDesign)
                {
                    ConduitDesigner.StormFlowLoading();
                    if (conduit.IsLateral)
                    {
                        conduit.FlowTravelTime = 0.0f;
                    }
                    else
                    {
                        double av = VelocityCalculator.CalculateVelocity(conduit);
                        // With a zero velocity, double division yields infinity rather than
                        // throwing.
                        double travelTime = conduit.Length / av;
                        conduit.FlowTravelTime =
                            Unit.Minutes.ConvertFrom(travelTime, Unit.Seconds);
                    }
                }
                // Channels excluded from design still get the minimum-size step applied before
                // returning.
                if (conduit.IsChannel)
                { //defined channels use min size.
                    ConduitDesigner.MinimumSize();
                }
                return;
            }
            //Flow Loading
            if (m_gvfNetwork.InletList != null &&
                designStepType != DesignStepType.IncreasePipeSizeAfterAnalysisRun)
            {
                ConduitDesigner.StormFlowLoading();
            }

            // Each call works on the inverts or size left by the calls before it, so the order
            // matters. Slope and fixed-structure adjustments are repeated after steps that can
            // move an invert. AdjustDownstreamForMinimumSlope receives a distinct argument, 1, 2
            // or 3, at each occurrence.
            ConduitDesigner.MinimumSize();
            ConduitDesigner.MaximumRiseInFeetFromStructure();
            ConduitDesigner.SetUpstreamToMinimumCoverUpstream();//Flow Loading
            ConduitDesigner.AdjustUpstreamForMatchingUpstream();
            ConduitDesigner.SetDownstreamToMinimumCoverDownstream();
            ConduitDesigner.AdjustDownstreamForMinimumSlope(1);
            ConduitDesigner.AdjustDownstreamForFixedStructure();
            ConduitDesigner.AdjustUpstreamForMaximumSlope();
            ConduitDesigner.AdjustUpstreamForFixedStructure();
            ConduitDesigner.AdjustDownstreamForMinimumSlope(2);
            ConduitDesigner.AdjustDownstreamForFixedStructure();
            // Size is adjusted only after the first round of cover and slope placement, and
            // velocity and tractive-stress adjustments follow it using the chosen size.
            ConduitDesigner.AdjustSizeForCapacity(designStepType);//Flow Loading
            ConduitDesigner.AdjustDownstreamForMinimumVelocity();//Flow Loading
            ConduitDesigner.AdjustBothForMatchingUpstream();
            ConduitDesigner.AdjustBothForMinimumCoverUpstream();
            ConduitDesigner.AdjustDownstreamForMinimumCoverDownstream();
            ConduitDesigner.AdjustBothForMinimumCoverEntirePipe();
            ConduitDesigner.AdjustUpstreamForMaximumSlope();
            ConduitDesigner.AdjustUpstreamForFixedStructure();
            ConduitDesigner.AdjustDownstreamForMinimumSlope(3);
            ConduitDesigner.AdjustDownstreamForFixedStructure();
            ConduitDesigner.AdjustDownstreamForMinTractiveStress();//Flow Loading
        }

        /// <summary>
        /// Design conduit from downstream to upstream.
        /// </summary>
        private void DesignConduitFromDownstreamToUpstream(int pipeIndex)
        {
            // The downstream-to-upstream pass skips conduits excluded from design before touching
            // the designer. It then only matches the downstream end and reapplies fixed-structure
            // and maximum-slope limits.
            GVFConduit conduit = (GVFConduit)m_gvfNetwork.PipeList[pipeIndex];
            if (!conduit.LocalConstraint.DesignConduit)
            {
                return;
            }
            ConduitDesigner.SetDesignConduit(conduit);
            ConduitDesigner.AdjustDownstreamForMatchingDownstream();
            ConduitDesigner.AdjustDownstreamForFixedStructure();
            ConduitDesigner.AdjustUpstreamForMaximumSlope();
            ConduitDesigner.AdjustUpstreamForFixedStructure();
        }

        /// <summary>
        /// A conduit excluded from design returns true; when inlets exist, its travel time is
        /// refreshed first. A conduit with slope not above SMALLSLOPE also returns true, and its
        /// SizeAdjustmentType is left unchanged. Otherwise capacity is compared with discharge.
        /// Capacity at or below discharge marks IncreaseSize and returns false.
        /// </summary>
        private bool CheckConduitCapacityMatchDischargeForOnePipe(int pipeIndex, DesignStepType designStepType)
        {
            GVFConduit conduit = (GVFConduit)m_gvfNetwork.PipeList[pipeIndex];
            ConduitDesigner.SetDesignConduit(conduit);
            double capacity;

            if (!conduit.LocalConstraint.DesignConduit && m_gvfNetwork.InletList != null)
            { //we need to update open channel flow travel time no matter whether
              //the conduit is designed.
                ConduitDesigner.StormFlowLoading();
                double av = VelocityCalculator.CalculateVelocity(conduit);
                double travelTime = conduit.Length / av;
                conduit.FlowTravelTime =
                    Unit.Minutes.ConvertFrom(travelTime, Unit.Seconds);
                return true;
            }
            if (!conduit.LocalConstraint.DesignConduit)
            {
                return true;
            }
            if (conduit.ConduitSlope > SMALLSLOPE)
            {
                //Flow Loading
                if (designStepType != DesignStepType.IncreasePipeSizeAfterAnalysisRun &&
                    m_gvfNetwork.InletList != null)
                {
                    ConduitDesigner.StormFlowLoading();
                }

                // Capacity is computed for the conduit's designed catalog section, not for its
                // current section object.
                capacity = CapacityCalculator.DesignedConduitCapacity(
                    conduit, conduit.DesignedSectionData,true);

                // With the network's reduce flag set in the
                // IncreaseAndDecreasePipeSizesAfterDesignRun step, the next smaller catalog
                // section is tried. For example, with capacity 10 and discharge 8, a smaller
                // section carrying 9 marks DecreaseSize and returns false, while one carrying 7
                // marks Normal and returns true.
                if (capacity > conduit.Discharge)
                {
                    if (GVFNetwork.CanReduceConduitSizeAfterIncludeFlowTravelTimeDesignRun
                        && designStepType == DesignStepType.IncreaseAndDecreasePipeSizesAfterDesignRun)
                    {
                        // At catalog index 0 there is no smaller section, so control falls through
                        // to Normal and true.
                        int pipeIndex2 = conduit.DesignedCatalogPipeIndex - 1;
                        if (pipeIndex2 >= 0)
                        {
                            // The list is chosen by material type and the shape cast to int,
                            // matching the layout of CrosssectionListArray.
                            IList availablePipeList = CrosssectionListArray[conduit.MaterialType, (int)conduit.ConduitShape];
                            ConduitSectionData smallerCrosssectionData = (ConduitSectionData)availablePipeList[pipeIndex2];
                            double capacity2 = CapacityCalculator.DesignedConduitCapacity(
                                conduit, smallerCrosssectionData, true);
                            if (capacity2 > conduit.Discharge)
                            {
                                conduit.SizeAdjustmentType = ConduitSizeAjustmentType.DecreaseSize;
                                return false;
                            }  
                            else
                            {
                                conduit.SizeAdjustmentType = ConduitSizeAjustmentType.Normal;
                                return true;
                            }
                        }
                    }
                    conduit.SizeAdjustmentType = ConduitSizeAjustmentType.Normal;
                    return true;
                } 
                else
                {
                    conduit.SizeAdjustmentType = ConduitSizeAjustmentType.IncreaseSize;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Sump design runs only when the node has constraints and DesignStructureElevation is
        /// true. A null NodeConstraint simply skips the node.
        /// </summary>
        private void DesignManholeSumpElevation(GVFManhole manhole)
        {
            if (null != manhole.NodeConstraint &&
                true == manhole.NodeConstraint.DesignStructureElevation)
            {
                NodeDesigner.DesignManholeSumpElevation(manhole);
            }
        }
        private void DesignOutfallSumpElevation(GVFBoundary outfall)
        {
            if (null != outfall.NodeConstraint &&
                true == outfall.NodeConstraint.DesignStructureElevation)
            {
                NodeDesigner.DesignOutfallSumpElevation(outfall);
            }
        }

        /// <summary>
        /// Set the designed conduits.
        /// </summary>
        private void SetCatalogConduitSizesToDesignedConduitAndSetSlope()
        {
            // Every conduit, designed or not, has its current slope copied into its section's
            // ChannelSlope. Only conduits with designed section data also get their dimensions
            // copied. Shapes without a case here keep their section unchanged apart from the
            // slope.
            foreach (GVFConduit conduit in m_gvfNetwork.PipeList)
            {
                conduit.ConduitSection.ChannelSlope = conduit.ConduitSlope;
                ConduitSectionData sectionData = conduit.DesignedSectionData;
                if (sectionData != null)
                {
                    double rise, span;
                    // Each case casts both the section data and the section object to the shape's
                    // types. If a conduit's section object does not match its shape, the cast
                    // throws InvalidCastException.
                    switch (conduit.ConduitShape)
                    {
                        // For two-dimension shapes SizeData is rebuilt with span first and rise
                        // second, after clearing it so no earlier size remains.
                        case ConduitShapeEnum.BasketHandleConduitType:
                            rise = ((BasketHandleSectionData)sectionData).Rise;
                            span = ((BasketHandleSectionData)sectionData).Span;
                            ((BasketHandleTableBasedSection)conduit.ConduitSection).Rise = rise;
                            ((BasketHandleTableBasedSection)conduit.ConduitSection).Span = span;
                            ((BasketHandleTableBasedSection)
                                conduit.ConduitSection).SizeData.Clear();
                            ((BasketHandleTableBasedSection)
                                conduit.ConduitSection).SizeData.Add(span);
                            ((BasketHandleTableBasedSection)
                                conduit.ConduitSection).SizeData.Add(rise);
                            break;
                        case ConduitShapeEnum.BoxConduitType:
                            rise = ((BoxSectionData)sectionData).Rise;
                            span = ((BoxSectionData)sectionData).Span;
                            ((BoxSection)conduit.ConduitSection).Rise = rise;
                            ((BoxSection)conduit.ConduitSection).Span = span;
                            ((BoxSection)conduit.ConduitSection).SizeData.Clear();
                            ((BoxSection)conduit.ConduitSection).SizeData.Add(span);
                            ((BoxSection)conduit.ConduitSection).SizeData.Add(rise);
                            break;
                        case ConduitShapeEnum.CatenaryConduitType:
                            rise = ((CatenarySectionData)sectionData).Rise;
                            ((CatenaryArchTableBasedSection)conduit.ConduitSection).Rise = rise;
                            ((CatenaryArchTableBasedSection)
                                conduit.ConduitSection).SizeData.Clear();
                            ((CatenaryArchTableBasedSection)
                                conduit.ConduitSection).SizeData.Add(rise);
                            break;
                        case ConduitShapeEnum.CircularConduitType:
                            // A circular section takes the diameter as both Diameter and Rise, and
                            // SizeData holds that single value.
                            double size = ((CircularSectionData)sectionData).Diameter;
                            ((CircularSection)conduit.ConduitSection).Diameter = size;
                            ((CircularSection)conduit.ConduitSection).Rise = size;
                            ((CircularSection)conduit.ConduitSection).SizeData.Clear();
                            ((CircularSection)conduit.ConduitSection).SizeData.Add(size);
                            break;
                        case ConduitShapeEnum.EggConduitType:
                            rise = ((EggSectionData)sectionData).Rise;
                            ((EggTableBasedSection)conduit.ConduitSection).Rise = rise;
                            ((EggTableBasedSection)conduit.ConduitSection).SizeData.Clear();
                            ((EggTableBasedSection)conduit.ConduitSection).SizeData.Add(rise);
                            break;
                        case ConduitShapeEnum.EllipseConduitType:
                            rise = ((EllipticalSectionData)sectionData).Rise;
                            span = ((EllipticalSectionData)sectionData).Span;
                            ((EllipseSection)conduit.ConduitSection).Rise = rise;
                            ((EllipseSection)conduit.ConduitSection).Span = span;
                            ((EllipseSection)conduit.ConduitSection).SizeData.Clear();
                            ((EllipseSection)conduit.ConduitSection).SizeData.Add(span);
                            ((EllipseSection)conduit.ConduitSection).SizeData.Add(rise);
                            break;
                        case ConduitShapeEnum.GothicConduitType:
                            rise = ((GothicArchSectionData)sectionData).Rise;
                            ((GothicTableBasedSection)conduit.ConduitSection).Rise = rise;
                            ((GothicTableBasedSection)
                                conduit.ConduitSection).SizeData.Clear();
                            ((GothicTableBasedSection)
                                conduit.ConduitSection).SizeData.Add(rise);
                            break;
                        case ConduitShapeEnum.HorseshoeConduitType:
                            rise = ((HorseshoeArchSectionData)sectionData).Rise;
                            ((HorseshoeTableBasedSection)conduit.ConduitSection).Rise = rise;
                            ((HorseshoeTableBasedSection)
                                conduit.ConduitSection).SizeData.Clear();
                            ((HorseshoeTableBasedSection)
                                conduit.ConduitSection).SizeData.Add(rise);
                            break;
                        case ConduitShapeEnum.IrregularClosedSectionType:
                            // The irregular closed section stores its width and elevation arrays
                            // as two SizeData entries, widths first.
                            double[] widths = ((IrregularClosedSectionData)sectionData).Widths;
                            double[] elevations = ((IrregularClosedSectionData)sectionData).Elevations;
                            ((IrregularClosedSection)conduit.ConduitSection).Widths = widths;
                            ((IrregularClosedSection)conduit.ConduitSection).Elevations = elevations;
                            ((IrregularClosedSection)
                                conduit.ConduitSection).SizeData.Clear();
                            ((IrregularClosedSection)
                                conduit.ConduitSection).SizeData.Add(widths);
                            ((IrregularClosedSection)
                                conduit.ConduitSection).SizeData.Add(elevations);
                            break;
                        case ConduitShapeEnum.ModBasketHandleConduitType:
                            rise = ((ModifiedBasketHandleSectionData)sectionData).Rise;
                            span = ((ModifiedBasketHandleSectionData)sectionData).Span;
                            ((ModifiedBasketHandleSection)conduit.ConduitSection).Rise = rise;
                            ((ModifiedBasketHandleSection)conduit.ConduitSection).Span = span;
                            ((ModifiedBasketHandleSection)
                                conduit.ConduitSection).SizeData.Clear();
                            ((ModifiedBasketHandleSection)
                                conduit.ConduitSection).SizeData.Add(span);
                            ((ModifiedBasketHandleSection)
                                conduit.ConduitSection).SizeData.Add(rise);
                            break;
                        // Pipe arches copy span, rise, full-flow area and all the radii and the
                        // bottom distance, but SizeData is not rebuilt for them.
                        case ConduitShapeEnum.PipeArchConduitType:
                            ((PipeArchSection)conduit.ConduitSection).Span =
                                ((PipeArchSectionData)sectionData).Span;
                            ((PipeArchSection)conduit.ConduitSection).Rise =
                                ((PipeArchSectionData)sectionData).Rise;
                            ((PipeArchSection)conduit.ConduitSection).FullFlowAreaInSqFeet =
                                ((PipeArchSectionData)sectionData).Area;
                            ((PipeArchSection)conduit.ConduitSection).BottomRadiusInFeet =
                                ((PipeArchSectionData)sectionData).BottomRadius;
                            ((PipeArchSection)conduit.ConduitSection).CornerRadiusInFeet =
                                ((PipeArchSectionData)sectionData).CornerRadius;
                            ((PipeArchSection)conduit.ConduitSection).TopRadiusInFeet =
                                ((PipeArchSectionData)sectionData).TopRadius;
                            ((PipeArchSection)conduit.ConduitSection).BottomDistanceInFeet =
                                ((PipeArchSectionData)sectionData).BottomDistance;
                            break;
                        case ConduitShapeEnum.SemiCircularConduitType:
                            rise = ((SemiCircularSectionData)sectionData).Rise;
                            ((SemiCircularTableBasedSection)conduit.ConduitSection).Rise = rise;
                            ((SemiCircularTableBasedSection)
                                conduit.ConduitSection).SizeData.Clear();
                            ((SemiCircularTableBasedSection)
                                conduit.ConduitSection).SizeData.Add(rise);
                            break;
                        case ConduitShapeEnum.SemiEllipseConduitType:
                            rise = ((SemiEllipticalSectionData)sectionData).Rise;
                            ((SemiEllipticalTableBasedSection)conduit.ConduitSection).Rise = rise;
                            ((SemiEllipticalTableBasedSection)
                                conduit.ConduitSection).SizeData.Clear();
                            ((SemiEllipticalTableBasedSection)
                                conduit.ConduitSection).SizeData.Add(rise);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Checks only conduits that are designed and not lateral, and skips the cover check for
        /// generic shapes. Unlike ValidateAnalysisResults, it runs even while a test run is
        /// flagged. ValidateSectionSize still skips channels on its own.
        /// </summary>
        public void ValidateDesignResults()
        {
            foreach (GVFConduit conduit in m_gvfNetwork.PipeList)
            {
                if (conduit.LocalConstraint.DesignConduit
                    && !conduit.IsLateral)
                {
                    if (conduit.ConduitShape != ConduitShapeEnum.GenericConduitType)
                    {   
                        ValidateCover(conduit);
                    }
                    ValidateSlope(conduit);
                    ValidateVelocity(conduit);
                    ValidateCapacity(conduit);
                    ValidateSectionSize(conduit);
                }
            }
        }
        /// <summary>
        /// Checks cover on every non-channel, non-lateral conduit, whether or not it is designed.
        /// It returns at once during a test run.
        /// </summary>
        public void ValidateConduitCover()
        {
            if (m_gvfNetwork.IsRunningTest) return;
            foreach (GVFConduit conduit in m_gvfNetwork.PipeList)
            {
                if (conduit.ConduitShape != ConduitShapeEnum.IrregularChannel
                    && !conduit.IsCrossSectionChannel
                    && !conduit.IsLateral)
                {
                    ValidateCover(conduit);
                }
            }
        }

        /// <summary>
        /// Validates conduits, then inlets, then outfalls after an analysis, adding at most the
        /// warnings raised by each check. Nothing is checked while the network is flagged as
        /// running a test.
        /// </summary>
        public void ValidateAnalysisResults()
        {
            if (m_gvfNetwork.IsRunningTest)
	        {
                return;
	        }
            foreach (GVFConduit conduit in m_gvfNetwork.PipeList)
            {
                if (conduit.ConduitShape != ConduitShapeEnum.IrregularChannel
                    && !conduit.IsCrossSectionChannel && !conduit.IsLateral)
                {
                    if (conduit.ConduitShape != ConduitShapeEnum.GenericConduitType)
                    {
                        ValidateCover(conduit);
                    }
                    ValidateSlope(conduit);
                    ValidateVelocity(conduit);
                    ValidateCapacity(conduit);
                    ValidateSectionSize(conduit);
                    // This rise flag is only reported here, not in ValidateDesignResults.
                    if (conduit.DesignedRiseSmallerThanUpstreamConduitRise)
                    {
                        DesignWarning warning = new DesignWarning(conduit.HmiID,
                            (int)DesignWarningTypes.CanNotMatchUpstreamRise);
                        DesignWarningList.Add(warning);
                    }
                }
            }
            if (m_gvfNetwork.InletList != null)
            {
                for (int i = 0; i < m_gvfNetwork.InletList.Count; i++)
                {
                    GVFInlet inlet = (GVFInlet)m_gvfNetwork.InletList[i];
                    // Inlets with a negative HmiID are skipped, the same rule DesignInlet uses.
                    if (inlet.HmiID >= 0)
                    {
                        if (inlet.InletLoc == InletLoc.OnGrade)
                        {
                            // Inlet constraints are read through the network's Designer reader
                            // rather than this instance's ConstraintReader property.
                            double minEfficiency =
                                (double)m_gvfNetwork.Designer.ConstraintReader.GetInletConstraintValue(
                                inlet, InletConstraints.MinEfficiencyOnGrade);
                            if (inlet.CaptureEfficiency < minEfficiency)
                            {
                                DesignWarning warning = new DesignWarning(inlet.HmiID,
                                    (int)DesignWarningTypes.OnGradeInletEfficiencyLowerThanMinimumEfficiency);
                                DesignWarningList.Add(warning);
                            }
                            double maxDepth =
                                (double)m_gvfNetwork.Designer.ConstraintReader.GetInletConstraintValue(
                                inlet, InletConstraints.MaxDepth);
                            double maxSpread =
                                (double)m_gvfNetwork.Designer.ConstraintReader.GetInletConstraintValue(
                                inlet, InletConstraints.MaxSpread);
                            if (inlet.InterceptGutter != null)
                            {
                                // The else-if chain raises at most one gutter warning per on-grade
                                // inlet. A trapezoidal ditch wider than the maximum spread takes
                                // precedence. For example, spread 12 against a maximum of 10 and
                                // depth 0.4 against 0.3 gives only the combined warning.
                                if (inlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.TrapezoidalGutter &&
                                    inlet.InterceptGutter.DitchBottomWidth > maxSpread)
                                {
                                    DesignWarning warning = new DesignWarning(inlet.HmiID,
                                        (int)DesignWarningTypes.DitchBottomWidthExceedsMaxSpread);
                                    DesignWarningList.Add(warning);
                                }
                                else if (inlet.InterceptGutter.GutterSpread > maxSpread &&
                                    inlet.InterceptGutter.GutterDepth > maxDepth)
                                {
                                    DesignWarning warning = new DesignWarning(inlet.HmiID,
                                        (int)DesignWarningTypes.InletOnGradeBothGutterDepthAndSpreadExceedsMax);
                                    DesignWarningList.Add(warning);
                                }
                                else if (inlet.InterceptGutter.GutterSpread > maxSpread)
                                {
                                    DesignWarning warning = new DesignWarning(inlet.HmiID,
                                        (int)DesignWarningTypes.InletOnGradeGutterSpreadExceedsMax);
                                    DesignWarningList.Add(warning);
                                }
                                else if (inlet.InterceptGutter.GutterDepth > maxDepth)
                                {
                                    DesignWarning warning = new DesignWarning(inlet.HmiID,
                                        (int)DesignWarningTypes.InletOnGradeGutterDepthExceedsMax);
                                    DesignWarningList.Add(warning);
                                }
                            }
                        }
                        else
                        {
                            // Non-on-grade inlets are compared with a fixed 95 on the
                            // CaptureEfficiency scale rather than a constraint value.
                            double minWarningEfficiency = 95f;
                            if (inlet.CaptureEfficiency < minWarningEfficiency)
                            {
                                DesignWarning warning = new DesignWarning(inlet.HmiID,
                                    (int)DesignWarningTypes.InletInSagUKInletEfficiencyLowerThanMinimumEfficiency);
                                DesignWarningList.Add(warning);
                            }
                            //Validate SAG InterceptGutter
                            if (inlet.InterceptGutter != null)
                            {
                                // For sag inlets the limits are read only when an intercept gutter
                                // exists, and the same one-warning precedence applies without the
                                // ditch check.
                                double maxDepth =
                                (double)m_gvfNetwork.Designer.ConstraintReader.GetInletConstraintValue(
                                inlet, InletConstraints.MaxDepth);
                                double maxSpread =
                                (double)m_gvfNetwork.Designer.ConstraintReader.GetInletConstraintValue(
                                inlet, InletConstraints.MaxSpread);                                
                                if (inlet.InterceptGutter.GutterSpread > maxSpread &&
                                    inlet.InterceptGutter.GutterDepth > maxDepth)
                                {
                                    DesignWarning warning = new DesignWarning(inlet.HmiID,
                                        (int)DesignWarningTypes.InletInSagBothGutterDepthAndSpreadExceedsMax);
                                    DesignWarningList.Add(warning);
                                }
                                else if (inlet.InterceptGutter.GutterSpread > maxSpread)
                                {
                                    DesignWarning warning = new DesignWarning(inlet.HmiID,
                                        (int)DesignWarningTypes.InletInSagGutterSpreadExceedsMax);
                                    DesignWarningList.Add(warning);
                                }
                                else if (inlet.InterceptGutter.GutterDepth > maxDepth)
                                {
                                    DesignWarning warning = new DesignWarning(inlet.HmiID,
                                        (int)DesignWarningTypes.InletInSagGutterDepthExceedsMax);
                                    DesignWarningList.Add(warning);
                                }
                            }
                        }
                    }
                }
            }

            // Extension hook for further sag-inlet checks. The base implementation adds nothing.
            ValidateInSagInletEfficiency();

            if (m_gvfNetwork.OutfallList != null)
            {
                for (int i = 0; i < m_gvfNetwork.OutfallList.Count; i++)
                {
                    GVFBoundary outfall = (GVFBoundary)m_gvfNetwork.OutfallList[i];
                    if (outfall.HmiID >= 0)
                    {
                        // Only outfalls with a user-defined tailwater are checked; other boundary
                        // types never produce this warning.
                        if (outfall.aBoundaryType == BoundaryConditionTypeEnum.UserDefinedTwType)
                        {
                            // The outfall elevation is accepted within 0.001 of the RENDATIA on either
                            // side. For an RENDATIA of 100, values from 99.999 to 100.001 pass.
                            if (outfall.OutfallElevation < outfall.HydraulicGradeLine - 0.001 ||
                                outfall.OutfallElevation > outfall.HydraulicGradeLine + 0.001)
                            {
                                DesignWarning warning = new DesignWarning(outfall.HmiID,
                                    (int)DesignWarningTypes.OutfallTailWaterIgnoredBySteepPipe);
                                DesignWarningList.Add(warning);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Subclasses override this to add sag-inlet efficiency warnings to DesignWarningList.
        /// </summary>
        protected virtual void ValidateInSagInletEfficiency()
        {
        }

        /// <summary>
        /// Flags every conduit, including laterals and channels, whose slope is below -SMALLSLOPE.
        /// For example, -0.00005 passes and -0.0002 warns. It returns at once during a test run.
        /// </summary>
        public void ValidateConduitAdverseSlopes()
        {
            if (m_gvfNetwork.IsRunningTest) return;
            foreach (GVFConduit conduit in m_gvfNetwork.PipeList)
            {
                double slope = conduit.ConduitSlope;
                if (slope < -SMALLSLOPE)
                {
                    int conduitHmiID = conduit.HmiID;

                    DesignWarning warning = new DesignWarning(conduitHmiID,
                        (int)DesignWarningTypes.NegativeSlope);
                    DesignWarningList.Add(warning);
                }
            }
        }

        /// <summary>
        /// Raises a warning only when LimitSectionRise is on and the rise strictly exceeds MaxRise.
        /// Channels are ignored. The pipe-arch rise is divided by 12 before the comparison, the
        /// same as in ValidateCover.
        /// </summary>
        private void ValidateSectionSize(GVFConduit conduit)
        {
            if (conduit.ConduitShape != ConduitShapeEnum.IrregularChannel && 
                conduit.IsCrossSectionChannel == false)
            {
                double size;
                if (conduit.ConduitShape == ConduitShapeEnum.PipeArchConduitType)
                {
                    size = conduit.ConduitSection.Rise / 12;
                }
                else
                {
                    size = conduit.ConduitSection.Rise;
                }

                bool limitSectionRise = (bool)m_gvfNetwork.Designer.ConstraintReader.GetConduitConstraintValue(
                    conduit, null, ConduitConstraints.LimitSectionRise);
                if (limitSectionRise)
                {
                    double value = (double)m_gvfNetwork.Designer.ConstraintReader.GetConduitConstraintValue(
                        conduit, null, ConduitConstraints.MaxRise);
                    if (size > value)
                    {
                        DesignWarning warning = new DesignWarning(conduit.HmiID,
                        (int)DesignWarningTypes.MaxConduitRiseExceeded);
                        DesignWarningList.Add(warning);
                    }
                }
            }
        }

        /// <summary>
        /// Cover at each end is ground elevation minus invert minus section size. For example,
        /// ground 105, invert 100 and size 2 give a cover of 3. A minimum-cover failure is reported
        /// instead of any maximum-cover check, and each comparison allows SMALLVALUE of slack, so
        /// against a minimum of 3 a cover of 2.995 passes and 2.98 warns.
        /// </summary>
        private void ValidateCover(GVFConduit conduit)
        {
            int conduitHmiID = conduit.HmiID;

            double size;
            if (conduit.ConduitShape == ConduitShapeEnum.PipeArchConduitType)
            {
                size = conduit.ConduitSection.Rise / 12;
            }
            else
            {
                size = conduit.ConduitSection.Rise;
            }
            double upCover = GetUpstreamGroundElev(conduit) -
                conduit.StartInvertElevation - size;
            double dsCover = GetDownstreamGroundElev(conduit) -
                conduit.StopInvertElevation - size;
            double minCover = (double)m_gvfNetwork.Designer.ConstraintReader.GetConduitConstraintValue(
                conduit, conduit.DesignedSectionData, ConduitConstraints.MinCover);
            double minUpCover = minCover;
            double minDsCover = minCover;
            int matchCrownProfilePos;

            // When valid surface data exists, the variable-cover helper returns whether a soffit
            // lies within a sag and fills the per-end minimums. Afterward only minUpCover is
            // compared, and only when that flag is set.
            bool hasSiffitWithinSag = false;
            if (m_gvfNetwork.DTMSurfaceReader != null &&
                m_gvfNetwork.DTMSurfaceReader.HasValidDTMData)
            {
                hasSiffitWithinSag = GravityReachDesigner.
                    GetVariableCoverConduitMinMaxCoverToSiffit(conduit, m_gvfNetwork.DTMSurfaceReader,
                    out minUpCover, out minDsCover, out matchCrownProfilePos);
            }

            // Measured From Pipe Crown. Pipe Crown is equal to size.
            MeasureCoverType coverType = (MeasureCoverType)m_gvfNetwork.Designer.ConstraintReader.
                GetConduitConstraintValue(conduit, null, ConduitConstraints.MeasureCoverType);
            // When cover is measured to the pipe top, the wall thickness is removed from both
            // covers. The per-end minimums are reduced only when the sag flag is set.
            if (coverType == MeasureCoverType.PipeTop)
            {
                upCover -= conduit.ConduitThickness;
                dsCover -= conduit.ConduitThickness;
                if (hasSiffitWithinSag)
                {
                    minUpCover -= conduit.ConduitThickness;
                    minDsCover -= conduit.ConduitThickness;
                }
            }

            //Set invalid cover warning if either one is less than minimum
            if (upCover < minCover - SMALLVALUE ||
                dsCover < minCover - SMALLVALUE ||
                hasSiffitWithinSag && minUpCover < minCover - SMALLVALUE)
            {
                DesignWarning warning = new DesignWarning(conduitHmiID,
                    (int)DesignWarningTypes.MismatchMinCover);
                DesignWarningList.Add(warning);
            }
            else
            {
                double maxCover = (double)m_gvfNetwork.Designer.ConstraintReader.GetConduitConstraintValue(
                    conduit, conduit.DesignedSectionData, ConduitConstraints.MaxCover);
                if (upCover > maxCover + SMALLVALUE ||
                    dsCover > maxCover + SMALLVALUE)
                {
                    DesignWarning warning = new DesignWarning(conduitHmiID,
                        (int)DesignWarningTypes.MismatchMaxCover);
                    DesignWarningList.Add(warning);
                }
            }
        }
        /// <summary>
        /// A slope below -0.0001 gets the negative-slope warning and returns, so the minimum and
        /// maximum checks do not run for it. Otherwise the minimum is checked first, and the
        /// maximum only if that passes. For example, with a minimum of 0.005, a slope of 0.0045 is
        /// below 0.0049 and warns.
        /// </summary>
        private void ValidateSlope(GVFConduit conduit)
        {
            int conduitHmiID = conduit.HmiID;
            double slope = conduit.ConduitSlope;
            if (slope < -0.0001)
            {
                DesignWarning warning = new DesignWarning(conduitHmiID,
                    (int)DesignWarningTypes.NegativeSlope);
                DesignWarningList.Add(warning);
                return;
            }

            double minSlope = (double)m_gvfNetwork.Designer.ConstraintReader.GetConduitConstraintValue(
                conduit, conduit.DesignedSectionData, ConduitConstraints.MinSlope);
            if (slope < minSlope - SMALLSLOPE)
            {
                DesignWarning warning = new DesignWarning(conduitHmiID,
                    (int)DesignWarningTypes.MismatchMinSlope);
                DesignWarningList.Add(warning);
            }
            else
            {
                double maxSlope = (double)m_gvfNetwork.Designer.ConstraintReader.GetConduitConstraintValue(
                        conduit, conduit.DesignedSectionData, ConduitConstraints.MaxSlope);
                if (slope > maxSlope + SMALLSLOPE)
                {
                    DesignWarning warning = new DesignWarning(conduitHmiID,
                        (int)DesignWarningTypes.MismatchMaxSlope);
                    DesignWarningList.Add(warning);
                }
            }
        }
        private void ValidateVelocity(GVFConduit conduit)
        {
            int conduitHmiID = conduit.HmiID;
            // Checks the velocity already stored on the conduit; nothing is recomputed here.
            double velocity = conduit.AverageVelocity;

            double minVel = (double)m_gvfNetwork.Designer.ConstraintReader.GetConduitConstraintValue(
                conduit, conduit.DesignedSectionData, ConduitConstraints.MinVelocity);
            
            if (velocity < minVel - SMALLVALUE)
            {
                DesignWarning warning = new DesignWarning(conduitHmiID,
                    (int)DesignWarningTypes.MismatchMinVelocity);
                DesignWarningList.Add(warning);
            }
            else
            {
                double maxVel = (double)m_gvfNetwork.Designer.ConstraintReader.GetConduitConstraintValue(
                    conduit, conduit.DesignedSectionData, ConduitConstraints.MaxVelocity);
                if (velocity > maxVel + SMALLVALUE)
                {
                    DesignWarning warning = new DesignWarning(conduitHmiID,
                        (int)DesignWarningTypes.MismatchMaxVelocity);
                    DesignWarningList.Add(warning);
                }
            }

            double tractiveStressDesign =
                m_gvfNetwork.Designer.globalConstraint.ConduitGlobalConstraint.TractiveStressDesign;
            bool includeTrac =
                m_gvfNetwork.Designer.globalConstraint.ConduitGlobalConstraint.IncludeTractiveStressDesign;
            // When the conduit specifies local constraints, both the tractive-stress switch and
            // its threshold come from the conduit, replacing the global values. The comparison is
            // strictly less-than with no tolerance.
            bool specifyLocalConstraints = conduit.LocalConstraint.SpecifyLocalConstraints;
            if (specifyLocalConstraints)
            { //Check local constraint TC and TS
                includeTrac = conduit.LocalConstraint.IncludeTractiveStressDesign;
                tractiveStressDesign = conduit.LocalConstraint.TractiveStressDesign;
            }
            if (includeTrac)
            {
                if (conduit.TractiveStress < tractiveStressDesign)
                {
                    DesignWarning warning = new DesignWarning(conduitHmiID,
                        (int)DesignWarningTypes.MismatchMinTractiveStress);
                    DesignWarningList.Add(warning);
                }
            }
        }

        /// <summary>
        /// Conduits with an undefined shape are skipped. Capacity is per-barrel capacity times the
        /// barrel count. For example, 4 per barrel with 2 barrels gives 8; a discharge of 8.005
        /// passes within SMALLVALUE, and 8.02 warns.
        /// </summary>
        private void ValidateCapacity(GVFConduit conduit)
        {
            if (conduit.ConduitShape == ConduitShapeEnum.Undefined) return;
            int conduitHmiID = conduit.HmiID;
            double capacity = CapacityCalculator.DesignedConduitCapacity(
                    conduit, conduit.DesignedSectionData,true) * conduit.NumOfBarres;
                    double dischargeFlow = conduit.Discharge;
            // A discharge under 0.001 is treated as absent, and the system flow is compared
            // instead.
            if (dischargeFlow < 0.001)
            {
                dischargeFlow = conduit.SystemFlow;
            }

            if (capacity < dischargeFlow - SMALLVALUE)
            {
                DesignWarning warning = new DesignWarning(conduitHmiID, 
                    (int)DesignWarningTypes.DischargeAboveCapacity);
                DesignWarningList.Add(warning);
            }
        }

        #endregion

        #region Getters and Setters

        /// <summary>
        /// The upstream node is always read from NodeList as a manhole.
        /// </summary>
        private double GetUpstreamGroundElev(GVFConduit conduit)
        {
            int upNodeIndex = conduit.UpNodeIndex;
            GVFManhole upstructure = (GVFManhole)m_gvfNetwork.NodeList[upNodeIndex];
            return upstructure.GroundElevation;
        }

        /// <summary>
        /// Resolves the downstream ground elevation from OutfallList when Dsfall is set, and
        /// otherwise from NodeList.
        /// </summary>
        public double GetDownstreamGroundElev(GVFConduit conduit)
        {
            int downNodeIndex = conduit.DownNodeIndex;
            if (conduit.Dsfall)
            {
                GVFBoundary downstructure = (GVFBoundary)m_gvfNetwork.OutfallList[downNodeIndex];
                return downstructure.GroundElevation;
            }
            else
            {
                GVFManhole downstructure = (GVFManhole)m_gvfNetwork.NodeList[downNodeIndex];
                return downstructure.GroundElevation;
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Created on first access from the network and then kept, so every caller and every
        /// conduit routine shares one designer.
        /// </summary>
        public GravityReachDesigner ConduitDesigner
        {
            get
            {
                if (conduitDesigner == null)
                {
                    conduitDesigner = new GravityReachDesigner(m_gvfNetwork);
                }
                return conduitDesigner;
            }
        }

        private NodeDesigner NodeDesigner
        {
            get
            {
                if (m_nodeDesigner == null)
                {
                    m_nodeDesigner = new NodeDesigner(m_gvfNetwork);
                }
                return m_nodeDesigner;
            }
        }

        /// <summary>
        /// Plain storage with no default. It stays null until a caller assigns it.
        /// </summary>
        public IList[,] CrosssectionListArray
        {
            get { return crosssectionListArray; }
            set { crosssectionListArray = value; }
        }

        public IDictionary InletIdAvailableLengthListMap
        {
            get { return inletIdAvailableLengthListMap; }
            set { inletIdAvailableLengthListMap = value; }
        }

        /// <summary>
        /// Created as an empty ArrayList on first access, so callers can add to it without a null
        /// check.
        /// </summary>
        public IList DesignWarningList
        {
            get
            {
                if (m_designWarningList == null)
                {
                    m_designWarningList = new ArrayList();
                }
                return m_designWarningList;
            }
        }

        public GlobalConstraint GlobalConstraint
        {
            get { return globalConstraint; }
            set { globalConstraint = value; }
        }

        /// <summary>
        /// Built from the network on first access and reused for every constraint lookup made
        /// through this instance.
        /// </summary>
        public DesignConstraintReader ConstraintReader
        {
            get
            {
                if (constraintReader == null)
                {
                    constraintReader = new DesignConstraintReader(m_gvfNetwork);
                }
                return constraintReader;
            }
        }

        private ConduitVelocityCalculator VelocityCalculator
        {
            get
            {
                if (m_velocityCalculator == null)
                {
                    m_velocityCalculator = new ConduitVelocityCalculator(m_gvfNetwork);
                }
                return m_velocityCalculator;
            }
        }
        private ConduitCapacityCalculator CapacityCalculator
        {
            get
            {
                if (m_capacityCalculator == null)
                {
                    m_capacityCalculator = new ConduitCapacityCalculator(m_gvfNetwork);
                }
                return m_capacityCalculator;
            }
        }
        #endregion
    }
}

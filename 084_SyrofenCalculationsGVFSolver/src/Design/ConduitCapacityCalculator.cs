/*
 * Picks a catalog cross-section, and sometimes a barrel count, for a storm sewer conduit so that
 * its computed capacity exceeds its design discharge, and computes that capacity for each
 * supported shape. AdjustSize sends positive-slope conduits to ResizeUsingMinimum, which may step
 * the barrel count and calls ResizeForOneConduit once per count. Flat conduits go to
 * ResizeFlatUsingMinimum, which applies only minimum rise and span. ResizeForOneConduit walks the
 * catalog list for the conduit's material and shape and tests each eligible entry through
 * ResizeForDischarge and DesignedConduitCapacity, then may move one entry up or down depending on
 * the design step. Results are written straight onto the conduit, and the selectedCatalogPipeIndex
 * field carries the chosen list index back to the barrel loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.GVFSolver.Design
{
    public class ConduitCapacityCalculator
    {

        /// <summary>
        /// Source of the designer, catalog lists and constraint reader used by the resize methods;
        /// set once in the constructor.
        /// </summary>
        private GVFNetwork network;
        /// <summary>
        /// Created on first use by the DesignConstraintReader property and reused afterwards; only
        /// DesignedConduitCapacity reads through it.
        /// </summary>
        private DesignConstraintReader m_constraintReader;

        /// <summary>
        /// -1 means no entry was chosen on the current pass; only the barrel loop resets and reads
        /// it, and it indexes the same crossSectionList that ResizeForOneConduit walked.
        /// </summary>
        private int selectedCatalogPipeIndex = -1;

        /// <summary>
        /// Constructor function
        /// </summary>
        public ConduitCapacityCalculator(GVFNetwork network)
        {
            // Not checked for null; every resize path reaches Network.Designer, so a null network
            // throws on the first AdjustSize call.
            this.network = network;
        }

        #region AdjustSize implementation

        /// <summary>
        /// Writes the chosen section, rise, thickness and catalog id directly onto the conduit and
        /// returns nothing; the flat path ignores discharge and designStepType.
        /// </summary>
        public void AdjustSize(GVFConduit conduit, DesignStepType designStepType)
        {
            // A slope of exactly zero, a negative slope or NaN fails this test and takes the flat
            // path.
            if (conduit.ConduitSlope > 0)
            {
                ResizeUsingMinimum(conduit, designStepType);
            }
            else
            {
                ResizeFlatUsingMinimum(conduit);
            }
        }
        /// <summary>
        /// Searches the catalog list for the conduit's material and shape; in the single-conduit
        /// case NumOfBarres stays as the conduit already holds it, while the multi-barrel case
        /// overwrites it during the search.
        /// </summary>
        private void ResizeUsingMinimum(GVFConduit conduit, DesignStepType designStepType)
        {
            // Get list of cross-sections
            IList crossSectionList = Network.Designer.CrosssectionListArray[conduit.MaterialType, (int)conduit.ConduitShape];

            // Check constraint
            bool yesOrNo = (bool)Network.Designer.ConstraintReader.GetConduitConstraintValue(conduit, null, ConduitConstraints.AllowMultipleBarrels);

            // Read even when multiple barrels are disallowed; the cast needs the reader to return
            // a boxed int for this constraint.
            int maxBarrels = (int)Network.Designer.ConstraintReader.GetConduitConstraintValue(conduit, null, ConduitConstraints.MaxBarrels);

            // Same as !allow || maxBarrels < 2: a limit below two leaves no barrel count beyond
            // one to try, so a single pass runs without touching NumOfBarres.
            if ((yesOrNo == false) || ((yesOrNo == true) && (maxBarrels < 2)))
            {

                ResizeForOneConduit(conduit, crossSectionList, designStepType, yesOrNo);
            }
            else
            {
                bool foundOne = false;
                // Tries 1, 2, … maxBarrels and stops at the first count whose selected section
                // carries more than the discharge; e.g. maxBarrels 3 with capacities 6 and 12 for
                // one and two barrels against a discharge of 10 stops at 2. If no count succeeds,
                // NumOfBarres stays at maxBarrels with the section chosen on that last pass.
                for (int barrelNum = 1; (!foundOne) && (barrelNum <= maxBarrels); barrelNum++)
                {
                    conduit.NumOfBarres = barrelNum;
                    // Cleared on each pass; without it a pass that returns early would be judged
                    // with the entry chosen for the previous barrel count.
                    selectedCatalogPipeIndex = -1;
                    // allowMultipleBarrels is true here, so the keep-existing check for
                    // after-analysis runs never returns early on this path; the capacity tests
                    // inside use the NumOfBarres just set.
                    ResizeForOneConduit(conduit, crossSectionList, designStepType, yesOrNo);

                    // This relies on ResizeForOneConduit having set selectedCatalogPipeIndex on
                    // this pass. After an early return from that method the index stays -1, and
                    // the conduit's own section is used.
                    ConduitSectionData sectionData = selectedCatalogPipeIndex >= 0 ? (ConduitSectionData)crossSectionList[selectedCatalogPipeIndex] : null;

                    // A strict comparison with no margin, unlike the 0.0001 margin that
                    // ResizeForDischarge requires.
                    foundOne = DesignedConduitCapacity(conduit, sectionData, true) > conduit.Discharge;
                }
            }

        }
        /// <summary>
        /// Flat conduits are sized by minimums alone: no capacity is computed, and maximum rise,
        /// NumOfBarres and DesignedCatalogPipeIndex are not touched.
        /// </summary>
        private void ResizeFlatUsingMinimum(GVFConduit conduit)
        {
            bool hasMinimumRise = conduit.HasMinimumRise;
            double minimumRise = conduit.MinimumRise;
            double minimumSpan = conduit.MinimumSpan;

            IList crossSectionList = Network.Designer.CrosssectionListArray[conduit.MaterialType, (int)conduit.ConduitShape];
            int listCount = crossSectionList.Count;

            bool foundSection = false;

            // Takes the first entry in list order that satisfies the minimums and stops; no later
            // entry is looked at.
            for (int i = 0; i < listCount; i++)
            {
                ConduitSectionData sectionData = (ConduitSectionData)crossSectionList[i];
                // && binds tighter than ||, so this reads as (rise below minimum) or (box span
                // below minimum), and both apply only when HasMinimumRise is set. The 0.0001
                // margin lets a rise of 23.99995 pass a minimum of 24, while 23.9998 is skipped.
                if (hasMinimumRise && sectionData.Rise < minimumRise - 0.0001 || (hasMinimumRise && sectionData is BoxSectionData && sectionData.Span < minimumSpan - 0.0001)) continue;
                foundSection = true;
                // A found entry records SelectedCatalogConduitId but sets neither
                // DesignedCatalogPipeIndex nor selectedCatalogPipeIndex.
                conduit.SelectedCatalogConduitId = sectionData.CatalogConduitId;
                conduit.DesignedSectionData = sectionData;
                conduit.ConduitSection.Rise = sectionData.Rise;
                conduit.ConduitThickness = sectionData.ConduitThickness;
                break;
            }
            // If no entry meets the minimums, fall back to the last catalog entry. Only this path
            // sets selectedCatalogPipeIndex.
            if (!foundSection)
            {
                // With an empty list this index is -1, so the catalog list is expected to hold at
                // least one entry.
                selectedCatalogPipeIndex = listCount - 1;
                conduit.SelectedCatalogConduitId = ((ConduitSectionData)crossSectionList[selectedCatalogPipeIndex]).CatalogConduitId;
                conduit.DesignedSectionData = (ConduitSectionData)crossSectionList[selectedCatalogPipeIndex];
                conduit.ConduitSection.Rise = conduit.DesignedSectionData.Rise;
                conduit.ConduitThickness = conduit.DesignedSectionData.ConduitThickness;

            }
        }
        /// <summary>
        /// Resize conduit based on cross sections specified in crossSectionList.
        /// </summary>
        private void ResizeForOneConduit(GVFConduit conduit, IList crossSectionList, DesignStepType designStepType, bool allowMultipleBarrels)
        {
            // Returns before any conduit field or selectedCatalogPipeIndex is written; irregular
            // sections are not resized on the after-analysis step.
            if (designStepType == DesignStepType.IncreasePipeSizeAfterAnalysisRun &&
                conduit.ConduitSection.SectionType == Syrofen.Hydraulics.UniformFlowSections.SectionType.Irregular) return;

            // Cache Require Constraints
            bool hasMinimumRise = conduit.HasMinimumRise;
            // These limits are cached from the conduit once. LimitSectionRise and MaxRise are read
            // again for each catalog entry because the reader receives the entry.
            double minimumRise = conduit.MinimumRise;
            double minimumSpan = conduit.MinimumSpan;

            bool hasMaximumRise = conduit.HasMaximumRise;
            double maximumRise = conduit.MaximumRise;

            // Index stored by an earlier design pass at the end of this method. The after-analysis
            // path uses it directly as a crossSectionList index, so it must be valid whenever that
            // path is taken.
            int designedPipeIndex = conduit.DesignedCatalogPipeIndex;

            // Keeps the previously designed entry when the conduit is not marked for increase,
            // only single barrels are allowed, and the entry's rise already meets the minimum;
            // e.g. a designed rise of 30 against a minimum of 24 returns without change. The
            // minimum is compared even when HasMinimumRise is false.
            if (designStepType == DesignStepType.IncreasePipeSizeAfterAnalysisRun &&
                conduit.SizeAdjustmentType != ConduitSizeAjustmentType.IncreaseSize &&
                !allowMultipleBarrels)
            {
                ConduitSectionData conduitData = (ConduitSectionData)crossSectionList[designedPipeIndex];

                if (conduitData.Rise > minimumRise - 0.0001)
                {
                    return;
                }

            }

            // With an empty list the loop never runs, and the method falls to the last-entry
            // branch with index -1.
            int listCount = crossSectionList.Count;

            //Conduit sized flag
            bool foundOne = false;

            //counter for what the sectionData will be decreased to in case that the calculated discharge doesn't reach the discharge that should be designed
            int largestsectionDataCounter = -1;
            // Loop through list of conduits


            for (int i = 0; i < listCount; ++i)
            {

                // Entries are visited in list order; the step-up and step-down logic after the
                // loop treats index + 1 and index - 1 as the neighbouring catalog entries.
                ConduitSectionData sectionData = (ConduitSectionData)crossSectionList[i];

                //determine the rise and the span of the conduit that getting checked in this loop, based on its conduit shape (the rise and span of a conduit can be taken directly from the sectionData for conduit shapes that consists only rise and span, other conduit shapes can't)
                double conduitRise;
                double conduitSpan;

                // Only pipe-arch entries are scaled: their rise and span are divided by 12 before
                // the minimum and maximum rise tests, so a catalog rise of 24 is compared as 2.
                // Every other shape uses the catalog values as they are.
                switch (conduit.ConduitShape)
                {
                    case ConduitShapeEnum.PipeArchConduitType:
                        conduitRise = sectionData.Rise / 12.0;
                        conduitSpan = sectionData.Span / 12.0;
                        break;
                    default:
                        conduitRise = sectionData.Rise;
                        conduitSpan = sectionData.Span;
                        break;
                }

                //If the constraint "Limit Section Rise" is checked, and if the sectionRise is larger than the "Maximum Rise"...

                if ((bool)Network.Designer.ConstraintReader.GetConduitConstraintValue(conduit, sectionData, ConduitConstraints.LimitSectionRise))
                {
                    // MaxRise is read per entry and compared with the unscaled sectionData.Rise,
                    // unlike the minimum and maximum tests below, which use conduitRise.
                    double maxRise = (double)Network.Designer.ConstraintReader.GetConduitConstraintValue(conduit, sectionData, ConduitConstraints.MaxRise);

                    // The 0.0001 margin lets a rise of 36.00005 through a maxRise of 36, while
                    // 36.001 ends the search.
                    if ((double)sectionData.Rise - 0.0001 > maxRise)
                    {
                        //then if a succedible pipe has already been sized, using that pipe, else using the pipe that's just in front of the current checking one.
                        if (largestsectionDataCounter >= 0)
                        {
                            // Keeps the candidate already recorded; with foundOne still false, the
                            // fallback after the loop adopts it.
                            break;
                        }
                        else
                        {
                            if (i > 0)
                            {
                                // The counter can still be -1 here only if every earlier entry
                                // failed the minimum test, so the entry chosen is one that was
                                // skipped for being below the minimum; the fallback after the loop
                                // adopts it.
                                largestsectionDataCounter = i - 1;
                                break;
                            }
                            else
                            {

                                // The very first entry already exceeds the limit, yet the fallback
                                // still adopts it because no earlier entry exists.
                                largestsectionDataCounter = 0;
                                break;
                            }
                        }
                    }
                }

                // Check min rise
                if ((hasMinimumRise && conduitRise < minimumRise - 0.0001) ||
                    (sectionData is BoxSectionData && (hasMinimumRise && sectionData.Span < minimumSpan - 0.0001)))
                {
                    // Skipped entries never become the counter's value, so they can be chosen only
                    // through the rise-limit branch above or the last-entry fallback.
                    continue;
                }

                // Check max rise
                //If a sectionData with non-succedible rise has already been passed in previous iteration, then we can choose the current checking once automatically. because of the the checking above, we know that the sectionData of this iteration has a succedible rise.
                if (hasMaximumRise &&
                    conduitRise > maximumRise && largestsectionDataCounter >= 0)
                {
                    // Ends the search at the first entry above the maximum once some entry has
                    // passed the minimum. If none has, the first oversize entry that meets the
                    // minimum is tested anyway and can become the design.
                    break;
                }

                // **************************************************************
                // The conduit is expected to be sized in the next several lines.
                // **************************************************************
                largestsectionDataCounter = i;

                //check if the constraint "% Full Design" is checked

                bool performPartFullDesign = (bool)Network.Designer.ConstraintReader.GetConduitConstraintValue(conduit, sectionData, ConduitConstraints.PerformPartFullDesign);

                double percentFull;

                if (performPartFullDesign)
                {
                    percentFull = (double)Network.Designer.ConstraintReader.GetConduitConstraintValue(conduit, sectionData, ConduitConstraints.DesignPercentFull) / 100.0;
                }
                else
                {
                    percentFull = 1.0;
                }



                // On success this writes SelectedCatalogConduitId, DesignedSectionData, section
                // rise and thickness onto the conduit; a failed test leaves the conduit as it was.
                foundOne = ResizeForDischarge(conduit, sectionData);

                //cache the first sectiondata encountered that can accommodate the design discharge.

                if (foundOne == true)
                {
                    // largestsectionDataCounter also equals i here, so both name the first
                    // eligible entry in list order that fits.
                    selectedCatalogPipeIndex = i;

                    break;

                }

            }

            if (foundOne)
            {
                // default(DesignStepType) is the enum's zero value. Because the counter equals the
                // fitting index, this repeats the section writes of ResizeForDischarge and adds
                // DesignedCatalogPipeIndex, which later adjustment steps read back as
                // designedPipeIndex.
                if (designStepType == default(DesignStepType))
                {
                    //Conduit has been found to accommodate the design discharge, verify if the conduit section is determinted by the "existing conduit" or by another conduit, and change the conduit accordingly

                    conduit.DesignedSectionData = (ConduitSectionData)crossSectionList[largestsectionDataCounter];
                    conduit.ConduitSection.Rise = conduit.DesignedSectionData.Rise;

                    conduit.DesignedCatalogPipeIndex = largestsectionDataCounter;

                    conduit.ConduitThickness = conduit.DesignedSectionData.ConduitThickness;

                }

                // The increase block here and the decrease block below never both apply, since
                // each requires a different SizeAdjustmentType.
                if (designStepType == DesignStepType.IncreaseAndDecreasePipeSizesAfterDesignRun ||
                    designStepType == DesignStepType.IncreasePipeSizeAfterAnalysisRun)
                {
                    if (conduit.SizeAdjustmentType == ConduitSizeAjustmentType.IncreaseSize &&
                        conduit.ConduitSection.SectionType != Syrofen.Hydraulics.UniformFlowSections.SectionType.Irregular)
                    {
                        int nextIndex = largestsectionDataCounter + 1;
                        if (designStepType == DesignStepType.IncreasePipeSizeAfterAnalysisRun)
                        {
                            // After an analysis run, the step up is counted from the stored design
                            // index rather than from the fit found now: a fit at entry 1 with a
                            // stored index of 3 moves the conduit to entry 4.
                            nextIndex = designedPipeIndex + 1;
                        }
                        // Checking "Increase Size"
                        //If the current conduit section is the designed conduit section, then do the checking for the size of one step up, else (the searching for a wider pipe has already been done for a conduit section that is smaller than the design conduit section) do nothing.
                        if (designedPipeIndex == largestsectionDataCounter ||
                            designStepType == DesignStepType.IncreasePipeSizeAfterAnalysisRun)
                        {
                            // On the design-run step, the step up happens only when the fit found
                            // now is the stored design entry, e.g. both at 3 gives entry 4. The
                            // last list entry has no step up and stays as it is.
                            if (nextIndex < listCount)
                            {
                                //If the next larger available size satisfy the constraint (if there is any constraint existed), then use the larger available size.
                                ConduitSectionData nextSectionData = (ConduitSectionData)crossSectionList[nextIndex];
                                // A strict test on the unscaled rise with no margin; without a
                                // maximum, any next entry is taken. Only the designed fields move,
                                // so SelectedCatalogConduitId and selectedCatalogPipeIndex keep
                                // naming the entry that passed the discharge test.
                                if (hasMaximumRise == false || nextSectionData.Rise < maximumRise)
                                {
                                    conduit.DesignedSectionData = nextSectionData;
                                    conduit.ConduitSection.Rise = nextSectionData.Rise;

                                    conduit.DesignedCatalogPipeIndex = nextIndex;

                                    conduit.ConduitThickness = nextSectionData.ConduitThickness;

                                }
                            }
                        }
                    }

                }
                // Check Decrease Size
                //If can reduce conduit size (global setting), and the conduit size is decreasable, then do the checking for the size of one step smaller, else (size is not decreasable) do nothing.
                if (designStepType == DesignStepType.IncreaseAndDecreasePipeSizesAfterDesignRun &&
                    GVFNetwork.CanReduceConduitSizeAfterIncludeFlowTravelTimeDesignRun &&
                    conduit.SizeAdjustmentType == ConduitSizeAjustmentType.DecreaseSize &&
                    conduit.ConduitSection.SectionType != Syrofen.Hydraulics.UniformFlowSections.SectionType.Irregular)
                {
                    // Needs the global reduction flag as well as the DecreaseSize mark. It steps
                    // down one entry only when the fit found now is the stored design entry and a
                    // smaller index exists.
                    int nextIndex = largestsectionDataCounter - 1;
                    //If all design conduits have not passed by yet, and there is still a valid pipeSize one step smaller, then do the checking
                    if ((designedPipeIndex == largestsectionDataCounter) && (nextIndex >= 0))
                    {
                        ConduitSectionData nextSectionData = (ConduitSectionData)crossSectionList[nextIndex];
                        // The smaller entry is accepted on rise alone, without a capacity test,
                        // and the minimum is compared even when HasMinimumRise is false; e.g. a
                        // minimum of 18 accepts a rise of 18, since 18 > 17.9999.
                        if (nextSectionData.Rise > minimumRise - 0.0001)
                        {
                            conduit.DesignedSectionData = nextSectionData;
                            conduit.ConduitSection.Rise = nextSectionData.Rise;

                            conduit.DesignedCatalogPipeIndex = nextIndex;

                            conduit.ConduitThickness = nextSectionData.ConduitThickness;
                        }

                    }

                }
                // Success ends here, so the fallbacks below run only when no entry fitted.
                return;
            }

            // The counter is the last entry that passed the minimum test before the catalog ran
            // out or the maximum rise stopped the search, or else the entry picked by the
            // rise-limit branch.
            if (!foundOne && largestsectionDataCounter >= 0)
            {
                //Conduit has not been found to accommodate design lateralInflow, change the conduit sectionData to the largest
                selectedCatalogPipeIndex = largestsectionDataCounter;
                conduit.SelectedCatalogConduitId = ((ConduitSectionData)crossSectionList[largestsectionDataCounter]).CatalogConduitId;
                conduit.DesignedSectionData = (ConduitSectionData)crossSectionList[largestsectionDataCounter];
                conduit.ConduitSection.Rise = conduit.DesignedSectionData.Rise;

                conduit.DesignedCatalogPipeIndex = largestsectionDataCounter;

                conduit.ConduitThickness = conduit.DesignedSectionData.ConduitThickness;
            }
            else
            {

                // Reached when no entry passed the minimum test and no rise limit intervened,
                // which includes an empty list; the last list entry is used.
                selectedCatalogPipeIndex = listCount - 1;
                conduit.SelectedCatalogConduitId = ((ConduitSectionData)crossSectionList[selectedCatalogPipeIndex]).CatalogConduitId;
                conduit.DesignedSectionData = (ConduitSectionData)crossSectionList[selectedCatalogPipeIndex];
                conduit.ConduitSection.Rise = conduit.DesignedSectionData.Rise;

                // Set only on this path; nothing in this class clears it.
                conduit.DesignedRiseSmallerThanUpstreamConduitRise = true;

                conduit.DesignedCatalogPipeIndex = selectedCatalogPipeIndex;

                conduit.ConduitThickness = conduit.DesignedSectionData.ConduitThickness;
            }

        }

        /// <summary>
        /// If designed discharge of conduit with dataFromInput at selected percentFull is greater than design flow, return true, else return false.
        /// </summary>
        private bool ResizeForDischarge(GVFConduit conduit, ConduitSectionData sectionData)
        {
            // Call designed conduit capacity for designedSectionData
            double designedDischarge = DesignedConduitCapacity(conduit, sectionData, true);


            // Determine if designCapacity is greater than design discharge
            if ((double)(designedDischarge - conduit.Discharge) > 0.0001)
            {
                //Caching the data of the conduit into the data structure

                conduit.SelectedCatalogConduitId = sectionData.CatalogConduitId;
                // Reached only when capacity exceeds the discharge by more than 0.0001: 10.0002
                // against 10 fits, 10.00005 does not. DesignedCatalogPipeIndex is not written
                // here.
                conduit.DesignedSectionData = sectionData;
                conduit.ConduitSection.Rise = sectionData.Rise;

                conduit.ConduitThickness = sectionData.ConduitThickness;
                return true;
            }
            // A miss writes nothing, so the caller keeps scanning with the conduit unchanged.
            return false;

        }
        /// <summary>
        /// Returns the discharge at design conduit section and at percentFull.
        /// </summary>

        public double DesignedConduitCapacity(GVFConduit conduit, ConduitSectionData sectionData, bool considerPercentFull)
        {
            // Computes velocity × flow area × NumOfBarres for the conduit's shape at depth = rise
            // × percentFull. Rise and span come from sectionData when it is given and from the
            // conduit's own section when sectionData is null. The hydraulic routines come from the
            // conduit's section object and use the conduit's slope with the section's roughness,
            // viscosity and friction method.
            double percentFull, rise, span, depth, flowArea, wettedParameter, hydraulicRadius, velocity, discharge;

            bool performPartFullDesign;

            // With considerPercentFull false, or with part-full design off, the full rise is used
            // as the depth.
            if (considerPercentFull == true)
            {

                performPartFullDesign = (bool)DesignConstraintReader.GetConduitConstraintValue(conduit, sectionData, ConduitConstraints.PerformPartFullDesign);

                if (performPartFullDesign)
                {
                    // The constraint holds a percentage: 80 gives a depth of 0.8 × rise.
                    percentFull = (double)DesignConstraintReader.GetConduitConstraintValue(conduit, sectionData, ConduitConstraints.DesignPercentFull) / 100.0;
                }
                else
                {
                    percentFull = 1.0;
                }
            }
            else
            {
                percentFull = 1.0;
            }

            velocity = 0.0;


            // Each case casts conduit.ConduitSection, and any given sectionData, to that shape's
            // class, so both must match ConduitShape or the cast throws InvalidCastException.
            switch (conduit.ConduitShape)
            {

                case ConduitShapeEnum.BasketHandleConduitType:

                    BasketHandleTableBasedSection basketHandle = (BasketHandleTableBasedSection)conduit.ConduitSection;

                    if (sectionData == null)
                    {
                        rise = basketHandle.Rise;
                    }
                    else
                    {
                        rise = ((BasketHandleSectionData)sectionData).Rise;
                    }
                    depth = percentFull * rise;

                    flowArea = basketHandle.CalculateFlowArea(rise, depth);

                    wettedParameter = basketHandle.CalculateWettedPerimeter(rise, depth);

                    hydraulicRadius = basketHandle.CalculateHydraulicRadiusGivenFlowArea(flowArea, wettedParameter);

                    velocity = basketHandle.CalculateVelocityGivenHydraulicRadius(conduit.ConduitSlope, basketHandle.Roughness,
                        hydraulicRadius, basketHandle.KinematicViscosity, basketHandle.FrictionMethod);

                    // Barrels multiply the single-barrel result: two barrels give twice the
                    // discharge.
                    discharge = velocity * flowArea * conduit.NumOfBarres;
                    break;
                case ConduitShapeEnum.BoxConduitType:
                    BoxSection box = (BoxSection)conduit.ConduitSection;

                    if (sectionData == null)
                    {
                        rise = box.Rise;
                        span = box.Span;
                    }
                    else
                    {
                        rise = ((BoxSectionData)sectionData).Rise;
                        span = ((BoxSectionData)sectionData).Span;
                    }
                    // Values above 0.999 count as full, so 99.95% uses the closed full-flow
                    // formulas, while 99.9% takes the part-full path.
                    if (percentFull > 0.999)
                    {

                        // For a 2 × 3 box: area 6 and wetted perimeter 2 × (2 + 3) = 10, the whole
                        // boundary being wetted when full.
                        flowArea = rise * span;
                        wettedParameter = 2.0 * (rise + span);


                        discharge = box.CalculateDischargeFull(rise, flowArea, wettedParameter,
                            conduit.ConduitSlope, box.Roughness, box.KinematicViscosity, box.FrictionMethod) * conduit.NumOfBarres;
                    }
                    else
                    {
                        // At part depth, area and perimeter come from the box section's own
                        // routines instead of the closed formulas.
                        depth = rise * percentFull;
                        flowArea = box.CalculateFlowAreaGivenDepthGivenBottomWidth(depth, rise, span);
                        wettedParameter = box.CalculateWettedPerimeterGivenDepthGivenBottomWidth(depth, span, rise);

                        hydraulicRadius = box.CalculateHydraulicRadiusGivenFlowArea(flowArea, wettedParameter);

                        velocity = box.CalculateVelocityGivenHydraulicRadius(conduit.ConduitSlope, box.Roughness,
                            hydraulicRadius, box.KinematicViscosity, box.FrictionMethod);

                        discharge = velocity * flowArea * conduit.NumOfBarres;


                    }
                    break;
                case ConduitShapeEnum.CatenaryConduitType:
                    CatenaryArchTableBasedSection catenaryArch = (CatenaryArchTableBasedSection)conduit.ConduitSection;

                    if (sectionData == null)
                    {
                        rise = catenaryArch.Rise;
                    }
                    else
                    {
                        rise = ((CatenarySectionData)sectionData).Rise;
                    }
                    depth = rise * percentFull;

                    flowArea = catenaryArch.CalculateFlowArea(rise, depth);

                    wettedParameter = catenaryArch.CalculateWettedPerimeter(rise, depth);

                    hydraulicRadius = catenaryArch.CalculateHydraulicRadiusGivenFlowArea(flowArea, wettedParameter);

                    velocity = catenaryArch.CalculateVelocityGivenHydraulicRadius(conduit.ConduitSlope, catenaryArch.Roughness,
                       hydraulicRadius, catenaryArch.KinematicViscosity, catenaryArch.FrictionMethod);

                    discharge = velocity * flowArea * conduit.NumOfBarres;

                    break;
                case ConduitShapeEnum.CircularConduitType:
                    CircularSection circular = (CircularSection)conduit.ConduitSection;
                    double circularRise;
                    // Uses sectionData.Rise without casting to a circular data class, so any
                    // section data type is accepted here.
                    if (sectionData == null)
                    {
                        circularRise = conduit.ConduitSection.Rise;
                    }
                    else
                    {
                        circularRise = sectionData.Rise;
                    }
                    if (percentFull > 0.999)
                    {

                        // For a rise of 2: area 2 × 2 × π / 4 ≈ 3.1416 and perimeter 2π ≈ 6.2832.
                        flowArea = circularRise * circularRise * Math.PI / 4.0;
                        wettedParameter = circularRise * Math.PI;


                        discharge = circular.CalculateDischargeFull(circularRise, flowArea, wettedParameter,
                            conduit.ConduitSlope, circular.Roughness, circular.KinematicViscosity, circular.FrictionMethod) * conduit.NumOfBarres;
                    }
                    else
                    {
                        // Part-full geometry goes through the angle computed for depth rise ×
                        // percentFull, which the area and perimeter routines then take.
                        double theta = circular.CalculateTheta(circularRise, circularRise * percentFull);

                        flowArea = circular.CalculateFlowArea(circularRise, theta);

                        wettedParameter = circular.CalculateWettedPerimeter(theta, circularRise);

                        hydraulicRadius = circular.CalculateHydraulicRadiusGivenFlowArea(flowArea, wettedParameter);

                        velocity = circular.CalculateVelocityGivenHydraulicRadius(conduit.ConduitSlope, circular.Roughness,
                            hydraulicRadius, circular.KinematicViscosity, circular.FrictionMethod);



                        discharge = velocity * flowArea * conduit.NumOfBarres;

                    }
                    break;
                case ConduitShapeEnum.EggConduitType:
                    EggTableBasedSection egg = (EggTableBasedSection)conduit.ConduitSection;

                    if (sectionData == null)
                    {
                        rise = egg.Rise;
                    }
                    else
                    {
                        rise = ((EggSectionData)sectionData).Rise;
                    }
                    depth = rise * percentFull;

                    flowArea = egg.CalculateFlowArea(rise, depth);

                    wettedParameter = egg.CalculateWettedPerimeter(rise, depth);

                    hydraulicRadius = egg.CalculateHydraulicRadiusGivenFlowArea(flowArea, wettedParameter);

                    velocity = egg.CalculateVelocityGivenHydraulicRadius(conduit.ConduitSlope, egg.Roughness,
                        hydraulicRadius, egg.KinematicViscosity, egg.FrictionMethod);

                    discharge = velocity * flowArea * conduit.NumOfBarres;
                    break;
                case ConduitShapeEnum.EllipseConduitType:
                    EllipseSection ellipseSection = (EllipseSection)conduit.ConduitSection;

                    double ellipseRise, ellipseSpan;
                    if (sectionData == null)
                    {
                        ellipseRise = ellipseSection.Rise;
                        ellipseSpan = ellipseSection.Span;
                    }
                    else
                    {
                        ellipseRise = ((EllipticalSectionData)sectionData).Rise;
                        ellipseSpan = ((EllipticalSectionData)sectionData).Span;
                    }
                    depth = ellipseRise * percentFull;

                    flowArea = ellipseSection.CalculateFlowAreaGivenDepth(depth, ellipseRise, ellipseSpan);

                    wettedParameter = ellipseSection.CalculateWettedPerimeterGivenDepth(depth, ellipseRise, ellipseSpan);

                    hydraulicRadius = ellipseSection.CalculateHydraulicRadiusGivenFlowArea(flowArea, wettedParameter);

                    velocity = ellipseSection.CalculateVelocityGivenHydraulicRadius(conduit.ConduitSlope, ellipseSection.Roughness,
                        hydraulicRadius, ellipseSection.KinematicViscosity, ellipseSection.FrictionMethod);

                    discharge = velocity * flowArea * conduit.NumOfBarres;
                    break;
                case ConduitShapeEnum.GothicConduitType:
                    GothicTableBasedSection gothic = (GothicTableBasedSection)conduit.ConduitSection;
                    if (sectionData == null)
                    {
                        rise = gothic.Rise;
                    }
                    else
                    {
                        rise = ((GothicArchSectionData)sectionData).Rise;
                    }
                    depth = rise * percentFull;
                    flowArea = gothic.CalculateFlowArea(rise, depth);

                    wettedParameter = gothic.CalculateWettedPerimeter(rise, depth);

                    hydraulicRadius = gothic.CalculateHydraulicRadiusGivenFlowArea(flowArea, wettedParameter);

                    velocity = gothic.CalculateVelocityGivenHydraulicRadius(conduit.ConduitSlope, gothic.Roughness,
                        hydraulicRadius, gothic.KinematicViscosity, gothic.FrictionMethod);

                    discharge = velocity * flowArea * conduit.NumOfBarres;
                    break;
                case ConduitShapeEnum.HorseshoeConduitType:
                    HorseshoeTableBasedSection horseShoe = (HorseshoeTableBasedSection)conduit.ConduitSection;

                    if (sectionData == null)
                    {
                        rise = horseShoe.Rise;
                    }
                    else
                    {
                        rise = ((HorseshoeArchSectionData)sectionData).Rise;
                    }
                    depth = rise * percentFull;

                    flowArea = horseShoe.CalculateFlowArea(rise, depth);

                    wettedParameter = horseShoe.CalculateWettedPerimeter(rise, depth);

                    hydraulicRadius = horseShoe.CalculateHydraulicRadiusGivenFlowArea(flowArea, wettedParameter);

                    velocity = horseShoe.CalculateVelocityGivenHydraulicRadius(conduit.ConduitSlope, horseShoe.Roughness,
                        hydraulicRadius, horseShoe.KinematicViscosity, horseShoe.FrictionMethod);

                    discharge = velocity * flowArea * conduit.NumOfBarres;
                    break;
                case ConduitShapeEnum.IrregularClosedSectionType:
                    // Ignores sectionData: the irregular section's own elevations give the rise,
                    // so no catalog entry changes this capacity.
                    IrregularClosedSection irregularSection = (IrregularClosedSection)conduit.ConduitSection;
                    rise = irregularSection.ComputeMaxRise(irregularSection.Elevations);
                    depth = rise * percentFull;
                    // Must be set before the two parameterless calls that follow, since they take
                    // no depth argument; the value stays on the shared section object after
                    // return.
                    irregularSection.FlowDepth = depth;

                    flowArea = irregularSection.ComputeFlowAreaGivenDepth();
                    wettedParameter = irregularSection.ComputeWettedPerimeterGivenDepth();
                    hydraulicRadius = irregularSection.CalculateHydraulicRadiusGivenFlowArea(flowArea, wettedParameter);
                    velocity = irregularSection.CalculateVelocityGivenHydraulicRadius(conduit.ConduitSlope, irregularSection.Roughness, hydraulicRadius, irregularSection.KinematicViscosity, irregularSection.FrictionMethod);
                    discharge = velocity * flowArea * conduit.NumOfBarres;
                    break;
                case ConduitShapeEnum.ModBasketHandleConduitType:
                    ModifiedBasketHandleSection modBasket = (ModifiedBasketHandleSection)conduit.ConduitSection;

                    double modBasketRise, modBasketSpan;
                    if (sectionData == null)
                    {
                        modBasketRise = modBasket.Rise;
                        modBasketSpan = modBasket.Span;
                    }
                    else
                    {
                        modBasketRise = ((ModifiedBasketHandleSectionData)sectionData).Rise;
                        modBasketSpan = ((ModifiedBasketHandleSectionData)sectionData).Span;
                    }
                    depth = modBasketRise * percentFull;

                    flowArea = modBasket.CalculateFlowArea(depth, modBasketRise, modBasketSpan);

                    wettedParameter = modBasket.CalculateWettedPerimeter(depth, modBasketRise, modBasketSpan);

                    hydraulicRadius = modBasket.CalculateHydraulicRadiusGivenFlowArea(flowArea, wettedParameter);

                    velocity = modBasket.CalculateVelocityGivenHydraulicRadius(conduit.ConduitSlope, modBasket.Roughness,
                        hydraulicRadius, modBasket.KinematicViscosity, modBasket.FrictionMethod);

                    discharge = velocity * flowArea * conduit.NumOfBarres;
                    break;
                case ConduitShapeEnum.PipeArchConduitType:
                    PipeArchSection pipe = (PipeArchSection)conduit.ConduitSection;

                    if (sectionData == null)
                    {
                        rise = pipe.Rise;
                    }
                    else
                    {
                        rise = ((PipeArchSectionData)sectionData).Rise;

                        // Copies the catalog geometry into the conduit's own PipeArchSection, so
                        // after a call with an entry the conduit's section keeps that entry's
                        // shape even if the entry is not chosen.
                        pipe.Rise = rise;
                        pipe.Span = ((PipeArchSectionData)sectionData).Span;
                        pipe.BottomDistanceInFeet = ((PipeArchSectionData)sectionData).BottomDistance;
                        pipe.BottomRadiusInFeet = ((PipeArchSectionData)sectionData).BottomRadius;
                        pipe.CornerRadiusInFeet = ((PipeArchSectionData)sectionData).CornerRadius;
                        pipe.FullFlowAreaInSqFeet = ((PipeArchSectionData)sectionData).FullArea;
                        pipe.TopRadiusInFeet = ((PipeArchSectionData)sectionData).TopRadius;
                    }

                    depth = rise * percentFull;

                    double topWidth;
                    // Depth is divided by 12 before the call, the same 1/12 scaling the search
                    // applies to pipe-arch rise; area and perimeter come back through out
                    // parameters.
                    pipe.CalculateAREAAndWPGivenDepth(depth / 12.0, out wettedParameter, out flowArea, out topWidth);

                    hydraulicRadius = pipe.CalculateHydraulicRadiusGivenFlowArea(flowArea, wettedParameter);

                    velocity = pipe.CalculateVelocityGivenHydraulicRadius(conduit.ConduitSlope, pipe.Roughness,
                        hydraulicRadius, pipe.KinematicViscosity, pipe.FrictionMethod);

                    discharge = velocity * flowArea * conduit.NumOfBarres;
                    break;
                case ConduitShapeEnum.SemiCircularConduitType:
                    SemiCircularTableBasedSection semiCircular = (SemiCircularTableBasedSection)conduit.ConduitSection;

                    if (sectionData == null)
                    {
                        rise = semiCircular.Rise;
                    }
                    else
                    {
                        rise = ((SemiCircularSectionData)sectionData).Rise;
                    }
                    depth = rise * percentFull;

                    flowArea = semiCircular.CalculateFlowArea(rise, depth);

                    wettedParameter = semiCircular.CalculateWettedPerimeter(rise, depth);

                    hydraulicRadius = semiCircular.CalculateHydraulicRadiusGivenFlowArea(flowArea, wettedParameter);

                    velocity = semiCircular.CalculateVelocityGivenHydraulicRadius(conduit.ConduitSlope, semiCircular.Roughness,
                        hydraulicRadius, semiCircular.KinematicViscosity, semiCircular.FrictionMethod);

                    discharge = velocity * flowArea * conduit.NumOfBarres;
                    break;
                case ConduitShapeEnum.SemiEllipseConduitType:
                    SemiEllipticalTableBasedSection semiElliptical = (SemiEllipticalTableBasedSection)conduit.ConduitSection;

                    if (sectionData == null)
                    {
                        rise = semiElliptical.Rise;
                    }
                    else
                    {
                        rise = ((SemiEllipticalSectionData)sectionData).Rise;
                    }
                    depth = rise * percentFull;

                    flowArea = semiElliptical.CalculateFlowArea(rise, depth);

                    wettedParameter = semiElliptical.CalculateWettedPerimeter(rise, depth);

                    hydraulicRadius = semiElliptical.CalculateHydraulicRadiusGivenFlowArea(flowArea, wettedParameter);

                    velocity = semiElliptical.CalculateVelocityGivenHydraulicRadius(conduit.ConduitSlope, semiElliptical.Roughness,
                        hydraulicRadius, semiElliptical.KinematicViscosity, semiElliptical.FrictionMethod);

                    discharge = velocity * flowArea * conduit.NumOfBarres;
                    break;
                case ConduitShapeEnum.TrapezoidalConduitType:
                    TrapezoidalSection trapezoidal = (TrapezoidalSection)conduit.ConduitSection;

                    // Ignores sectionData and uses the section's own rise, bottom width and side
                    // slopes.
                    depth = trapezoidal.Rise * percentFull;

                    // Trapezoid area with side slopes zL and zR: bottom width 4, depth 2 and
                    // slopes 2 and 2 give 2 × (4 + 2 × 4 / 2) = 16.
                    flowArea = depth * (trapezoidal.BottomWidth + depth * (trapezoidal.LeftSideSlope + trapezoidal.RightSideSlope) / 2.0);

                    wettedParameter = trapezoidal.CalculateWettedPerimeter(depth, trapezoidal.BottomWidth,
                        trapezoidal.LeftSideSlope, trapezoidal.RightSideSlope);

                    hydraulicRadius = trapezoidal.CalculateHydraulicRadiusGivenFlowArea(flowArea, wettedParameter);

                    velocity = trapezoidal.CalculateVelocityGivenHydraulicRadius(conduit.ConduitSlope, trapezoidal.Roughness,
                        hydraulicRadius, trapezoidal.KinematicViscosity, trapezoidal.FrictionMethod);

                    discharge = velocity * flowArea * conduit.NumOfBarres;
                    break;
                default:
                    // Unhandled shapes report zero capacity, so ResizeForDischarge never accepts
                    // an entry for them and sizing ends in a fallback choice.
                    discharge = 0.0;
                    break;
            }

            return discharge;

        }
        #endregion


        #region Properties

        private GVFNetwork Network
        {
            get
            {
                return this.network;
            }
        }

        /// <summary>
        /// Builds its reader from Network on first access and caches it; this is a separate object
        /// from Network.Designer.ConstraintReader, which the resize methods use.
        /// </summary>
        private DesignConstraintReader DesignConstraintReader
        {
            get
            {
                if (m_constraintReader == null)
                {
                    m_constraintReader = new DesignConstraintReader(Network);
                }
                return m_constraintReader;
            }
        }

        #endregion

    }
}

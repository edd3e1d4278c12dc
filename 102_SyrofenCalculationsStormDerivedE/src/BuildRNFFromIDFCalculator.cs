/*
 * Turns each IDF curve of a BuildRNF element into a cumulative-depth hyetograph storm event and
 * appends it to the storm event list of one storm event group. For every curve, Calculate works
 * out block depths from intensity times duration at whole-number time steps. It then reorders the
 * blocks so the deepest falls near the middle and writes the running totals as depth rows. The
 * element is initialized before its curves are read. The group's list is stored back to the group
 * only after every curve has been added.
 */
using System;

using Syrofen.Calculations.StormDerivedEngine.Support.StormEvents;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Montana.Support.Components;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.StormDerivedEngine
{
    public class BuildRNFFromIDFCalculator : IBuildRNFFromIDFCalculator
    {
        #region Constructors

        public BuildRNFFromIDFCalculator(IDomainDataSet domainDataSet)
        {
            m_domainDataSet = domainDataSet;
        }
        #endregion

        #region BuildRNFFromIDFCalculator Members

        /// <summary>
        /// Returns the same list read from the group, with one extra hyetograph row for each IDF
        /// curve.
        /// </summary>
        public ICollectionFieldListManager Calculate(BuildRNFFromIDFElement element, int stormEventGroupID)
        {
            ISupportElementManager stormEventGroupManager = DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);

            //Get storm groups
            IEditField stormEventGroupCollection = (IEditField)stormEventGroupManager.SupportElementField("StormEventsCollection");
            // This list for stormEventGroupID receives each new event below, and the whole list is
            // written back to the group at the end.
            ICollectionFieldListManager stormEventGroupsList = stormEventGroupCollection.GetValue(stormEventGroupID) as ICollectionFieldListManager;

            //Get storm events
            IEditField stormEventType = (IEditField)stormEventGroupsList.Field("StormEventType");
            IEditField stormIdentifier = (IEditField)stormEventGroupsList.Field("StormEventsCollection_StormIdentifier");
            IEditField returnEvent = (IEditField)stormEventGroupsList.Field("StormEventsCollection_ReturnEvent");
            IEditField depthType = (IEditField)stormEventGroupsList.Field("StormEventDepthType");
            IEditField label = (IEditField)stormEventGroupsList.Field("StormEventsCollection_Label");

            // Initialize is called before any of the element's duration, step or curve values are
            // read.
            element.Initialize();
            // The step is rounded to a whole number using Math.Round's default round-half-to-even
            // rule. For example, a Duration of 3600 over 7 steps gives 514.29, stored as 514.
            double timeStep = Math.Round(element.Duration / element.NumberSteps, 0);            
            int i = 0;

            //Process each IDF Time Curve
            for (int curveIdx = 0; curveIdx < element.CurveCount; curveIdx++)
            {
                IDFCurve idfcurve = element.ReadIDF(curveIdx);

                //Fist determine Peak Intensity
                double peakIntensity = idfcurve.GetIntensity(element.MinimumTd);

                //Build RNF Results
                IDFbuildType[] ib = new IDFbuildType[element.NumberSteps + 2];
                // Both arrays have NumberSteps + 2 entries. ib uses indexes 1..NumberSteps, and
                // ib[0] is left at its default as the zero baseline for step 1. rb uses
                // 1..NumberSteps + 1, with rb[1] as the starting zero row.
                RainBuildType[] rb = new RainBuildType[element.NumberSteps + 2];

                //Calculate inc Depth, Time, Intensity
                for (int s = 1; s <= element.NumberSteps; s++)
                {
                    // Durations are 1, 2, ... times the step. Any duration shorter than MinimumTd
                    // reuses the intensity at MinimumTd, so the curve is never read below that
                    // limit.
                    ib[s].td = s * timeStep;
                    if (ib[s].td < element.MinimumTd)
                        ib[s].i = peakIntensity;
                    else
                        ib[s].i = idfcurve.GetIntensity(ib[s].td);

                    // Cumulative depth for a duration is intensity times that duration, and the
                    // block depth is its rise over the previous duration.
                    ib[s].Pt = ib[s].i * (s * timeStep);
                    ib[s].Pi = ib[s].Pt - ib[s - 1].Pt;
                    // If a longer duration gives less cumulative depth, the block is clipped to
                    // zero and the total keeps its previous value. Pt therefore never decreases,
                    // and totalDepth is the largest total.
                    if (ib[s].Pi < 0)
                    {
                        ib[s].Pi = 0;
                        ib[s].Pt = ib[s - 1].Pt;
                    }
                    ib[s].Rank = s;
                }

                //Determine total depth
                double totalDepth = ib[element.NumberSteps].Pt;

                //Rearrange IDF bins
                int n = 0;
                // n is the largest even step number, so the first loop below visits only even
                // steps and the second only odd ones.
                if (element.NumberSteps % 2 == 0)
                    n = element.NumberSteps;
                else
                    n = element.NumberSteps - 1;

                // The first row is time zero with no depth, the starting point of the hyetograph.
                rb[1].dTime = 0;
                rb[1].Rank = 0;
                rb[1].Pi = 0;
                rb[1].Pa = 0;
                rb[1].RainFract = 0;

                int j = 1;
                // Even blocks go first in descending step order, then odd blocks in ascending
                // order, so block 1 sits right after the evens. With 5 steps, rb[2..6] hold blocks
                // 4, 2, 1, 3, 5 at times 1 to 5 steps.
                for (int d = n; d >= 2; d -= 2)
                {
                    j++;
                    rb[j].dTime = (j - 1) * timeStep;
                    rb[j].Rank = ib[d].Rank;
                    rb[j].Pi = ib[d].Pi;
                    rb[j].Pa = rb[j - 1].Pa + rb[j].Pi;
                    // RainFract is the share of totalDepth reached so far. A totalDepth of zero
                    // makes it 0/0, which is NaN.
                    rb[j].RainFract = rb[j].Pa / totalDepth;
                }

                // The odd steps 1, 3, 5, ... fill the remaining rows up to NumberSteps + 1, the
                // last row of rb.
                for (int d = 1; d <= element.NumberSteps; d += 2)
                {
                    j++;
                    rb[j].dTime = (j - 1) * timeStep;
                    rb[j].Rank = ib[d].Rank;
                    rb[j].Pi = ib[d].Pi;
                    rb[j].Pa = rb[j - 1].Pa + rb[j].Pi;
                    rb[j].RainFract = rb[j].Pa / totalDepth;
                }

                //Create new Storm Event
                int object_id = stormEventGroupsList.Add();
                stormEventType.SetValue(object_id, StormEventType.Hyetograph);

                //Change Identifier to guid 
                Guid stormEventID = Guid.NewGuid();
                stormIdentifier.SetValue(object_id, stormEventID.ToString());

                //Change Return Event
                returnEvent.SetValue(object_id, idfcurve.ReturnEvent);

                //Set Storm Event Depth list type to cumulative (for Storm Event Depth)
                depthType.SetValue(object_id, StormEventDepthTypeEnum.Cumulative);

                //Add storm event depths
                IEditField stormEventDepthCollection = (IEditField)stormEventGroupsList.Field("StormEventDepths");
                // Each new storm event has its own depth list, fetched by the new row's id.
                ICollectionFieldListManager stormEventDepthsList = stormEventDepthCollection.GetValue(object_id) as ICollectionFieldListManager;
                IEditField stormEventDepth = (IEditField)stormEventDepthsList.Field("StormEventDepths_StormEventDepth");
                //Unitize as inche
                ((IUnitizedField)stormEventDepth).WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;

                // Rows 1 through NumberSteps + 1 are written, starting with the zero row, so the
                // stored cumulative depths end at totalDepth.
                for (i = 1; i <= element.NumberSteps + 1; i++)
                {
                    int s_id = stormEventDepthsList.Add();
                    // Writes the cumulative depth Pa, which matches the Cumulative depth type set
                    // above.
                    stormEventDepth.SetValue(s_id, rb[i].Pa);
                }

                //Add times (and ensure that local temporary change to units does not change data)
                IEditField start_time = (IEditField)stormEventGroupsList.Field("StormEvent_StartTime");
                ((IUnitizedField)start_time).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
                IEditField increment = (IEditField)stormEventGroupsList.Field("StormEvent_Increment");
                ((IUnitizedField)increment).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
                IEditField end_time = (IEditField)stormEventGroupsList.Field("StormEvent_EndTime");
                ((IUnitizedField)end_time).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;

                // Times are written in seconds. The finally block sets each time field's working
                // unit back to its storage unit even if a write throws, so later users of these
                // field objects see their usual units.
                try
                {
                    start_time.SetValue(object_id, 0.0);
                    increment.SetValue(object_id, timeStep);
                    // The end time is the element's Duration as given, not NumberSteps times the
                    // rounded step. For 3600 over 7 steps, that is 3600 rather than 3598.
                    end_time.SetValue(object_id, element.Duration);

                    //Save store event label
                    label.SetValue(object_id, idfcurve.Label);

                    //Save list
                    stormEventDepthCollection.SetValue(object_id, stormEventDepthsList);
                }
                finally
                {
                    ((IUnitizedField)start_time).WorkingUnitIndex = ((IUnitizedField)start_time).StorageUnitIndex;
                    ((IUnitizedField)increment).WorkingUnitIndex = ((IUnitizedField)increment).StorageUnitIndex;
                    ((IUnitizedField)end_time).WorkingUnitIndex = ((IUnitizedField)end_time).StorageUnitIndex;
                }
            }
            //Save Definition
            stormEventGroupCollection.SetValue(stormEventGroupID, stormEventGroupsList);
            return stormEventGroupsList;
        }

        #endregion

        #region Properties
        private IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
        }

        #endregion

        #region Fields
        private IDomainDataSet m_domainDataSet;
        #endregion
    }
}

/*
 * Builds the total sanitary inflow of one element as a flow value at each requested time, for
 * graphing. Each time step's flow is the sum of three parts: every fixed load, every hydrograph
 * load sampled at that time, and every pattern load sampled at that time. Fixed loads do not vary
 * with time; hydrograph loads come from the curves the inflow list field holds for this element;
 * pattern loads come from pattern support elements, scaled by each row's base inflow. The element
 * ID and inflow list field are stored before the base data is populated.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Hydraulics.Infiltration;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.EditorModel.Collections
{
    public class SanitaryInflowCollectionDataTableEditorModel : SanitaryCollectionDataTableEditorModelBase
    {
        private IInflowListCollectionField m_inflowListField;
        private int m_intElementID;

        public SanitaryInflowCollectionDataTableEditorModel(NumericPresentationManager numericPresentationManager, ICalculationOptionsManager calculationOptionsManager,
            IInflowListCollectionField inflowListField, ICollectionFieldListManager acollectionFieldManager,
            ISupportElementManager apatternElementManager, int calculationOptionsId, string alabel, string aname, int elementID, IDomainProject project)
            : base(numericPresentationManager, calculationOptionsManager, acollectionFieldManager, apatternElementManager, calculationOptionsId, alabel, aname, project)
        {
            // Both fields are assigned before PopulateFieldValues so that anything it calls in
            // this class already has the element ID and inflow list field.
            m_intElementID = elementID;
            m_inflowListField = inflowListField;
            PopulateFieldValues();
        }

        protected override double[] GetGraphFlows(double[] times)
        {
            // The result has one flow per requested time; an empty times array gives an empty
            // result.
            int l = times.Length;
            double[] flows = new double[l];
            double fixedTotal = GetTotalFixedLoad();
            double[] hydrographInflowTotals = GetTotalHydrographLoad(times);
            double[] patternTotals = GetTotalPatternLoad(times);

            for (int t = 0; t < l; t++)
            {
                // Example: a fixed total of 2.0, a hydrograph value of 1.0 and a pattern value of
                // 0.5 at step t give 3.5.
                flows[t] = fixedTotal + hydrographInflowTotals[t] + patternTotals[t];
            }

            return flows;
        }

        private double GetTotalFixedLoad()
        {
            double fixedTotal = 0;

            // Sums every value of the fixed load field regardless of row, so no rows gives 0 and
            // loads 0.5 and 1.5 give 2.0.
            Hashtable values = (Hashtable)CollectionFieldListManager.Field("FixedLoadType_FixedLoad").GetValues();
            IDictionaryEnumerator enumerator = values.GetEnumerator();
            while (enumerator.MoveNext())
            {
                fixedTotal += (double)enumerator.Value;
            }

            return fixedTotal;
        }
        private double[] GetTotalHydrographLoad(double[] times)
        {
            double[] hydTotals = new double[times.Length];

            int l = CollectionFieldListManager.Count;
            for (int i = 0; i < l; i++)
            {
                #region ControlModule
                IField hydIndexField = CollectionFieldListManager.Field("HydrographLoadType_HydrographIndex");
                // Each row's hydrograph index picks which of this element's hydrograph curves the
                // inflow list field returns.
                int index = (int)hydIndexField.GetValue(i);

                IField hydField = InflowListCollectionField.GetHydrographFieldFor(DomainElementID, index);
                ICollectionFieldListManager hydCFLM = (ICollectionFieldListManager)hydField.GetValue(DomainElementID);
                #endregion ControlModule

                // A curve with no points adds nothing, so its row is skipped.
                if (hydCFLM.Count == 0)
                    continue;

                IField timeField = hydCFLM.Field("InflowHydrographList_HydrographTime");
                ((IUnitizedField)timeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
                // The working unit is set on each field before its values are read into an array.
                double[] times_In_Secs = HashtableToArray((Hashtable)timeField.GetValues());

                IField flowField = hydCFLM.Field("InflowHydrographList_HydrographFlow");
                ((IUnitizedField)flowField).WorkingUnitIndex = UnitConversionManager.UnitIndex.GallonsPerMinute;
                double[] flows_CFS = HashtableToArray((Hashtable)flowField.GetValues());

                HydrographInfiltrationLoadType HydLoad = new HydrographInfiltrationLoadType(times_In_Secs, flows_CFS);

                for (int timeStep = 0; timeStep < times.Length; timeStep++)
                {
                    // The curve is sampled at each requested time and added to that step's running
                    // total, so several hydrograph rows add up.
                    hydTotals[timeStep] += HydLoad.CalculateLocalInfiltration(times[timeStep]);
                }
            }
            return hydTotals;
        }

        private double[] GetTotalPatternLoad(double[] times)
        {

            double[] patTotals = new double[times.Length];

            int l = CollectionFieldListManager.Count;
            for (int i = 0; i < l; i++)
            {
                #region ControlModule
                object poolIn = CollectionFieldListManager.Field("InflowPatternType_InflowPattern").GetValue(i);
                // Base inflow must be a boxed double; the pattern value is tested below for
                // whether a pattern is assigned.
                double baseInflow = (double)CollectionFieldListManager.Field("InflowPatternType_BaseInflow").GetValue(i);
                #endregion ControlModule


                // An int pattern value is taken as a pattern support element ID; any other value
                // means the row has no pattern and only its base inflow counts.
                if (poolIn is int)
                {
                    int inFlowPatternID = (int)poolIn;

                    #region ControlModule
                    IField patternField = PatternElementManager.SupportElementField("PatternCurve");
                    ICollectionFieldListManager patternCFLM = (ICollectionFieldListManager)patternField.GetValue(inFlowPatternID);
                    IField timeField = patternCFLM.Field("PatternCurve_TimeFromStart");
                    double[] times_In_Secs = HashtableToArray((Hashtable)timeField.GetValues());
                    #endregion ControlModule

                    // A pattern whose curve has time points is sampled over time; one with none
                    // falls back to a constant flow.
                    if (times_In_Secs.Length != 0)
                    {
                        IField multiplierField = null;
                        try
                        {
                            // The multiplier field is looked up under one name and, if that lookup
                            // throws, under the other name.
                            multiplierField = patternCFLM.Field("PatternCurve_Multiplier");
                        }
                        catch
                        {
                            multiplierField = patternCFLM.Field("PatternCurve_PatternMultiplier");
                        }
                        double[] multipliers = HashtableToArray((Hashtable)multiplierField.GetValues());

                        #region ControlModule
                        // The pattern repeats only when its format is Continuous.
                        bool repeats = ((PatternFormatEnum)PatternElementManager.SupportElementField("PatternFormat").GetValue(inFlowPatternID) == PatternFormatEnum.Continuous);

                        PatternLoadInfiltrationLoadType PatLoad = new PatternLoadInfiltrationLoadType(times_In_Secs, multipliers, repeats);
                        PatLoad.BaseFlow = baseInflow;

                        System.DateTime startTimeDate = (System.DateTime)PatternElementManager.SupportElementField("IdahoPattern_PatternStartTime").GetValue(inFlowPatternID);
                        int hours = startTimeDate.Hour;
                        int minutes = startTimeDate.Minute;
                        double minuteInHours = minutes / 60.0;
                        // Only hour and minute count toward the start time; seconds are dropped.
                        // Example: 6:30 gives 6.5 hours, times 3600 is 23400 seconds.
                        double hoursDouble = (startTimeDate.Hour + minuteInHours);
                        double hoursInSeconds = hoursDouble * 3600;
                        PatLoad.StartTime = hoursInSeconds;

                        PatLoad.StartMultiplier = (double)PatternElementManager.SupportElementField("IdahoPattern_PatternStartingMultiplier").GetValue(inFlowPatternID);

                        #endregion ControlModule


                        for (int timeStep = 0; timeStep < times.Length; timeStep++)
                        {
                            patTotals[timeStep] += PatLoad.CalculateLocalInfiltration(times[timeStep]);
                        }


                    }
                    else
                    {
                        // With no curve points, every step gets base inflow times the starting
                        // multiplier, so 2.0 and 1.5 add 3.0 at each time.
                        double startingMult = (double)PatternElementManager.SupportElementField("IdahoPattern_PatternStartingMultiplier").GetValue(inFlowPatternID);
                        for (int timeStep = 0; timeStep < times.Length; timeStep++)
                        {
                            patTotals[timeStep] += (baseInflow * startingMult);
                        }
                    }
                }
                else
                {
                    // A row without a pattern adds its base inflow at every time step, and a base
                    // inflow of zero is skipped since it would add nothing.
                    if (baseInflow != 0)
                    {
                        for (int timeStep = 0; timeStep < times.Length; timeStep++)
                        {
                            patTotals[timeStep] += baseInflow;
                        }
                    }
                }
            }
            return patTotals;
        }

        #region Helper Properties

        private IInflowListCollectionField InflowListCollectionField
        {
            get { return m_inflowListField; }
        }
        private int DomainElementID
        {
            get { return m_intElementID; }
        }
        #endregion
    }
}

/*
 * Draws a pump's curves for a performance study, with operating points taken from the study's
 * measured pressure data rather than from scenario results. The constructor hands the study's
 * PumpID to the base graph model and then rebuilds the series. InitializeSeriesModels finds the
 * pump definition and creates a definition calculator and an efficiency calculator. It runs
 * Compute, and only if that succeeds does it add the head series, the efficiency series or both,
 * as CurveType asks. The study's Head, Flow, Efficiency and TimeStamp columns also supply the
 * point labels, and the index stored after each Add lets other code find each series in
 * GraphSeriesModels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
#region Using Directives

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;
using Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Water.Forms.EditorModel.Components.Curves.PumpDefinitions;
using Syrofen.Water.Forms.Support.Components.Curves;
using Syrofen.Water.Forms.Support.Components.Curves.PumpDefinitions;
using Syrofen.Water.Forms.Support.Components.Curves.PumpPerformance;
using Steema.TeeChart.Styles;

#endregion


namespace Syrofen.Water.Forms.EditorModel.Components.Curves.PumpPerformance
{
    public class PerformanceStudyGraphModel : Syrofen.Water.Forms.EditorModel.Components.Curves.PumpDefinitions.PumpCurveGraphModel
    {
        #region Private Constants

        /// <summary>
        /// Compared with the selected element's type ID in InitializeSeriesModels to decide which
        /// manager holds the pump definition field.
        /// </summary>
        private const int PumpElementTypeID = 68;
        /// <summary>
        /// Support element type passed to SupportElementManager to reach the manager whose
        /// PumpEfficiencyType field chooses the efficiency calculator.
        /// </summary>
        private const int PumpDefinitionSupportElementTypeID = 51;

        #endregion

        #region Constructors

        /// <summary>
        /// The study's PumpID becomes the graph's element ID in the base constructor.
        /// </summary>
        public PerformanceStudyGraphModel(IDomainProject project, PerformanceStudy performanceStudy, PumpCurve pumpCurveType, PlotTimeMode timeMode, IDictionary selectedTimes, IProgressIndicator aprogressIndicator)
            :base(project, performanceStudy.PumpID, pumpCurveType, timeMode, selectedTimes, aprogressIndicator)
        {
            PerformanceStudy= performanceStudy;
            // PerformanceStudy is assigned before this call because InitializeSeriesModels returns
            // without building anything while the property is null.
            InitializeSeriesModels();
        }	

        #endregion


        /// <summary>
        /// Builds the label for the head operating point at a row of the pressure data table: flow
        /// and its unit, head and its unit, then the row's time. An empty table or an index at or
        /// past the row count gives an empty string; indexes are expected to start at 0.
        /// </summary>
        public string GetOperatingPointMarkTextAt(int index)
        {
            if (PerformanceStudy.PressureDataTableManager.Count == 0)
            {
                return string.Empty;
            }

            if (index >= PerformanceStudy.PressureDataTableManager.Count)
            {
                return string.Empty;
            }

            IUnitizedField headField = PerformanceStudy.PressureDataTableManager.Field("Head") as IUnitizedField;
            IUnitizedField flowField = PerformanceStudy.PressureDataTableManager.Field("Flow") as IUnitizedField;

            NumericFormatter headFormatter = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.CharacteristicHead)];
            NumericFormatter flowFormatter = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)];

            // The raw values are tagged as feet and GPM so that each formatter can convert them
            // into its own display unit before formatting.
            string headValue = headFormatter.StringFromDoubleUnit(headField.GetDoubleValue(index), Unit.Feet);
            string flowValue = flowFormatter.StringFromDoubleUnit(flowField.GetDoubleValue(index), Unit.GPM);

            IField testTimeField = PerformanceStudy.PressureDataTableManager.Field("TimeStamp");

            DateTime testTime = (DateTime)testTimeField.GetValue(index);

            // The five arguments are filled in this order: flow, flow unit label, head, head unit
            // label and the time stamp. The time stamp uses the current culture's short date and
            // short time patterns joined by a space.
            return TextManager.Current["PerformanceStudyMarkText", new string[] {flowValue, flowFormatter.DisplayUnit.ShortLabel, headValue, headFormatter.DisplayUnit.ShortLabel, 
                testTime.ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern)}];
        }

        /// <summary>
        /// Same guards and text key as the head label, but pairs flow with the row's Efficiency
        /// value. Efficiency is tagged as percent, and its unit label is trimmed before it goes
        /// into the text.
        /// </summary>
        public string GetEfficiencyPointMarkTextAt(int index)
        {
            if (PerformanceStudy.PressureDataTableManager.Count == 0)
            {
                return string.Empty;
            }

            if (index >= PerformanceStudy.PressureDataTableManager.Count)
            {
                return string.Empty;
            }

            IUnitizedField efficiencyField = PerformanceStudy.PressureDataTableManager.Field("Efficiency") as IUnitizedField;
            IUnitizedField flowField = PerformanceStudy.PressureDataTableManager.Field("Flow") as IUnitizedField;

            NumericFormatter efficiencyFormatter = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Efficiency)];
            NumericFormatter flowFormatter = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)];

            string efficiencyValue = efficiencyFormatter.StringFromDoubleUnit(efficiencyField.GetDoubleValue(index), Unit.PercentPercent);
            string flowValue = flowFormatter.StringFromDoubleUnit(flowField.GetDoubleValue(index), Unit.GPM);


            IField testTimeField = PerformanceStudy.PressureDataTableManager.Field("TimeStamp");

            DateTime testTime = (DateTime)testTimeField.GetValue(index);

            return TextManager.Current["PerformanceStudyMarkText", new string[] {flowValue, flowFormatter.DisplayUnit.ShortLabel, efficiencyValue, efficiencyFormatter.DisplayUnit.ShortLabel.Trim(), 
                testTime.ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern)}];
        }

        /// <summary>
        /// Points on the left axis are head operating points; any other axis value falls through to
        /// the efficiency label.
        /// </summary>
        public string GetMarkTextAt(int index, VerticalAxis vertAxis)
        {
            if (vertAxis == VerticalAxis.Left)
            {
                return GetOperatingPointMarkTextAt(index);
            }

            return GetEfficiencyPointMarkTextAt(index);
        }

        #region Protected

        /// <summary>
        /// Computes the efficiency curve first, then runs the affinity calculation for each
        /// relative speed factor and running-pump count against the active scenario. An empty speed
        /// list becomes {1} and an empty count list becomes {1}, so at least one single-pump curve
        /// at factor 1 is always requested. Any exception yields false, which leaves
        /// InitializeSeriesModels with no curves.
        /// </summary>
        protected override bool Compute(int pumpDefinitionId, IPumpDefinitionCalculator pumpDefinitionCalculator, IEfficiencyCurveCalculator efficiencyCalculator)
        {
            try
            {
                //Get values
                double[] relativeSpeedFactors = GetRelativeSpeedFactors();
                if (relativeSpeedFactors.Length == 0)
                {
                    relativeSpeedFactors = new double[] { 1 };
                }

                int[] numRunningPumpsByTime = GetNumberOfPumpsRunningOverTime();
                if (numRunningPumpsByTime.Length == 0)
                {
                    numRunningPumpsByTime = new int[] { 1 };
                }

                //Compute Affinity
                PumpDefinitionGraphModel model = new PumpDefinitionGraphModel(PumpDefinitionElementManager, NumericPresentationManager, true);
                // A new PumpDefinitionGraphModel is built here only to get the maximum BEP flow,
                // which is passed as the last argument. The result is kept in EfficiencyComputed.
                EfficiencyComputed = efficiencyCalculator.ComputePumpCurveEfficiency(pumpDefinitionId, relativeSpeedFactors, new double[] {0.0}, 0, model.ComputeMaximumBEPFlow(pumpDefinitionId));

                // ComputeAffinity is the left operand of &&, so it runs even when the efficiency
                // step failed; the method returns true only when both steps succeeded.
                return pumpDefinitionCalculator.ComputeAffinity(DomainElementID, pumpDefinitionId, relativeSpeedFactors, numRunningPumpsByTime, (IScenario)ScenarioManager.Element(ScenarioManager.ActiveScenarioID)) && EfficiencyComputed;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Always true, so the outcome of Compute alone decides whether curves are plotted for a
        /// study.
        /// </summary>
        protected override bool ScenarioHasResults()
        {
            return true;
        }

        /// <summary>
        /// Clears and rebuilds every series model for the current study. The definition ID is read
        /// from the element, both calculators are built, Compute runs, and series are added only on
        /// success.
        /// </summary>
        protected override void InitializeSeriesModels()
        {
            //No Study
            if (PerformanceStudy == null)
            {
                return;
             }

            // Clearing happens before the selected-times check, so an empty time selection leaves
            // the graph empty instead of showing old series.
            ClearSeriesModels();

            //Project Has Data, but no times are selected
            if ((TimeMode == PlotTimeMode.SelectedTimes) && (SelectedTimes.Count == 0))
            {
                return;
            }

            IField pumpDefinitionIdField = null;
            // Elements whose type ID matches PumpElementTypeID read the definition from
            // Physical_PumpDefinitionID. Any other element reads Physical_VspbDefinition through
            // VSPBElementManager.
            if (PumpElementManager.DomainDataSet.DomainElementTypeID(DomainElementID) == PumpElementTypeID)
            {
                pumpDefinitionIdField = PumpElementManager.DomainElementField("Physical_PumpDefinitionID", "Physical");
            }
            else
            {
                pumpDefinitionIdField = VSPBElementManager.DomainElementField("Physical_VspbDefinition", "Physical");
            }

            //Get the Pump Definition
            int pumpDefinitionId = (int) pumpDefinitionIdField.GetValue(DomainElementID);
            IPumpDefinitionCalculator pumpDefinitionCalculator = NewPumpDefinitionCalculator(pumpDefinitionId);

            //Get the Efficiency Calculator
            ISupportElementManager pumpDefinitionElementManager = PumpElementManager.DomainDataSet.SupportElementManager(PumpDefinitionSupportElementTypeID);
            // Despite its name, this variable holds the PumpEfficiencyType field. Its value for
            // the definition chooses which efficiency calculator NewEfficiencyCalculator creates.
            IField pumpDefinitionIDField = pumpDefinitionElementManager.SupportElementField("PumpEfficiencyType");
            IEfficiencyCurveCalculator efficiencyCalculator = EfficiencyCurveCalculatorBase.NewEfficiencyCalculator((PumpEfficiencyTypeEnum)pumpDefinitionIDField.GetValue(pumpDefinitionId), pumpDefinitionElementManager);
            bool computeSucceeded = Compute(pumpDefinitionId, pumpDefinitionCalculator, efficiencyCalculator);

            //We need a result within range of State/Affinity
            bool pumpHasResults = ScenarioHasResults();

            // When either check fails, no series are added, but ProgressIndicator.Done still runs.
            if (pumpHasResults && computeSucceeded)
            {
                // Head and Both add the head series, and Efficiency and Both add the efficiency
                // series, so Both gives the head series first and then the efficiency series.
                switch ((PumpCurve)CurveType)
                {
                    case PumpCurve.Head:
                    case PumpCurve.Both:
                        InitializeHeadSeriesModel(pumpDefinitionCalculator);
                        break;
                }
                switch ((PumpCurve)CurveType)
                {
                    case PumpCurve.Efficiency:
                    case PumpCurve.Both:
                        InitializeEfficiencySeriesModel(GenerateEfficiencyFields(pumpDefinitionId, pumpDefinitionCalculator, efficiencyCalculator));
                        break;
                }
            }

            // Reached on every path after the selected-times check, including a failed Compute;
            // the two early returns above skip it.
            ProgressIndicator.Done();
        }

        /// <summary>
        /// fields[0] must be the efficiency field and fields[1] the flow field, the order
        /// GenerateEfficiencyFields returns them in. The curve series is always added. The measured
        /// efficiency points are added only when the study's Efficiency column has values.
        /// </summary>
        protected override void InitializeEfficiencySeriesModel(IPumpCurveEfficiencyGraphField[] fields)
        {
            //Efficiency Curve Series
            PumpCurveEfficiencyUnitizedGraphFieldDefinition efficiencyGraphDef = new PumpCurveEfficiencyUnitizedGraphFieldDefinition(AxisType.RightAxis, 
                this, fields[0], NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Efficiency)]);
            PumpCurveEfficiencyUnitizedGraphFieldDefinition flowGraphDef = new PumpCurveEfficiencyUnitizedGraphFieldDefinition(AxisType.BottomAxis, 
                this, fields[1], NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)]);

            GraphSeriesModels.Add(new PumpCurveEfficiencyGraphSeriesModel(efficiencyGraphDef, flowGraphDef));
            // The index is taken right after Add, so it points at the series just added.
            EfficiencyCurvePlotGraphSeriesModelIndex = GraphSeriesModels.Count - 1;

            IUnitizedField effField = PerformanceStudy.PressureDataTableManager.Field("Efficiency") as IUnitizedField;
            IUnitizedField flowField = PerformanceStudy.PressureDataTableManager.Field("Flow") as IUnitizedField;

            IDictionary efficiencyValues = effField.GetValues();

            // With no efficiency values, EfficiencyOperatingPointGraphSeriesModelIndex keeps
            // whatever value it had before.
            if (efficiencyValues.Count <= 0)
            {
                return;
            }

            //OperatingPoint Series
            OperatingPointUnitizedGraphFieldDefinition operatingPointEfficiencyGraphDef = new OperatingPointUnitizedGraphFieldDefinition(AxisType.RightAxis, 
                this, effField, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Efficiency)], 
                DomainElementID, PumpStatusField, PerformanceStudy.ScenarioID);
            OperatingPointUnitizedGraphFieldDefinition operatingPointFlowGraphDef = new OperatingPointUnitizedGraphFieldDefinition(AxisType.BottomAxis, 
                this, flowField, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)], 
                DomainElementID, PumpStatusField, PerformanceStudy.ScenarioID);
            
            GraphSeriesModels.Add(new OperatingPointGraphSeriesModel(operatingPointEfficiencyGraphDef, operatingPointFlowGraphDef));

            EfficiencyOperatingPointGraphSeriesModelIndex = GraphSeriesModels.Count - 1;

        }

        /// <summary>
        /// The incoming field arguments are replaced by the study's Head and Flow columns, so head
        /// operating points always come from the measured data. Nothing is added when the Head
        /// column is empty.
        /// </summary>
        protected override void InitializeOperatingPointSeries(IUnitizedField headOperatingPointField, IUnitizedField flowOperatingPointField)
        {
            headOperatingPointField = PerformanceStudy.PressureDataTableManager.Field("Head") as IUnitizedField;
            flowOperatingPointField = PerformanceStudy.PressureDataTableManager.Field("Flow") as IUnitizedField;

            IDictionary headValues = headOperatingPointField.GetValues();

            if (headValues.Count <= 0)
            {
                return;
            }

            OperatingPointUnitizedGraphFieldDefinition headGraphDef = new OperatingPointUnitizedGraphFieldDefinition(AxisType.LeftAxis, 
                this, headOperatingPointField, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.CharacteristicHead)], 
                DomainElementID, PumpStatusField, PerformanceStudy.ScenarioID);
            OperatingPointUnitizedGraphFieldDefinition flowGraphDef = new OperatingPointUnitizedGraphFieldDefinition(AxisType.BottomAxis, 
                this, flowOperatingPointField, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)], 
                DomainElementID, PumpStatusField, PerformanceStudy.ScenarioID);

            GraphSeriesModels.Add(new OperatingPointGraphSeriesModel(headGraphDef, flowGraphDef));
            HeadOperatingPointGraphSeriesModelIndex = GraphSeriesModels.Count - 1;
        }

        /// <summary>
        /// Returns two graph fields, efficiency and flow, each with one slot per relative speed
        /// factor ({1} when none are set). The pump's BEP efficiency and, for the BEP type, its BEP
        /// flow are read from the definition. The efficiency calculator produces one curve, which
        /// is scaled by the motor efficiency, and the same arrays are placed in every speed slot.
        /// When the calculator fails, every slot gets empty arrays.
        /// </summary>
        protected override IPumpCurveEfficiencyGraphField[] GenerateEfficiencyFields(int id, IPumpDefinitionCalculator pumpDefinitioncalculator, IEfficiencyCurveCalculator efficiencyCalculator)
        {
            pumpDefinitioncalculator.ComputeEfficiencyCurve(id);

            double[] relativeSpeedFactors = GetRelativeSpeedFactors();
            if (relativeSpeedFactors.Length == 0)
            {
                relativeSpeedFactors = new double[] { 1 };
            }
            
            IPumpCurveEfficiencyGraphField[] fields = new IPumpCurveEfficiencyGraphField[2] 
            {
                new PumpCurveEfficiencyGraphField(DomainElementID, relativeSpeedFactors.Length, PerformanceStudy.ScenarioID, PumpDefinitionElementManager.DomainDataSet),
                new PumpCurveEfficiencyFlowGraphField(DomainElementID, relativeSpeedFactors.Length, PerformanceStudy.ScenarioID, PumpDefinitionElementManager.DomainDataSet)
            };

            // Total Flow Data
            double totalFlowData = pumpDefinitioncalculator.ComputeMaximumBEPFlow(id);

            // Efficiency Type, BEP
            double bestEfficiencyPoint = 0, bestEfficiencyPointFlow = 0;

            // For the constant type only the efficiency is set and the BEP flow stays 0. For
            // Unknown, both values stay 0.
            IEditField pumpEfficiencyType = (IEditField)PumpDefinitionElementManager.SupportElementField("PumpEfficiencyType");
            PumpEfficiencyTypeEnum pumpEfficiencyTypeEnum = (PumpEfficiencyTypeEnum) pumpEfficiencyType.GetValue(id);

            switch (pumpEfficiencyTypeEnum) 
            {
                case PumpEfficiencyTypeEnum.ConstantEfficiencyType:
                    IUnitizedField constantEfficiencyValue = (IUnitizedField)PumpDefinitionElementManager.SupportElementField("ConstantEfficiencyType_PumpEfficiency");
                    // The working unit is set before reading so the value comes back as a unitless
                    // percent.
                    constantEfficiencyValue.WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessPercent;
                    bestEfficiencyPoint = constantEfficiencyValue.GetDoubleValue(id);
                    break;
                case PumpEfficiencyTypeEnum.BestEfficiencyPointType:
                    IUnitizedField bestEfficiencyValue = (IUnitizedField)PumpDefinitionElementManager.SupportElementField("BestEfficiencyPointType_BEPEfficiency");
                    bestEfficiencyValue.WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessPercent;

                    IUnitizedField bestEfficiencyFlow = (IUnitizedField)PumpDefinitionElementManager.SupportElementField("BestEfficiencyPointType_BEPFlow");
                    // The BEP flow is read in GPM, the unit the calculator receives next to the
                    // maximum BEP flow.
                    bestEfficiencyFlow.WorkingUnitIndex = UnitConversionManager.UnitIndex.GallonsPerMinute;

                    bestEfficiencyPoint = bestEfficiencyValue.GetDoubleValue(id);
                    bestEfficiencyPointFlow = bestEfficiencyFlow.GetDoubleValue(id);
                    break;
                case PumpEfficiencyTypeEnum.Unknown:
                    // No Implementation, needed for case completeness.
                    break;
            }

            MotorEfficiencyCurve motorEfficiencyCurve = NewMotorEfficiencyCurve(id);

            // Multiplying by 1.0 leaves both flows unchanged.
            if(efficiencyCalculator.Compute(id, 0, totalFlowData * 1.0, bestEfficiencyPoint, bestEfficiencyPointFlow * 1.0))
            {
                EfficiencyGraphField efficiencyGraphField = efficiencyCalculator.GetEfficiencyField();
                EfficiencyFlowGraphField efficiencyFlowField = efficiencyCalculator.GetEfficiencyFlowField();

                double[] efficiencyValues = efficiencyGraphField.GetEfficiency();
                double[] flowData = efficiencyFlowField.GetFlow();

                // Uses the motor efficiency at relative speed 1.0 whatever the speed factors are.
                // For example, with an adjustment of 0.9, a point of 80 becomes 72.
                double motorEfficiencyAdjustment = motorEfficiencyCurve.GetEfficiencyForSpeed(1.0);
                for (int i = 0; i < efficiencyValues.Length; i++)
                {
                    efficiencyValues[i] = efficiencyValues[i] * motorEfficiencyAdjustment;
                }

                // Every speed slot gets the same efficiency and flow arrays, so all speeds plot
                // one curve.
                for (int i = 0; i < relativeSpeedFactors.Length; i++)
                {
                    fields[0].SetValue(i, efficiencyValues);
                    fields[1].SetValue(i, flowData);
                }
            }
            else
            {
                for (int i = 0; i < relativeSpeedFactors.Length; i++)
                {
                    fields[0].SetValue(i, new double[0]);
                    fields[1].SetValue(i, new double[0]);
                }
            }

            return fields;
        }

        #endregion
        #region Properties
		
        /// <summary>
        /// Set once in the constructor; while it is null, InitializeSeriesModels does nothing.
        /// </summary>
        private PerformanceStudy PerformanceStudy { get; set; }		

        #endregion
    }
}

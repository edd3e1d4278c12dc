/*
 * Reads the dynamic engine's calculation options for the current scenario, converting time fields
 * to seconds and lengths to feet. It passes each value to CalculationOptionValidation, which adds
 * findings to the file creator's notification list. It then writes four header/value line pairs:
 * the iteration tolerance and coefficients; the counts of branches plus loops and gutters,
 * iterations, warm-up steps and a loop flag; the pump, weir and orifice counts; and the run and
 * output times with the EQT count. The settings are only loaded inside
 * InputCalculationSettingData, so ComputationDistance, VirtualFlowDepth and
 * CalculationTerminateTime stay zero until CreateInput has run. Subclasses can override how the
 * pressure friction method and kinematic viscosity are handled.
 */
using Syrofen.Calculations.Dynamic;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.LicensingFacade;
using Syrofen.Garvivik.Validation;
using Syrofen.Support;
using Syrofen.Support.Support;
using System.Runtime.Versioning;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.Dynamic.InputCreator
{
    /// <summary>
    /// Writes the calculation settings of the engine input.
    /// </summary>
    public class CalculationSettingInputCreator : InputCreatorBase
    {
        #region Private data members

        private double calculationTerminateTime;
        private double calculationTimeStep;
        private int maxIterations;
        private double plottingTimeStep;

        /// <summary>
        /// Filled in feet by GetCalculationSettingData and read through ComputationDistance for the
        /// DXM column of every branch section row.
        /// </summary>
        public double computationDistance;
        private double nRWeightingCoefficient;
        private double lpiCoefficient;
        private double yIterationTolerance;
        private double relaxingWeightCoeff;
        /// <summary>
        /// Only read from the options when the start type is WarmUpTime; otherwise it keeps its
        /// previous value, which GetWarmUpTimes then ignores.
        /// </summary>
        private double warmupTime;
        protected double kinematicViscosity;
        /// <summary>
        /// -1 marks the value as not yet read, so PressureFrictionMethod loads it lazily on first
        /// access.
        /// </summary>
        private int pressureFrictionMethod = -1;
        private EngineStartTypeEnum engineStartType;
        private double virtualFlowDepth;
        #endregion

        #region Public member functions

        public CalculationSettingInputCreator(FileCreatorBase fileCreator, InputData inputData, DomainNetworkElementInput networkInput, SupportElementElementInput supportInput, int scenarioId, System.IO.StreamWriter sw, IHFLDNetworkParser networkParser, License license)
			: base(fileCreator, inputData, networkInput, supportInput, scenarioId, sw, networkParser, license)
        {
        }

        public override void CreateInput()
        {
            InputCalculationSettingData();
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        #endregion

        #region Private member functions

        public void InputCalculationSettingData()
        {
            // Loading must come first, because every value written below comes from fields it
            // fills.
            GetCalculationSettingData();

            SW.WriteLine("      EPSY     THETA        F1    METRIC(LPI)");
            WriteDouble(" {0, 9:G}", yIterationTolerance);
            WriteDouble(" {0, 9:G}", relaxingWeightCoeff);
            WriteDouble(" {0, 9:G}", nRWeightingCoefficient);
            WriteDoubleLine(" {0, 9:G}", lpiCoefficient);

            SW.WriteLine("        JN      NGUT     ITMAX     KWARM       NET     ICOND");
            // JN counts loops together with branches, matching the J numbering of the
            // section-property table.
            SW.Write(" {0, 9:G}", NetworkParser.NumberOfBranches + NetworkParser.NumberOfLoops);
            SW.Write(" {0, 9:G}", this.FileCreator.GutterInputCreator.GetNumberOfGutters());
            SW.Write(" {0, 9:G}", maxIterations);
            SW.Write(" {0, 9:G}", GetWarmUpTimes());
            //Instead of configureMessageObject
            if (NetworkParser.NumberOfLoops > 0)
                SW.Write(" {0, 9:G}", 1);
            else
                SW.Write(" {0, 9:G}", 0);
            SW.WriteLine(" {0, 9:G}", 0);

            SW.WriteLine("      JNK   KREVERS     NDIVS     NPUMP     NWEIR     NORIF");
            SW.Write(" {0, 9:G}", 101);
            SW.Write(" {0, 9:G}", 0);
            SW.Write(" {0, 9:G}", 0);

            int nPump = this.FileCreator.PumpInputCreator.NumberOfPumps;
            SW.Write(" {0, 9:G}", nPump);

            int numOfConduitWeirs, numOfConduitOrifices, numOfChannelWeirs, numOfChannelOrifices;
            this.InputData.ConduitControlStructureData.GetNumberOfWeirsAndOrifices(out numOfConduitWeirs, out numOfConduitOrifices);
            this.InputData.ChannelControlStructureData.GetNumberOfWeirsAndOrifices(out numOfChannelWeirs, out numOfChannelOrifices);
            // Conduit and channel control structures are added together; for example, 2 conduit
            // weirs and 1 channel weir give 3.
            int numOfWeir = numOfConduitWeirs + numOfChannelWeirs;
            int numOfOrifice = numOfConduitOrifices + numOfChannelOrifices;
            // The totals are kept on the file creator so other creators can read them after this
            // section is written.
            this.FileCreator.NumberOfWeirs = numOfWeir;
            this.FileCreator.NumberOfOrifices = numOfOrifice;
            SW.Write(" {0, 9:G}", numOfWeir);
            SW.WriteLine(" {0, 9:G}", numOfOrifice);

            SW.WriteLine("       TEH     DTHII    DTHPLT    DTEMP     NTTT     NEQT");
            WriteDouble(" {0, 9:G}", calculationTerminateTime);
            WriteDouble(" {0, 9:G}", calculationTimeStep);
            WriteDouble(" {0, 9:G}", plottingTimeStep);
            SW.Write(" {0, 9:G}", 0);
            SW.Write(" {0, 9:G}", 0);
            SW.WriteLine(" {0, 9:G}", this.FileCreator.EQTInputCreator.GetNumberOfEQTs());
        }

        /// <summary>
        /// Returns the number of whole time steps in the warm-up period, truncated toward zero. For
        /// example, 62 s of warm-up with a 5 s step gives 12. Transition-time starts return 0, and
        /// negative results are raised to 0.
        /// </summary>
        private int GetWarmUpTimes()
        {
            if (engineStartType == EngineStartTypeEnum.TransitionTime)
                return 0;
            else
            {
                int uwtUp = (int)(warmupTime / calculationTimeStep);
                if (uwtUp < 0)
                    uwtUp = 0;
                return uwtUp;
            }
        }

        protected virtual void WriteKinematicViscosity()
        {
            SW.WriteLine("        0");
        }

        private void GetCalculationSettingData()
        {
            // Every field below is read for this one calculation-options record.
            int calcOptionsId = this.FileCreator.CalcOptions.Id;
            CalculationOptionValidation calcOptionsValidation = new CalculationOptionValidation(
                ScenarioId, this.FileCreator.CalcOptions, this.FileCreator.UserNotifications,
                this.FileCreator.NumericFormatterMap, true);
            // The run duration comes from the engine's calculation options manager rather than
            // from a single field.
            calculationTerminateTime = SimulationDurationLibrary.GetSimulationDuration(this.FileCreator.CalcOptions.Manager.DomainDataSet.ScenarioManager.CalculationOptionsManager(this.InputData.CalcOptionEngineName), calcOptionsId);
            calcOptionsValidation.ValidateTerminateTime(calculationTerminateTime, this.FileCreator.UserNotificationList);

            // Setting the working unit before GetValue makes the time step come back in seconds.
            IField timeStepField = this.FileCreator.CalcOptions.CalculationOptionsField("CivilStormDynamicEngine_CalcTimeStep");
            ((IUnitizedField)timeStepField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
            calculationTimeStep = (double)timeStepField.GetValue(calcOptionsId);
            calcOptionsValidation.ValidateCalculationTimeStep(calculationTimeStep, this.FileCreator.UserNotificationList);

            INumericalEngineType engineType = this.FileCreator.CalcOptions.Manager.DomainDataSet.DomainDataSetType().NumericalEngineType(DynamicDomainHelper.GetCalcOptionEngineName(this.InputData.DomainDataSet));
            // Iterations are read only when the engine type defines that field. In all cases the
            // value is at least 10, so a stored 6 becomes 10.
            if (this.FileCreator.CalcOptions.Manager.DomainDataSet.DomainDataSetType().ModelingElementType(ModelingElementType.CalculationOptions).ModelingElementFieldTypeExists("FloodwaveOptionsType_NRIterations", engineType.Id))
            {
                IField maxIterationsField = this.FileCreator.CalcOptions.CalculationOptionsField("FloodwaveOptionsType_NRIterations");
                maxIterations = (int)maxIterationsField.GetValue(calcOptionsId);
                if (maxIterations < 10)
                    maxIterations = 10;
            }
            else
            {
                maxIterations = 10;
            }

            IField plottingTimeStepField = this.FileCreator.CalcOptions.CalculationOptionsField("CivilStormDynamicEngine_OutputIncrement");
            ((IUnitizedField)plottingTimeStepField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
            plottingTimeStep = (double)plottingTimeStepField.GetValue(calcOptionsId);
            // The original plotting step is validated before it is raised. An output increment of
            // 1 s with a 5 s time step is then written as 5 s, so output is never finer than the
            // calculation step.
            calcOptionsValidation.ValidatePlottingTimeStep(calculationTimeStep, plottingTimeStep, this.FileCreator.UserNotificationList);
            if (plottingTimeStep < calculationTimeStep)
                plottingTimeStep = calculationTimeStep;

            calcOptionsValidation.ValidateActiveScenarioReference(this.FileCreator.UserNotificationList);

            IField computationDistanceField = this.FileCreator.CalcOptions.CalculationOptionsField("FloodwaveOptionsType_ComputationDistance");
            ((IUnitizedField)computationDistanceField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            computationDistance = (double)computationDistanceField.GetValue(calcOptionsId);
            calcOptionsValidation.ValidateComputationDistance(computationDistance, FileCreator.UserNotificationList);

            nRWeightingCoefficient = (double)FileCreator.CalcOptions.CalculationOptionsField("FloodwaveOptionsType_NRWeightingCoefficient").GetValue(calcOptionsId);
            lpiCoefficient = (double)FileCreator.CalcOptions.CalculationOptionsField("FloodwaveOptionsType_LPICoefficient").GetValue(calcOptionsId);
            calcOptionsValidation.ValidateLPICoefficient(lpiCoefficient, FileCreator.UserNotificationList);

            IField yIterationToleranceField = this.FileCreator.CalcOptions.CalculationOptionsField("FloodwaveOptionsType_YIterationTolerance");
            ((IUnitizedField)yIterationToleranceField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            yIterationTolerance = (double)yIterationToleranceField.GetValue(calcOptionsId);
            
            // The start type decides whether the warm-up time is read and whether GetWarmUpTimes
            // counts steps or returns 0.
            engineStartType = (EngineStartTypeEnum)this.FileCreator.CalcOptions.CalculationOptionsField("StartType").GetValue(calcOptionsId);
            if (engineStartType == EngineStartTypeEnum.WarmUpTime)
            {
                IField timeField = this.FileCreator.CalcOptions.CalculationOptionsField("WarmStartType_WarmUpTime");
                ((IUnitizedField)timeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
                warmupTime = (double)timeField.GetValue(calcOptionsId);
                calcOptionsValidation.ValidateWarmUpTime(warmupTime, this.FileCreator.UserNotificationList);
            }
            
            relaxingWeightCoeff = (double)this.FileCreator.CalcOptions.CalculationOptionsField("FloodwaveOptionsType_RelaxationWeightingCoefficient").GetValue(calcOptionsId);
            
            GetPressurePipeFrictionMethod(calcOptionsId, calcOptionsValidation);

            virtualFlowDepth = (double)this.FileCreator.CalcOptions.CalculationOptionsField("CivilStormDynamicEngine_VirtualFlowDepth").GetValue(calcOptionsId);
            calcOptionsValidation.ValidateVirtualFlowDepth(virtualFlowDepth, FileCreator.UserNotificationList);
        }

        /// <summary>
        /// Empty in this class; derived creators can read and validate the pressure friction option
        /// during settings loading.
        /// </summary>
        protected virtual void GetPressurePipeFrictionMethod(int calcOptionsId, CalculationOptionValidation calcValidate)
        {
        }
        /// <summary>
        /// return computationDistance
        /// </summary>
        public double ComputationDistance
        {
            get
            {
                return computationDistance;
            }
        }

        /// <summary>
        /// return virtualFlowDepth
        /// </summary>
        public double VirtualFlowDepth
        {
            get
            {
                return virtualFlowDepth;
            }
        }

        /// <summary>
        /// return calculationTerminateTime
        /// </summary>
        public double CalculationTerminateTime
        {
            get
            {
                return calculationTerminateTime;
            }
        }

        /// <summary>
        /// return pressure friction method
        /// </summary>
        public int PressureFrictionMethod
        {
            get
            {
                // The option is read once and cached; a stored value of -1 would look unread and
                // be fetched again on each access.
                if (pressureFrictionMethod == -1)
                {
                    int calcOptionsId = this.FileCreator.CalcOptions.Id;
                    pressureFrictionMethod = (int)FileCreator.CalcOptions.CalculationOptionsField("PressureFrictionMethod").GetValue(calcOptionsId);
                }

                return pressureFrictionMethod;
            }
        }

        #endregion
    }
}

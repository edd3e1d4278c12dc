/*
 * Reads the calculation options that the active scenario assigns to one engine type and turns them
 * into a GVFCalOptions object for the solver, checking value ranges along the way. The constructor
 * looks up every option field once through GetAllFields. That lookup goes through the lazily
 * resolved CalculationOptions record, which in turn needs CalcOptionManager and EngineTypeName.
 * CreateGVFCalOptions then runs the section readers in a fixed order. Each reader pulls values by
 * CalcOptionsId, reports out-of-range values through CalcOptionValidation, and still copies the
 * value onto the options object. The reader also keeps some values for later callers: the
 * kinematic viscosity, a lazily read Cr, and the GVF calculation type, which is written onto
 * EngineDataReader.
 */
using System.Collections;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Units;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Calculations.Melrevik.Validation;
using Syrofen.Support.User;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Melrevik
{
    /// <summary>
    /// Holds IField handles rather than values, so each CreateGVFCalOptions call re-reads the
    /// current option values for CalcOptionsId. Derived readers can change the result through the
    /// virtual NewCalculationOptions, GetAllFields, ReadExtendedOptions and CalcOptionValidation
    /// members.
    /// </summary>
    public class MelrevikCalculationOptionDataReader : MelrevikElementDataReaderBase
    {
        /// <summary>
        /// Null until the CalcOptionManager getter first runs. After that it is cached for the life
        /// of this reader.
        /// </summary>
        private ICalculationOptionsManager m_calcOptionManager;
        /// <summary>
        /// Null until the CalculationOptions getter first runs. After that the same options record
        /// is reused, so if the active scenario changes after that first access, this reader does
        /// not notice.
        /// </summary>
        private ICalculationOptions m_calcOptions;

        /// <summary>
        /// Field handles assigned in GetAllFields and read with GetValue(CalcOptionsId) in the
        /// section readers. Some of them get a WorkingUnitIndex set just before they are read.
        /// </summary>
        private IField m_maximumNetworkTraversalsField;
        private IField m_flowConvergenceTestField;
        private IField m_numberOfFlowProfileStepsField;
        private IField m_hydraulicGradeConvergenceTestField;
        private IField m_minimumStructureHeadlossField;
        private IField m_minimumTimeOfConcentrationField;
        private IField m_includeConduitFlowTravelTimeInDesignField;
        private IField m_carryoverMethodField;

        /// <summary>
        /// The ten factors and ten coefficients below are validated in ReadHEC22Options and packed,
        /// in declaration order, into the 22-slot HEC22CalOpt array.
        /// </summary>
        private IField m_flatSubmergedField;
        private IField m_flatUnsubmergedField;
        private IField m_depressedSubmergedField;
        private IField m_depressedUnsubmergedField;
        private IField m_halfBenchSubmergedField;
        private IField m_halfBenchUnsubmergedField;
        private IField m_fullBenchSubmergedField;
        private IField m_fullBenchUnsubmergedField;
        private IField m_improvedBenchSubmergedField;
        private IField m_improvedBenchUnsubmergedField;
        private IField m_flatSubmergedCoefficientField;
        private IField m_flatUnsubmergedCoefficientField;
        private IField m_depressedSubmergedCoefficientField;
        private IField m_depressedUnsubmergedCoefficientField;
        private IField m_halfBenchSubmergedCoefficientField;
        private IField m_halfBenchUnsubmergedCoefficientField;
        private IField m_fullBenchSubmergedCoefficientField;
        private IField m_fullBenchUnsubmergedCoefficientField;
        private IField m_improvedBenchSubmergedCoefficientField;
        private IField m_improvedBenchUnsubmergedCoefficientField;

        private IField m_nonPipePlungingFlowField;
        private IField m_elevationEqualWithinField;
        private IField m_neglectSideFlowField;
        private IField m_neglectGutterCrossSlopeForSideFlowField;
        /// <summary>
        /// The explicit null initializers have no lasting effect, because GetAllFields assigns both
        /// fields during construction.
        /// </summary>
        private IField m_gratingParametersCollectionField = null;
        private IField m_gratingParametersCollectionCountField = null;

        /// <summary>
        /// These four values are read only when EngineDataReader.NeedAashtoCurve is set, and they
        /// fill the four-slot AASHTOCalOpt array.
        /// </summary>
        private IField m_expansionFactorField;
        private IField m_contractionFactorField;
        private IField m_shapingAdjustmentField;
        private IField m_nonPipedFlowAdjustmentField;
        private IField m_flowProfileMethodField;
        private IField m_averageVelocityMethodField;
        private IField m_activeCombinationInletGradeField;
        private IField m_activeCombinationInletSagField;
        /// <summary>
        /// Each table is stored as a collection field plus a separate count field. The count
        /// decides how many rows the readers turn into curve points.
        /// </summary>
        private IField m_bendAngleBendLossCurveField;
        private IField m_bendAngleBendLossCurveCountField;
        private IField m_freqFactorCurveField;
        private IField m_freqFactorCurveCountField;

        /// <summary>
        /// The gvf-calculation-type and structure-loss-mode handles are also reassigned by
        /// GetGVFCalculationType and GetStructureLossMode whenever those are called.
        /// </summary>
        private IField m_upstreamPipeSelectionMethodField;
        private IField m_gvfCalculationTypeField;
        private IField m_structureLossModeField;
        private IField m_FrictionMethodField;
        private IField m_cacheTravelTimeInCarrierPipesField;
        private IField m_useFenleLixPipeFlowTimeMethodField;
        private IField m_isSystemTimeAtLeastTcField;
        private IField m_ensureNoRationalFlowReductionField;
        private IField m_liquidKinematicViscosityField;



        /// <summary>
        /// Set in ReadHydraulicsAndHydrologyOptions in square feet per second, and exposed through
        /// LiquidKinematicViscosity. It stays 0 until CreateGVFCalOptions has run.
        /// </summary>
        private double m_liquidKinematicViscosity;
        /// <summary>
        /// Created on first access to CalcOptionValidation. Derived classes can read it directly,
        /// but it is null until that getter has run.
        /// </summary>
        protected CalculationOptionValidation m_calOPtionValidation;
        private string m_engineTypeName;
        private IField m_liquidLabelField;
        /// <summary>
        /// NaN marks "not read yet". GetCrCoefficient compares against it to decide whether ReadCr
        /// must run.
        /// </summary>
        private double m_Cr = double.NaN;
        private IField m_ConsecutiveSuperMethodField;
        private IField m_ApplyArealReductionFactorField = null;

        /// <summary>
        /// The engine type name has to be stored before GetAllFields runs. GetAllFields reaches
        /// CalculationOptions, which looks up the scenario's options by EngineTypeName. Because
        /// GetAllFields is virtual and is called here, an override in a derived class runs before
        /// that class's own constructor body.
        /// </summary>
        public MelrevikCalculationOptionDataReader(MelrevikEngineDataReader engineDataReader, INumericalEngineInput engineInput, string engineTypeName)
            : base(engineDataReader, engineInput)
        {
            m_engineTypeName = engineTypeName;
            GetAllFields();
        }

        /// <summary>
        /// The order of the readers matters to callers. ReadHydraulicsAndHydrologyOptions sets
        /// EngineDataReader.GvfCalculationType as a side effect. ReadExtendedOptions sees the
        /// object after the general, hydraulic, inlet and HEC22 sections are filled. isValidating
        /// is passed through to every notification call. Out-of-range values are reported, but they
        /// do not stop the build or get replaced, so the returned object can hold them.
        /// </summary>
        public GVFCalOptions CreateGVFCalOptions(bool isValidating)
        {
            // Comes from the virtual factory, so a derived reader can hand back a subclass of
            // GVFCalOptions. The rest of this method fills it the same way either way.
            GVFCalOptions calcOptions = NewCalculationOptions();
            ReadGeneralOptions(calcOptions, isValidating);
            ReadHydraulicsAndHydrologyOptions(calcOptions, isValidating);
            ReadInletOptions(calcOptions, isValidating);

            ReadHEC22Options(calcOptions, isValidating);

            ReadExtendedOptions(calcOptions, isValidating);
            // When NeedAashtoCurve is false, AASHTOCalOpt and AASHTOBendData keep whatever
            // NewCalculationOptions gave them, and their fields are neither read nor validated.
            if (EngineDataReader.NeedAashtoCurve)
                ReadAASHTOOptions(calcOptions, isValidating);
            ReadGenericStructureLossOptions(calcOptions, isValidating);

            return calcOptions; 
        }

        /// <summary>
        /// Fetches the field handle again on every call and casts the stored value to
        /// GVFCalculationType. Unlike CreateGVFCalOptions, it does not validate anything or update
        /// EngineDataReader.
        /// </summary>
        public GVFCalculationType GetGVFCalculationType()
        {
            m_gvfCalculationTypeField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GvfCalculationType);
            return (GVFCalculationType) m_gvfCalculationTypeField.GetValue(CalcOptionsId);
        }

        /// <summary>
        /// Same pattern as GetGVFCalculationType: the handle is fetched again and the raw value is
        /// cast straight to GVFStructureLossMode. This differs from
        /// ReadHydraulicsAndHydrologyOptions, which maps 0 to Internal and any other value to
        /// External on the StructureLossMode type.
        /// </summary>
        public GVFStructureLossMode GetStructureLossMode()
        {
            m_structureLossModeField  = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.StructureLossMode);
            return (GVFStructureLossMode)m_structureLossModeField.GetValue(CalcOptionsId);
        }

        /// <summary>
        /// Holds the last value read by ReadHydraulicsAndHydrologyOptions in square feet per
        /// second. It is 0 if CreateGVFCalOptions has not been called.
        /// </summary>
        public double LiquidKinematicViscosity
        {
            get { return m_liquidKinematicViscosity; }
        }

        /// <summary>
        /// Reads Cr once and caches it. Only the first call's isValidating decides whether the
        /// zero-or-negative check runs, and later calls return the cached value without checking
        /// again. If the stored value is itself NaN, the sentinel never clears and every call reads
        /// it again.
        /// </summary>
        public double GetCrCoefficient(bool isValidating)
        {
            if (double.IsNaN(m_Cr))
            {
                ReadCr(isValidating);
            }

            return m_Cr;
        }

        /// <summary>
        /// Hook for derived readers that need a richer options type. Every section reader writes
        /// into whatever object this returns.
        /// </summary>
        protected virtual GVFCalOptions NewCalculationOptions()
        {
            return new GVFCalOptions();
        }

        /// <summary>
        /// Resolves each option field once by its standard name. An override that does not call
        /// this base version leaves these handles null, and the section readers would then throw
        /// when they call GetValue. The runoff routing coefficient used by ReadCr is not looked up
        /// here; ReadCr fetches it each time it runs.
        /// </summary>
        protected virtual void GetAllFields()
        {
            m_maximumNetworkTraversalsField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GVFEngine_MaximumNetworkTraversals);
            m_flowConvergenceTestField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GVFEngine_FlowConvergenceTest);
            m_numberOfFlowProfileStepsField =
            CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GVFEngine_NumberOfFlowProfileSteps);
            m_hydraulicGradeConvergenceTestField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GVFEngine_HydraulicGradeConvergenceTest);
            m_minimumStructureHeadlossField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GVFEngine_MinimumStructureHeadloss);
            m_minimumTimeOfConcentrationField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GVFEngine_MinimumTimeOfConcentration);
            m_includeConduitFlowTravelTimeInDesignField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GVFEngine_IncludeConduitFlowTravelTimeInDesign);
            // The kinematic viscosity comes from the Darcy-Weisbach option, and
            // ReadHydraulicsAndHydrologyOptions only range-checks it when friction method 2 is
            // selected.
            m_liquidKinematicViscosityField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.DarcyWeisbachType_KinematicViscosity);
            m_carryoverMethodField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.CarryoverMethod);

            m_flatSubmergedField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GVFEngine_FlatSubmerged);
            m_flatUnsubmergedField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GVFEngine_FlatUnsubmerged);
            m_depressedSubmergedField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GVFEngine_DepressedSubmerged);
            m_depressedUnsubmergedField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GVFEngine_DepressedUnsubmerged);
            m_halfBenchSubmergedField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GVFEngine_HalfBenchSubmerged);
            m_halfBenchUnsubmergedField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GVFEngine_HalfBenchUnsubmerged);
            m_fullBenchSubmergedField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GVFEngine_FullBenchSubmerged);
            m_fullBenchUnsubmergedField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GVFEngine_FullBenchUnsubmerged);
            m_improvedBenchSubmergedField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GVFEngine_ImprovedBenchSubmerged);
            m_improvedBenchUnsubmergedField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GVFEngine_ImprovedBenchUnsubmerged);

            m_flatSubmergedCoefficientField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GVFEngine_FlatSubmergedCoefficient);
            m_flatUnsubmergedCoefficientField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GVFEngine_FlatUnsubmergedCoefficient);
            m_depressedSubmergedCoefficientField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GVFEngine_DepressedSubmergedCoefficient);
            m_depressedUnsubmergedCoefficientField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GVFEngine_DepressedUnsubmergedCoefficient);
            m_halfBenchSubmergedCoefficientField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GVFEngine_HalfBenchSubmergedCoefficient);
            m_halfBenchUnsubmergedCoefficientField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GVFEngine_HalfBenchUnsubmergedCoefficient);
            m_fullBenchSubmergedCoefficientField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GVFEngine_FullBenchSubmergedCoefficient);
            m_fullBenchUnsubmergedCoefficientField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GVFEngine_FullBenchUnsubmergedCoefficient);
            m_improvedBenchSubmergedCoefficientField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GVFEngine_ImprovedSubmergedCoefficient);
            m_improvedBenchUnsubmergedCoefficientField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GVFEngine_ImprovedUnsubmergedCoefficient);

            m_nonPipePlungingFlowField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GVFEngine_NonPipePlungingFlow);
            m_elevationEqualWithinField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GVFEngine_ElevationEqualWithin);
            m_neglectSideFlowField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GVFEngine_NeglectSideFlow);
            m_neglectGutterCrossSlopeForSideFlowField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.NeglectGutterCrossSlopeForSideFlow);

            // The grating table and its row count are separate fields. ReadGratingInletParameters
            // relies on the count to decide whether to validate and whether to copy the P to T
            // values.
            m_gratingParametersCollectionField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GratingParametersUK);
            m_gratingParametersCollectionCountField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GratingParametersUKCount);

            m_expansionFactorField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GVFEngine_ExpansionFactor);
            m_contractionFactorField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GVFEngine_ContractionFactor);
            m_shapingAdjustmentField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GVFEngine_ShapingAdjustment);
            m_nonPipedFlowAdjustmentField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GVFEngine_NonPipedFlowAdjustment);
            m_flowProfileMethodField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.FlowProfileMethod);
            m_averageVelocityMethodField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.AverageVelocityMethod);
            m_activeCombinationInletGradeField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.ActiveCombinationInletGrade);
            m_activeCombinationInletSagField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.ActiveCombinationInletSag);

            m_bendAngleBendLossCurveField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.BendAngleBendLossCurve);
            m_bendAngleBendLossCurveCountField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.BendAngleBendLossCurveCount);
            m_freqFactorCurveField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.FrequencyFactorsCollection);
            m_freqFactorCurveCountField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.FrequencyFactorsCollectionCount);
            m_upstreamPipeSelectionMethodField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.UpstreamPipeSelectionMethod);

            // These two handles are also refreshed by the public getters above.
            m_gvfCalculationTypeField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GvfCalculationType);
            m_structureLossModeField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.StructureLossMode);
            m_FrictionMethodField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.HmFrictionMethod);
            m_cacheTravelTimeInCarrierPipesField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GVFEngine_CacheTravelTimeInCarrierPipes);
            m_useFenleLixPipeFlowTimeMethodField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GVFEngine_UseFenleLixPipeFlowTimeMethod);
            m_isSystemTimeAtLeastTcField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GVFEngine_IsSystemTimeAtLeastTc);
            m_ensureNoRationalFlowReductionField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GVFEngine_EnsureNoRationalFlowReduction);
            m_liquidLabelField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GVFEngine_LiquidLabel);
            m_ApplyArealReductionFactorField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GVFEngine_ApplyArealReductionFactor);
            m_ConsecutiveSuperMethodField = CalculationOptions.CalculationOptionsField(StandardCalculationOptionFieldName.GVFEngine_ConsecutiveSuperTransitionMethod);

        }

        /// <summary>
        /// Looks up the coefficient through the options manager, not through the cached
        /// CalculationOptions record, and reads it as a double for CalcOptionsId. Unlike the
        /// section readers, it runs the check only when isValidating is true. Any value below
        /// SMALLVALUE, zero included, raises an error labelled with the localized field name. The
        /// value is cached in m_Cr whether or not it passes.
        /// </summary>
        protected void ReadCr(bool isValidating)
        {
            IUnitizedField crField = (IUnitizedField)CalcOptionManager.CalculationOptionsField(StandardCalculationOptionFieldName.GVFEngine_RunoffRoutingCoefficient);
            m_Cr = crField.GetDoubleValue(CalcOptionsId);
            if (isValidating)
                if (m_Cr < SMALLVALUE)
                {
                    string value = TextManager.Current[crField.Name];
                    CalcOptionValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, CalcOptionsId, value, isValidating);
                }
        }

        /// <summary>
        /// Reads the traversal limit and the flow convergence tolerance. Both are written to the
        /// options before they are checked, so a value of 0 still reaches the solver after the
        /// error is raised.
        /// </summary>
        private void ReadGeneralOptions(GVFCalOptions calcOptions, bool isValidating)
        {
            int maxNetworkTraversal = (int) m_maximumNetworkTraversalsField.GetValue(CalcOptionsId);
            double dischargeConvergence = (double) m_flowConvergenceTestField.GetValue(CalcOptionsId);

            calcOptions.MaxNetworkTraversals = maxNetworkTraversal;
            calcOptions.DischargeConvergence = dischargeConvergence;

            // The traversal count is an integer, so any value of 0 or below is an error; a single
            // traversal is the lowest accepted.
            if (maxNetworkTraversal < 1)
            {
                string value = TextManager.Current["MaxNetworkTraveralInCalcOption"];
                CalcOptionValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, CalcOptionsId,
                                                                              value, isValidating);
            }
            // A tolerance of exactly 0 is rejected as well as a negative one, because the test is
            // against SMALLVALUE and not against 0.
            if (dischargeConvergence < SMALLVALUE)
            {
                string value = TextManager.Current["FlowConvergenceTestInCalcOption"];
                CalcOptionValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, CalcOptionsId, value, isValidating);
            }
        }

        /// <summary>
        /// Fills the profile, convergence, travel-time, velocity-averaging, friction, run-mode,
        /// structure-loss and transition settings. Several unitized fields get a working unit set
        /// right before they are read, so the solver receives feet, minutes and square feet per
        /// second whatever display units the options use.
        /// </summary>
        private void ReadHydraulicsAndHydrologyOptions(GVFCalOptions calcOptions, bool isValidating)
        {
            int flowProfileMethod = (int)m_flowProfileMethodField.GetValue(CalcOptionsId);
            // Only the stored value 0 selects backwater analysis. Every other integer, not just 1,
            // selects capacity analysis.
            if (flowProfileMethod == 0) 
                calcOptions.CalculatonType = CalculationType.BackwaterAnalysis;
            else
                calcOptions.CalculatonType = CalculationType.CapacityAnalysis;

            // The working unit of the grade convergence field is set to feet here, ahead of its
            // GetValue call further down. Moving the read above this assignment would return the
            // value in whatever unit the field was left in.
            int numOfProfileSteps = (int)m_numberOfFlowProfileStepsField.GetValue(CalcOptionsId);
            ((IUnitizedField)m_hydraulicGradeConvergenceTestField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            // A step count below 1 is an error, but the value is still assigned to ProfileSteps
            // later.
            if (numOfProfileSteps < 1)
            {
                string value = TextManager.Current["NumOfFlowProfileSteps"];
                CalcOptionValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, CalcOptionsId, value, isValidating);

            }


            double hydraulicGradeConvergence = (double)m_hydraulicGradeConvergenceTestField.GetValue(CalcOptionsId);
            // Only negative tolerances are flagged, since the test is against -SMALLVALUE. A grade
            // convergence of exactly 0 passes here, unlike the flow convergence check in
            // ReadGeneralOptions.
            if (hydraulicGradeConvergence < -SMALLVALUE)
            {
                string value = TextManager.Current["HydraulicGradeConvergenceTest"];
                CalcOptionValidation.CreateValueNegativeNotification(NotificationLevel.Error, CalcOptionsId, value,
                                                                            isValidating);

            }

            // Read now and translated by the switch further down. Values not named in that switch
            // leave AverageVelocityMethod as NewCalculationOptions set it.
            AverageVelocityMethodEnum averageVelocityMethod = (AverageVelocityMethodEnum)m_averageVelocityMethodField.GetValue(CalcOptionsId);

            ((IUnitizedField)m_minimumStructureHeadlossField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            double minimumHeadLoss = (double)m_minimumStructureHeadlossField.GetValue(CalcOptionsId);
            // Zero minimum headloss is allowed; only values below -SMALLVALUE raise the error.
            if (minimumHeadLoss < -SMALLVALUE)
            {
                string value = TextManager.Current["MinimumStructureHeadlossInCalcOption"];
                CalcOptionValidation.CreateValueNegativeNotification(NotificationLevel.Error, CalcOptionsId,  value,
                                                                            isValidating);
            }

            ((IUnitizedField)m_minimumTimeOfConcentrationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Minutes;

            double minimumTc = (double)m_minimumTimeOfConcentrationField.GetValue(CalcOptionsId);
            // Zero or negative minimum Tc raises only a Warning, not an Error. The value is passed
            // on as is.
            if (minimumTc < SMALLVALUE)
            {
                string value = TextManager.Current["MinimumTimeOfConcentration"];
                CalcOptionValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Warning, CalcOptionsId, value,
                                                                              isValidating);
            }

            // UseFlow is assigned first as the default, and only the stored value 1 switches to
            // UseCA. For example, 0, 2 or -1 all end as UseFlow.
            int carryoverMethod = (int)m_carryoverMethodField.GetValue(CalcOptionsId);
            calcOptions.CarryoverMathod = CarryoverMethod.UseFlow;
            if (carryoverMethod == 1)
                calcOptions.CarryoverMathod = CarryoverMethod.UseCA;

            // All four values are copied even if the checks above reported them as out of range.
            calcOptions.ProfileSteps = numOfProfileSteps;
            calcOptions.HConvergence = hydraulicGradeConvergence;
            calcOptions.MinimumHeadLoss = minimumHeadLoss;
            calcOptions.MinimumTc = minimumTc;
                        
            // Each of these casts assumes the field returns a boxed bool. A field returning any
            // other type would throw an InvalidCastException here.
            calcOptions.IncludeConduitFlowTravelTimeInDesign = (bool)m_includeConduitFlowTravelTimeInDesignField.GetValue(CalcOptionsId);
            calcOptions.IsCachingCarrierPipeTravelTime = (bool)m_cacheTravelTimeInCarrierPipesField.GetValue(CalcOptionsId);
            calcOptions.IsFirstUsingPipeFullFlowVelForTravelTime = (bool)m_useFenleLixPipeFlowTimeMethodField.GetValue(CalcOptionsId);
            calcOptions.IsSystemTimeAtLeastTc = (bool)m_isSystemTimeAtLeastTcField.GetValue(CalcOptionsId);
            calcOptions.IsNoRationalFlowReduction = (bool)m_ensureNoRationalFlowReductionField.GetValue(CalcOptionsId);
            calcOptions.UseArealReductionFactor = (bool)m_ApplyArealReductionFactorField.GetValue(CalcOptionsId);

            // Maps the option enum to the solver enum one to one. For example, V1_plus_V2_over_2
            // becomes SimpleAverage and the area-weighted option becomes WeightedAverage.
            switch (averageVelocityMethod)
            {
                case AverageVelocityMethodEnum.Pipe_Normal:
                    calcOptions.AverageVelocityMethod = AverageVelocityMethod.UniformFlow;
                    break;
                case AverageVelocityMethodEnum.Pipe_End:
                    calcOptions.AverageVelocityMethod = AverageVelocityMethod.End;
                    break;
                case AverageVelocityMethodEnum.Pipe_Start:
                    calcOptions.AverageVelocityMethod = AverageVelocityMethod.Start;
                    break;
                case AverageVelocityMethodEnum.V1_plus_V2_over_2:
                    calcOptions.AverageVelocityMethod = AverageVelocityMethod.SimpleAverage;
                    break;
                case AverageVelocityMethodEnum.V1_times_A1_plus_V2_times_A2_over_A1_plus_A2:
                    calcOptions.AverageVelocityMethod = AverageVelocityMethod.WeightedAverage;
                    break;
            }

            ((IUnitizedField)m_liquidKinematicViscosityField).WorkingUnitIndex = UnitConversionManager.UnitIndex.SquareFeetPerSecond;
            // The viscosity is always read and stored in feet-based units. It is validated only
            // when the friction method's stored value is 2, and that check is <= 0 rather than the
            // SMALLVALUE threshold used elsewhere.
            m_liquidKinematicViscosity = (double)m_liquidKinematicViscosityField.GetValue(CalcOptionsId);
            if ((int)m_FrictionMethodField.GetValue(CalcOptionsId) == 2)
            {                
                if (m_liquidKinematicViscosity <= 0)
                {
                    string value = TextManager.Current[StandardCalculationOptionFieldName.DarcyWeisbachType_KinematicViscosity];
                    CalcOptionValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, CalcOptionsId,
                                                                                  value, isValidating);
                }
            }

            // SteadyState gives Analysis mode and every other type gives Design. The type is also
            // written onto EngineDataReader, so it is shared beyond this options object.
            GVFCalculationType gvfCalculationType = (GVFCalculationType) m_gvfCalculationTypeField.GetValue(CalcOptionsId);
            if (gvfCalculationType == GVFCalculationType.SteadyState) 
                calcOptions.RunMode = RunMode.Analysis;
            else
                calcOptions.RunMode = RunMode.Design;
            EngineDataReader.GvfCalculationType = gvfCalculationType;
            // Always set to IntegrateOverRunoffHydrograph; no option field affects it.
            calcOptions.DesignConduitDischargeCalculationMethod = DesignConduitDischargeCalculationMethod.IntegrateOverRunoffHydrograph;


            // Stored value 0 means Internal and any other integer means External.
            int structureLossMode = (int) m_structureLossModeField.GetValue(CalcOptionsId);
            if (structureLossMode == 0)
                calcOptions.StructureLossMode = StructureLossMode.Internal;
            else
                calcOptions.StructureLossMode = StructureLossMode.External;

            // Only 0 and 1 are mapped, to Method_1 and Method_2. Any other stored value leaves
            // ConsecutiveSuperMethod at its default from NewCalculationOptions.
            switch ((int)m_ConsecutiveSuperMethodField.GetValue(CalcOptionsId))
            {
                case 0: calcOptions.ConsecutiveSuperMethod = ConsecutiveSuperMethod.Method_1;
                    break;
                case 1: calcOptions.ConsecutiveSuperMethod = ConsecutiveSuperMethod.Method_2;
                    break;
            }
        }


        /// <summary>
        /// Sets the grate side-flow option, the gutter cross-slope flag, and how combination inlets
        /// are handled on grade and in sag. It then reads the grating parameter table.
        /// </summary>
        private void ReadInletOptions(GVFCalOptions calcOptions, bool isValidating)
        {
            bool neglectSideFlow = (bool)m_neglectSideFlowField.GetValue(CalcOptionsId);
            // A set "neglect side flow" flag excludes the side flow. A cleared flag makes the
            // inlet calculation take side flow in.
            if (neglectSideFlow)
                calcOptions.GrateFlowOption = Hydraulics.InletElements.GrateFlowOption.ExcludeSide;
            else
                calcOptions.GrateFlowOption = Hydraulics.InletElements.GrateFlowOption.ExcludeNone;

            // Copied straight across as a bool, with no validation.
            calcOptions.NeglectGutterCrossSlopeForSideFlow =
               (bool)m_neglectGutterCrossSlopeForSideFlowField.GetValue(CalcOptionsId) ;

            // Sag and grade are read from two separate fields into two separate enums. Both
            // switches below map Bypass to Bypass, Grate to UseGrateOnly and Combination to
            // UseBoth. Values outside those three leave the corresponding option unchanged.
            ActiveCombinationInletSagEnum combInletCalOption = (ActiveCombinationInletSagEnum)m_activeCombinationInletSagField.GetValue(CalcOptionsId);
            ActiveCombinationInletGradeEnum  combInletGradeCalOption = (ActiveCombinationInletGradeEnum)m_activeCombinationInletGradeField.GetValue(CalcOptionsId);

            switch (combInletCalOption)
            {
                case ActiveCombinationInletSagEnum.Bypass:
                    calcOptions.CombInletSagOption = Hydraulics.InletElements.CombinationCalculationOption.Bypass;
                    break;
                case ActiveCombinationInletSagEnum.Grate:
                    calcOptions.CombInletSagOption = Hydraulics.InletElements.CombinationCalculationOption.UseGrateOnly;
                    break;
                case ActiveCombinationInletSagEnum.Combination:
                    calcOptions.CombInletSagOption = Hydraulics.InletElements.CombinationCalculationOption.UseBoth;
                    break;
            }

            switch (combInletGradeCalOption)
            {
                case ActiveCombinationInletGradeEnum.Bypass:
                    calcOptions.CombInletGradeOption = Hydraulics.InletElements.CombinationCalculationOption.Bypass;
                    break;
                case ActiveCombinationInletGradeEnum.Grate:
                    calcOptions.CombInletGradeOption = Hydraulics.InletElements.CombinationCalculationOption.UseGrateOnly;
                    break;
                case ActiveCombinationInletGradeEnum.Combination:
                    calcOptions.CombInletGradeOption = Hydraulics.InletElements.CombinationCalculationOption.UseBoth;
                    break;
            }
            // Runs last, so the grating values are set after the combination-inlet options.
            ReadGratingInletParameters(calcOptions, isValidating);
        }

        /// <summary>
        /// Empty extension point called from CreateGVFCalOptions after the HEC22 section and before
        /// the AASHTO and generic structure loss sections. A derived reader can add its own options
        /// here.
        /// </summary>
        protected virtual void ReadExtendedOptions(GVFCalOptions calcOptions, bool isValidating)
        {
        }

        /// <summary>
        /// Reads the grating table's type column and parameter column, and the row count from a
        /// separate field. Validation runs only when the count is positive. It checks that the
        /// types follow the P, Q, R, S, T order and that the parameters are non-negative and
        /// ascending. The five Grating*Value properties are set only when the count is exactly 5;
        /// any other count leaves them untouched.
        /// </summary>
        protected  void ReadGratingInletParameters(GVFCalOptions calcOptions, bool isValidating)
        {
            ICollectionFieldListManager gratingParameterCollection = (ICollectionFieldListManager)m_gratingParametersCollectionField.GetValue(CalcOptionsId);

            IField gratingTypes = gratingParameterCollection.Field("GratingParametersUK_GratingType");
            IField gratingParameters = gratingParameterCollection.Field("GratingParametersUK_GratingParameter");
            int gratingParametersCount = (int)m_gratingParametersCollectionCountField.GetValue(CalcOptionsId);

            // Both columns come back as dictionaries. The code below looks them up by the integer
            // keys 0 to 4, so the keys have to be row positions.
            IDictionary gratingTypesValues = gratingTypes.GetValues();
            IDictionary gratingachGrateOptionValues = gratingParameters.GetValues();

            // Localized labels used only to word the notifications.
            string sCollectionLabel = TextManager.Current["GratingParametersUK"];
            string sFieldLabel1 = TextManager.Current["GratingParametersUK_GratingType"];
            string sFieldLabel2 = TextManager.Current["GratingParametersUK_GratingParameter"];
                       
            if (gratingParametersCount > 0)
            {
                // All three checks pass 0 rather than CalcOptionsId as the identifier, and the
                // results go to the validation notifications; nothing is stopped.
                CalcOptionValidation.ValidatePQRSTInOrder(NotificationLevel.Error, 0, sFieldLabel1, sCollectionLabel, gratingTypesValues, isValidating);
                CalcOptionValidation.ValidateDataNonNegative(NotificationLevel.Error, 0, sFieldLabel2, sCollectionLabel, gratingachGrateOptionValues, isValidating);
                CalcOptionValidation.ValidateDataInAscendingOrder(NotificationLevel.Error, 0, sFieldLabel2, sCollectionLabel, gratingachGrateOptionValues, isValidating);                
            }

            // Row position maps to grating type: 0 is P, 1 is Q, 2 is R, 3 is S and 4 is T. A
            // table with four or six rows gets no values copied at all.
            if (gratingParametersCount == 5)
            {
                double value = (double)gratingachGrateOptionValues[0];
                calcOptions.GratingTypePValue = value;

                value = (double)gratingachGrateOptionValues[1];
                calcOptions.GratingTypeQValue = value;

                value = (double)gratingachGrateOptionValues[2];
                calcOptions.GratingTypeRValue = value;

                value = (double)gratingachGrateOptionValues[3];
                calcOptions.GratingTypeSValue = value;

                value = (double)gratingachGrateOptionValues[4];
                calcOptions.GratingTypeTValue = value;

            }
        }

        /// <summary>
        /// Validates and packs the HEC22 inputs into a fixed 22-slot array: an elevation tolerance
        /// in feet, a plunging-flow flag, ten positive factors, and ten coefficients that must be
        /// zero or negative. Every problem is reported but the value is still packed.
        /// </summary>
        private void ReadHEC22Options(GVFCalOptions calcOptions, bool isValidating)
        {
            ((IUnitizedField)m_elevationEqualWithinField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            // Read after the working unit is set to feet. A value below SMALLVALUE, zero included,
            // is an error.
            double elevationEqualWithin =  (double)m_elevationEqualWithinField.GetValue(CalcOptionsId);
            if (elevationEqualWithin < SMALLVALUE)
            {
                string value = TextManager.Current["ElevationConsiderEqualWithin"];
                CalcOptionValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, CalcOptionsId, value,
                                                                              isValidating);
            }

            // The bool is turned into 1.0 or 0.0 so it can sit in the double array at slot 1.
            bool nonPipePlungingFlow = (bool)m_nonPipePlungingFlowField.GetValue(CalcOptionsId);
            double nonPipePlungingValue;
            if (nonPipePlungingFlow)
                nonPipePlungingValue = 1.0;
            else
                nonPipePlungingValue = 0.0;

            // Each of the ten factor checks below uses the same rule: anything below SMALLVALUE,
            // zero included, raises an Error with the factor's localized label.
            double flatSubmerged = (double)m_flatSubmergedField.GetValue(CalcOptionsId);
            if (flatSubmerged < SMALLVALUE)
            {
                string value = TextManager.Current["FlatSubmergedFactor"];
                CalcOptionValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, CalcOptionsId, value,
                                                                              isValidating);
            }

            double flatUnsubmerged = (double)m_flatUnsubmergedField.GetValue(CalcOptionsId);
            if (flatUnsubmerged < SMALLVALUE)
            {
                string value = TextManager.Current["FlatUnsubmergedFactor"];
                CalcOptionValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, CalcOptionsId, value,
                                                                              isValidating);
            }

            double depressedSubmerged = (double)m_depressedSubmergedField.GetValue(CalcOptionsId);
            if (depressedSubmerged < SMALLVALUE)
            {
                string value = TextManager.Current["DepressedSubmergedFactor"];
                CalcOptionValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, CalcOptionsId, value,
                                                                              isValidating);
            }

            double depressedUnsubmerged = (double)m_depressedUnsubmergedField.GetValue(CalcOptionsId);
            if (depressedUnsubmerged < SMALLVALUE)
            {
                string value = TextManager.Current["DepressedUnsubmergedFactor"];
                CalcOptionValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, CalcOptionsId, value,
                                                                              isValidating);
            }

            double halfBenchSubmerged = (double)m_halfBenchSubmergedField.GetValue(CalcOptionsId);
            if (halfBenchSubmerged < SMALLVALUE)
            {
                string value = TextManager.Current["HalfBenchSubmergedFactor"];
                CalcOptionValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, CalcOptionsId, value,
                                                                              isValidating);
            }

            double halfBenchUnsubmerged = (double)m_halfBenchUnsubmergedField.GetValue(CalcOptionsId);
            if (halfBenchUnsubmerged < SMALLVALUE)
            {
                string value = TextManager.Current["HalfBenchUnsubmergedFactor"];
                CalcOptionValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, CalcOptionsId, value,
                                                                              isValidating);
            }

            double fullBenchSubmerged = (double)m_fullBenchSubmergedField.GetValue(CalcOptionsId);
            if (fullBenchSubmerged < SMALLVALUE)
            {
                string value = TextManager.Current["FullBenchSubmergedFactor"];
                CalcOptionValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, CalcOptionsId, value,
                                                                              isValidating);
            }

            double fullBenchUnsubmerged = (double)m_fullBenchUnsubmergedField.GetValue(CalcOptionsId);
            if (fullBenchUnsubmerged < SMALLVALUE)
            {
                string value = TextManager.Current["FullBenchUnsubmergedFactor"];
                CalcOptionValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, CalcOptionsId, value,
                                                                              isValidating);
            }

            double improvedBenchSubmerged = (double)m_improvedBenchSubmergedField.GetValue(CalcOptionsId);
            if (improvedBenchSubmerged < SMALLVALUE)
            {
                string value = TextManager.Current["ImprovedBenchSubmergedFactor"];
                CalcOptionValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, CalcOptionsId, value,
                                                                              isValidating);
            }

            double improvedBenchUnsubmerged = (double)m_improvedBenchUnsubmergedField.GetValue(CalcOptionsId);
            if (improvedBenchUnsubmerged < SMALLVALUE)
            {
                string value = TextManager.Current["ImprovedBenchUnsubmergedFactor"];
                CalcOptionValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, CalcOptionsId, value,
                                                                              isValidating);
            }

            // The coefficients use the opposite rule to the factors. Any strictly positive value
            // is an error, so 0.0 and -0.5 pass while 0.1 is rejected. The same test repeats for
            // all ten coefficients.
            double flatSubmergedCoef = (double)m_flatSubmergedCoefficientField.GetValue(CalcOptionsId);
            if (flatSubmergedCoef > 0)
            {
                string value = TextManager.Current["FlatSubmergedCoefficient"];
                CalcOptionValidation.CreateValueShouldBeZeroOrNegativeNotification(NotificationLevel.Error, CalcOptionsId, value,
                                                                        isValidating);
            }

            double flatUnsubmergedCoef = (double)m_flatUnsubmergedCoefficientField.GetValue(CalcOptionsId);
            if (flatUnsubmergedCoef > 0)
            {
                string value = TextManager.Current["FlatUnsubmergedCoefficient"];
                CalcOptionValidation.CreateValueShouldBeZeroOrNegativeNotification(NotificationLevel.Error, CalcOptionsId, value,
                                                                        isValidating);
            }

            double depressedSubmergedCoef = (double)m_depressedSubmergedCoefficientField.GetValue(CalcOptionsId);
            if (depressedSubmergedCoef > 0)
            {
                string value = TextManager.Current["DepressedSubmergedCoefficient"];
                CalcOptionValidation.CreateValueShouldBeZeroOrNegativeNotification(NotificationLevel.Error, CalcOptionsId, value,
                                                                        isValidating);
            }

            double depressedUnsubmergedCoef = (double)m_depressedUnsubmergedCoefficientField.GetValue(CalcOptionsId);
            if (depressedUnsubmergedCoef > 0)
            {
                string value = TextManager.Current["DepressedUnsubmergedCoefficient"];
                CalcOptionValidation.CreateValueShouldBeZeroOrNegativeNotification(NotificationLevel.Error, CalcOptionsId, value,
                                                                        isValidating);
            }

            double halfBenchSubmergedCoef = (double)m_halfBenchSubmergedCoefficientField.GetValue(CalcOptionsId);
            if (halfBenchSubmergedCoef > 0)
            {
                string value = TextManager.Current["HalfBenchSubmergedCoefficient"];
                CalcOptionValidation.CreateValueShouldBeZeroOrNegativeNotification(NotificationLevel.Error, CalcOptionsId, value,
                                                                        isValidating);
            }

            double halfBenchUnsubmergedCoef = (double)m_halfBenchUnsubmergedCoefficientField.GetValue(CalcOptionsId);
            if (halfBenchUnsubmergedCoef > 0)
            {
                string value = TextManager.Current["HalfBenchUnsubmergedCoefficient"];
                CalcOptionValidation.CreateValueShouldBeZeroOrNegativeNotification(NotificationLevel.Error, CalcOptionsId, value,
                                                                        isValidating);
            }

            double fullBenchSubmergedCoef = (double)m_fullBenchSubmergedCoefficientField.GetValue(CalcOptionsId);
            if (fullBenchSubmergedCoef > 0)
            {
                string value = TextManager.Current["FullBenchSubmergedCoefficient"];
                CalcOptionValidation.CreateValueShouldBeZeroOrNegativeNotification(NotificationLevel.Error, CalcOptionsId, value,
                                                                        isValidating);
            }

            double fullBenchUnsubmergedCoef = (double)m_fullBenchUnsubmergedCoefficientField.GetValue(CalcOptionsId);
            if (fullBenchUnsubmergedCoef > 0)
            {
                string value = TextManager.Current["FullBenchUnsubmergedCoefficient"];
                CalcOptionValidation.CreateValueShouldBeZeroOrNegativeNotification(NotificationLevel.Error, CalcOptionsId, value,
                                                                        isValidating);
            }

            double improvedBenchSubmergedCoef = (double)m_improvedBenchSubmergedCoefficientField.GetValue(CalcOptionsId);
            if (improvedBenchSubmergedCoef > 0)
            {
                string value = TextManager.Current["ImprovedBenchSubmergedCoefficient"];
                CalcOptionValidation.CreateValueShouldBeZeroOrNegativeNotification(NotificationLevel.Error, CalcOptionsId, value,
                                                                        isValidating);
            }

            double improvedBenchUnsubmergedCoef = (double)m_improvedBenchUnsubmergedCoefficientField.GetValue(CalcOptionsId);
            if (improvedBenchUnsubmergedCoef > 0)
            {
                string value = TextManager.Current["ImprovedBenchUnsubmergedCoefficient"];
                CalcOptionValidation.CreateValueShouldBeZeroOrNegativeNotification(NotificationLevel.Error, CalcOptionsId, value,
                                                                        isValidating);
            }

            // Slot layout: 0 is the elevation tolerance and 1 is the plunging flag. Slots 2 to 11
            // hold the factors as submerged/unsubmerged pairs for flat, depressed, half bench,
            // full bench and improved bench. Slots 12 to 21 hold the coefficients in the same
            // order. The consumer reads by position, so reordering these assignments changes which
            // loss each value drives.
            double[] hec22CalOpt = new double[22];
            hec22CalOpt[0] = elevationEqualWithin;
            hec22CalOpt[1] = nonPipePlungingValue;
            hec22CalOpt[2] = flatSubmerged;
            hec22CalOpt[3] = flatUnsubmerged;
            hec22CalOpt[4] = depressedSubmerged;
            hec22CalOpt[5] = depressedUnsubmerged;
            hec22CalOpt[6] = halfBenchSubmerged;
            hec22CalOpt[7] = halfBenchUnsubmerged;
            hec22CalOpt[8] = fullBenchSubmerged;
            hec22CalOpt[9] = fullBenchUnsubmerged;
            hec22CalOpt[10] = improvedBenchSubmerged;
            hec22CalOpt[11] = improvedBenchUnsubmerged;
            hec22CalOpt[12] = flatSubmergedCoef;
            hec22CalOpt[13] = flatUnsubmergedCoef;
            hec22CalOpt[14] = depressedSubmergedCoef;
            hec22CalOpt[15] = depressedUnsubmergedCoef;
            hec22CalOpt[16] = halfBenchSubmergedCoef;
            hec22CalOpt[17] = halfBenchUnsubmergedCoef;
            hec22CalOpt[18] = fullBenchSubmergedCoef;
            hec22CalOpt[19] = fullBenchUnsubmergedCoef;
            hec22CalOpt[20] = improvedBenchSubmergedCoef;
            hec22CalOpt[21] = improvedBenchUnsubmergedCoef;

            calcOptions.HEC22CalOpt = hec22CalOpt;
        }

        /// <summary>
        /// Builds the list of (T, multiplier) points from the frequency factors table, using the
        /// separate count field for the number of rows. Before that, it validates the table's item
        /// count against 2, checks that both columns are non-negative, and runs an ascending-order
        /// check after sorting by the T column. Problems are reported but do not stop the points
        /// from being built.
        /// </summary>
        private void ReadRationalFrquencyFactorData(GVFCalOptions calcOptions, bool isValidating)
        {
            ArrayList bendDataPts = new ArrayList();
            ICollectionFieldListManager TmultipliersCollection = (ICollectionFieldListManager)m_freqFactorCurveField.GetValue(CalcOptionsId);
            
            IUnitizedField tField = (IUnitizedField)TmultipliersCollection.Field("FrequencyFactorsCollection_T");
            IUnitizedField multiplierField = (IUnitizedField)TmultipliersCollection.Field("FrequencyFactorsCollection_Multiplier");
            
            int frequencyFactorsCount = (int)m_freqFactorCurveCountField.GetValue(CalcOptionsId);
            // Both casts assume the column values come back as IHmIDToDoubleDictionary, and the
            // loop below indexes them by row position.
            IHmIDToDoubleDictionary tValues = (IHmIDToDoubleDictionary)tField.GetValues();
            IHmIDToDoubleDictionary multiplie4Values = (IHmIDToDoubleDictionary)multiplierField.GetValues();

            string sCollectionLabel = TextManager.Current["FrequencyFactorsCollection"];
            CalcOptionValidation.ValidateNumberOfItemsInTable(NotificationLevel.Error, 0, sCollectionLabel, 2, tValues, isValidating);

            string sFieldLabel1 = TextManager.Current["FrequencyFactorsCollection_T"];
            CalcOptionValidation.ValidateDataNonNegative(NotificationLevel.Error,0, sFieldLabel1, sCollectionLabel, tValues, isValidating);
            
            string sFieldLabel2 = TextManager.Current["FrequencyFactorsCollection_Multiplier"];
            CalcOptionValidation.ValidateDataNonNegative(NotificationLevel.Error, 0, sFieldLabel2, sCollectionLabel, multiplie4Values, isValidating);
            CalcOptionValidation.ValidateValuesInAscendingOrderAfterSortedByKeyColumn(NotificationLevel.Error, CalcOptionsId, tField, multiplierField, sCollectionLabel, isValidating);
               

            // Points are added in stored row order from 0 to count-1. Nothing here sorts them by
            // T, so their order is whatever the table holds. For example, a two-row table with T 2
            // and 10 gives the points (2, m0) and (10, m1).
            for (int i = 0; i < frequencyFactorsCount; i++)
            {
                double barTValue = (double)tValues[i];
                double multiplier = (double)multiplie4Values[i];
                Syrofen.Support.NumericalMethods.Point curvePoint = new Syrofen.Support.NumericalMethods.Point(barTValue, multiplier);
                bendDataPts.Add(curvePoint);
            }

            calcOptions.RationalFrequencyFactors = bendDataPts;            
        }


        /// <summary>
        /// Reads four AASHTO coefficients, and each must be at least SMALLVALUE. It then builds the
        /// bend angle to bend loss curve, after checking the item count against 2, that the angles
        /// are ascending and non-negative, and that the loss coefficients are non-negative.
        /// </summary>
        private void ReadAASHTOOptions(GVFCalOptions calcOptions, bool isValidating)
        {
            double expansionCoeff = (double)m_expansionFactorField.GetValue(CalcOptionsId);
            double contractionCoeff = (double)m_contractionFactorField.GetValue(CalcOptionsId);
            double shapingAdjustment = (double)m_shapingAdjustmentField.GetValue(CalcOptionsId);
            double nonpipedFlowAdjustment = (double)m_nonPipedFlowAdjustmentField.GetValue(CalcOptionsId);

            if (expansionCoeff < SMALLVALUE)
            {
                string value = TextManager.Current["ExpansionCoeff"];
                CalcOptionValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, CalcOptionsId, value,
                                                                              isValidating);
            }

            if (contractionCoeff < SMALLVALUE)
            {
                string value = TextManager.Current["ContractionCoeff"];
                CalcOptionValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, CalcOptionsId, value,
                                                                              isValidating);
            }

            if (shapingAdjustment < SMALLVALUE)
            {
                string value = TextManager.Current["ShapingAdjustment"];
                CalcOptionValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, CalcOptionsId, value,
                                                                              isValidating);
            }

            if (nonpipedFlowAdjustment < SMALLVALUE)
            {
                string value = TextManager.Current["NonPipeFlowAdjustment"];
                CalcOptionValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, CalcOptionsId, value,
                                                                              isValidating);
            }
            // The consumer reads this array by position: 0 is expansion, 1 is contraction, 2 is
            // shaping adjustment and 3 is non-piped flow adjustment.
            double[] aashtoCalOpt = new double[4];
            aashtoCalOpt[0] = expansionCoeff;
            aashtoCalOpt[1] = contractionCoeff;
            aashtoCalOpt[2] = shapingAdjustment;
            aashtoCalOpt[3] = nonpipedFlowAdjustment;
            calcOptions.AASHTOCalOpt =  aashtoCalOpt;


            // The curve is rebuilt from scratch on each call, so values from a previous call never
            // carry over.
            ArrayList bendDataPts = new ArrayList();
            ICollectionFieldListManager bendLossCollection = (ICollectionFieldListManager)m_bendAngleBendLossCurveField.GetValue(CalcOptionsId);
            IField bendAngles = bendLossCollection.Field("BendAngleBendLossCurve_BendAngle");
            IField bendLossCoefficients = bendLossCollection.Field("BendAngleBendLossCurve_BendLossCoefficient");
            int bendCurvePointCount = (int)m_bendAngleBendLossCurveCountField.GetValue(CalcOptionsId);
            IDictionary bendAngleValues = bendAngles.GetValues();
            IDictionary bendLossValues = bendLossCoefficients.GetValues();
            
            string sCollectionLabel = TextManager.Current["BendAngle-BendLoss"];
            // The table checks pass 0 as the identifier, as the grating checks do.
            CalcOptionValidation.ValidateNumberOfItemsInTable(NotificationLevel.Error, 0, sCollectionLabel, 2, bendAngleValues, isValidating);            
            
            string sFieldLabel1 = TextManager.Current["BendAngle"];
            CalcOptionValidation.ValidateDataInAscendingOrder(NotificationLevel.Error, 0, sFieldLabel1, sCollectionLabel, bendAngleValues, isValidating);
            CalcOptionValidation.ValidateDataNonNegative(NotificationLevel.Error, 0, sFieldLabel1, sCollectionLabel, bendAngleValues, isValidating);
            
            string sFieldLabel2 = TextManager.Current["BendLossCoeff"];
            CalcOptionValidation.ValidateDataNonNegative(NotificationLevel.Error,0, sFieldLabel2, sCollectionLabel, bendLossValues, isValidating);


            // Turns each row from 0 to count-1 into a point of (bend angle, loss coefficient). The
            // count field, not the dictionary size, sets the number of rows.
            for (int i = 0; i < bendCurvePointCount; i++)
            {
                double bendAngleValue = (double)bendAngleValues[i];
                double bendLossValue = (double)bendLossValues[i];
                Syrofen.Support.NumericalMethods.Point curvePoint = new Syrofen.Support.NumericalMethods.Point(bendAngleValue, bendLossValue);
                bendDataPts.Add(curvePoint);
            }

            calcOptions.AASHTOBendData = bendDataPts;
        }

        /// <summary>
        /// Translates the upstream pipe selection option into the generic head-loss method. The
        /// three named values map one to one; any other value leaves GenericLossMethod as
        /// NewCalculationOptions set it.
        /// </summary>
        private void ReadGenericStructureLossOptions(GVFCalOptions calcOptions, bool isValidating)
        {
            UpstreamPipeSelectionMethodEnum upstreamPipeSelectionMethod = (UpstreamPipeSelectionMethodEnum)m_upstreamPipeSelectionMethodField.GetValue(CalcOptionsId);
            switch (upstreamPipeSelectionMethod)
            {
                case UpstreamPipeSelectionMethodEnum.MostSignificantVelocity:
                    calcOptions.GenericLossMethod = Syrofen.Hydraulics.HeadLossMethods.UpstreamVelocityHeadMethod.MostSignificantVelocity;
                    break;
                case UpstreamPipeSelectionMethodEnum.RoutingMethod:
                    calcOptions.GenericLossMethod = Syrofen.Hydraulics.HeadLossMethods.UpstreamVelocityHeadMethod.RoutingMethod;
                    break;
                case UpstreamPipeSelectionMethodEnum.RoutingMethodIgnoreOppositePipeFlow:
                    calcOptions.GenericLossMethod = Syrofen.Hydraulics.HeadLossMethods.UpstreamVelocityHeadMethod.RoutingMethodIgnoreOppositePipeFlow;
                    break;
            }
        }

        /// <summary>
        /// Resolved on first use. The active scenario is fetched from the scenario manager, asked
        /// for its options ID for this engine type, and that element is loaded from
        /// CalcOptionManager. The result is then cached, so the constructor's GetAllFields call
        /// fixes which scenario's options record this reader uses.
        /// </summary>
        protected ICalculationOptions CalculationOptions
        {
            get
            {
                if (m_calcOptions == null)
                {
                    IScenario activeScenario = (IScenario)EngineInput.DomainDataSet.ScenarioManager.Element(EngineInput.ActiveScenario);
                    int calcOptionsId = activeScenario.CalculationOptionsID(EngineTypeName);
                    m_calcOptions = (ICalculationOptions)CalcOptionManager.Element(calcOptionsId);
                }
                return m_calcOptions;
            }
        }

        /// <summary>
        /// One options manager per engine type, fetched from the scenario manager on first use and
        /// then reused.
        /// </summary>
        protected ICalculationOptionsManager CalcOptionManager
        {
            get
            {
                if (m_calcOptionManager == null)
                    m_calcOptionManager = EngineInput.DomainDataSet.ScenarioManager.CalculationOptionsManager(EngineTypeName);
                return m_calcOptionManager;
            }
        }

        /// <summary>
        /// Goes through CalculationOptions each time, so the first read of this property also
        /// resolves and caches the options record.
        /// </summary>
        protected int CalcOptionsId
        {
            get { return CalculationOptions.Id; }
        }

        /// <summary>
        /// Built on first use from the active scenario, the options manager and EngineDataReader's
        /// ValidationUserNotifications, so every notification raised in this class lands in that
        /// shared collection. Derived readers can override it to supply their own validator.
        /// </summary>
        protected virtual CalculationOptionValidation CalcOptionValidation
        {
            get
            {
                if (m_calOPtionValidation == null)
                    m_calOPtionValidation = new CalculationOptionValidation(EngineInput.ActiveScenario, CalcOptionManager, EngineDataReader.ValidationUserNotifications);
                return m_calOPtionValidation;
            }
        }

        /// <summary>
        /// Set once by the constructor. CalculationOptions and CalcOptionManager use it to pick
        /// this engine's options.
        /// </summary>
        protected string EngineTypeName
        {
            get { return m_engineTypeName; }
        }

    }
}

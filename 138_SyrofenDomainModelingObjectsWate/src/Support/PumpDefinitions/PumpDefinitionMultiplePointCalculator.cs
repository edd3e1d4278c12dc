/*
 * Turns a pump definition's table of head and discharge points into a pump curve, either by
 * fitting H = A − B·Q^C with Levenberg–Marquardt or by using or interpolating the stored points.
 * InitializeData loads the PumpCurve rows, in feet and cubic feet per second, into the Heads and
 * Flows arrays sorted by flow. Validate then checks point counts and curve shape. The
 * ComputePumpCurveImpl overloads read the active scenario's calculation options, choose between
 * fitting and interpolation through GetShouldCurveFit, and fill the base class's HeadField and
 * FlowField. The point arrays are shared mutable state: several methods re-sort or reverse them in
 * place, so their order depends on which calls ran before.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.NumericalMethods.Interpolation;
using Syrofen.Support.NumericalMethods.DataModeling;

namespace Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions
{
    public class PumpDefinitionMultiplePointCalculator : PumpDefinitionCalculatorBase, IPumpDefinitionMultiplePointCalculator
    {
        #region Member Variables

        /// <summary>
        /// Parallel arrays in which Heads[i] and Flows[i] form one point. Their order changes:
        /// InitializeData sorts them by flow, ComputeMultiPointsPumpCurve sorts them by head, and
        /// an inverted raw-point ComputePumpCurveImpl call reverses them.
        /// </summary>
        double[] m_doubleHead;
        double[] m_doubleFlow;
        /// <summary>
        /// Cleared only around the ComputeMaximumFlow call inside ComputePumpCurveImpl, which makes
        /// that call treat the definition as not BEP-based.
        /// </summary>
        bool m_boolCheckIfBestEfficiency = true;
        /// <summary>
        /// Starting guesses for A, B and C from the latest CurveFitMultiplePointCurve call,
        /// published through iA, iB and iC. They are kept even when the fit fails, and Reset sets
        /// them to Double.MaxValue.
        /// </summary>
        double m_doubleia;
        double m_doubleib;
        double m_doubleic;
        /// <summary>
        /// Set true by InitializeData once the arrays are loaded, and exposed through IsDataValid.
        /// </summary>
        bool m_boolIsDataValid;

        #endregion

        #region Constructors

        public PumpDefinitionMultiplePointCalculator( ISupportElementManager pumpDefinitionManager )
            : base( pumpDefinitionManager ) 
        {
        }

        #endregion

        #region Properties

        public double[] Heads
        {
            get
            {
                return m_doubleHead;
            }
            set
            {
                m_doubleHead = value;
            }
        }

        public double[] Flows
        {
            get
            {
                return m_doubleFlow;
            }
            set
            {
                m_doubleFlow = value;
            }
        }

        public double iA
        {
            get
            {
                return m_doubleia;
            }
        }

        public double iB
        {
            get
            {
                return m_doubleib;
            }
        }
        public double iC
        {
            get
            {
                return m_doubleic;
            }
        }

        #endregion
        #region Methods
        /// <summary>
        /// Double.MaxValue marks the coefficients and guesses as not computed. The point arrays are
        /// dropped, so InitializeData must run before Validate or any compute method, because those
        /// dereference Heads and Flows without null checks.
        /// </summary>
        protected override void Reset()
        {
            a = Double.MaxValue;
            b = Double.MaxValue;
            c = Double.MaxValue;
            m_doubleia = a;
            m_doubleib = b;
            m_doubleic = c;
            m_doubleHead = null;
            m_doubleFlow = null;
            base.Reset();
        }

        protected override void InitializeData( int id, ICollectionFieldListManager cflm )
        {
            IField pumpCurveField = PumpDefinitionManager.SupportElementField( "PumpCurve" );
            // A caller-supplied collection manager takes precedence; otherwise the PumpCurve rows
            // stored on pump definition id are read.
            ICollectionFieldListManager currentPump = ( cflm == null ? (ICollectionFieldListManager)pumpCurveField.GetValue( id )
                : cflm );

            IUnitizedField headField = (IUnitizedField)currentPump.Field( "PumpCurve_Head" );
            // Working units are set before GetValues so that all later arithmetic here works in
            // feet and cubic feet per second.
            headField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

            IUnitizedField dischargeField = (IUnitizedField)currentPump.Field( "PumpCurve_Discharge" );
            dischargeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

            IDictionary headValues = headField.GetValues();
            IDictionary dischargeValues = dischargeField.GetValues();

            Heads = new double[headValues.Count];
            Flows = new double[dischargeValues.Count];

            IDictionaryEnumerator headEnumerator = headValues.GetEnumerator();
            IDictionaryEnumerator dischargeEnumerator = dischargeValues.GetEnumerator();

            Int32 index = 0;
            // Pairs a head with a discharge by position in each dictionary's enumeration order;
            // the loop stops as soon as either one runs out.
            while ( headEnumerator.MoveNext() && dischargeEnumerator.MoveNext() )
            {
                Heads[index] = (double)headEnumerator.Value;
                Flows[index] = (double)dischargeEnumerator.Value;
                index++;
            }

            // Sorts by ascending flow and reorders Heads with the same keys. For example, Flows
            // {2,0,1} with Heads {50,80,70} becomes Flows {0,1,2} with Heads {80,70,50}. The
            // coefficient estimators rely on index 0 holding the lowest flow.
            Array.Sort( Flows, Heads );

            m_boolIsDataValid = true;
        }

        protected override bool Validate( int id )
        {
            // Resolves the calculation options of the active scenario for the engine type tied to
            // HmiScenarioResultRecord, then that engine type, to find which interpolation flag it
            // defines.
            IScenario current = PumpDefinitionManager.DomainDataSet.ScenarioManager.Element( PumpDefinitionManager.DomainDataSet.ScenarioManager.ActiveScenarioID ) as IScenario;
            Int32 calcId = current.CalculationOptionsID( current.GetActiveNumericalEngineTypeName( "HmiScenarioResultRecord" ) );
            ICalculationOptionsManager calcManager = PumpDefinitionManager.DomainDataSet.ScenarioManager.CalculationOptionsManager( current.GetActiveNumericalEngineTypeName( "HmiScenarioResultRecord" ) );
            INumericalEngineType engine = PumpDefinitionManager.DomainDataSet.DomainDataSetType().NumericalEngineType( calcManager.NumericalEngineTypeName );
            IField usesMultiPointInterpolationField = null;
            // The pressure engine flag is preferred. If neither flag exists, the field stays null
            // and the two-point minimum applies.
            if ( engine.CalculationOptionsFieldTypeExists( "PressureEngine_UseMultiPointPumpInterpolation" ) )
            {
                usesMultiPointInterpolationField = calcManager.CalculationOptionsField( "PressureEngine_UseMultiPointPumpInterpolation" );
            }
            else if ( engine.CalculationOptionsFieldTypeExists( "EpaNetEngine_UseMultiPointPumpInterpolation" ) )
            {
                usesMultiPointInterpolationField = calcManager.CalculationOptionsField( "EpaNetEngine_UseMultiPointPumpInterpolation" );
            }

            int minimumNumberOfPoints = 2;

            // Exactly two points are accepted at once, before the flag or the maximum-head test is
            // consulted.
            if ( ( Heads.Length == minimumNumberOfPoints ) && ( Flows.Length == minimumNumberOfPoints ) )
            {
            return true;
            }

            // When curve fitting is selected (flag false), the three-coefficient fit needs at
            // least three points.
            if ( ( usesMultiPointInterpolationField != null ) && ( (bool)usesMultiPointInterpolationField.GetValue( calcId ) == false ) )
            {
                minimumNumberOfPoints = 3;
            }

            // Rejects only when both arrays are below the minimum.
            if ( ( Heads.Length < minimumNumberOfPoints ) && ( Flows.Length < minimumNumberOfPoints ) )
            {
                return false;
            }

            // Rejects a curve whose highest head sits at the largest flow, which is the last index
            // after the flow sort, e.g. Heads {80,90,100}. Ties resolve to the first index, so
            // {100,90,100} passes.
            if ( Flows.Length - 1 == IndexOfMaxHead() )
            {
                return false;
            }

            return true;
        }

        protected override bool ComputePumpCurveImpl( int id, bool invert, ICollectionFieldListManager cflm )
        {
            Int32 eleId = PumpDefinitionManager.DomainDataSet.ScenarioManager.ActiveScenarioID;
            IScenario current = (IScenario)PumpDefinitionManager.DomainDataSet.ScenarioManager.Element( eleId );
            Int32 calcId = current.CalculationOptionsID( current.GetActiveNumericalEngineTypeName( "HmiScenarioResultRecord" ) );
            ICalculationOptionsManager calcManager = PumpDefinitionManager.DomainDataSet.ScenarioManager.CalculationOptionsManager( current.GetActiveNumericalEngineTypeName( "HmiScenarioResultRecord" ) );
            // Without calculation options for the active scenario, no curve is built and false is
            // returned.
            if ( calcManager.Exists( calcId ) )
            {
                ICalculationOptions calculationOptions = (ICalculationOptions)calcManager.Element( calcId );
                // Fitting needs more than two points. A definition that asks for fitting with only
                // two points falls into the else branch and uses its stored points.
                if ( GetShouldCurveFit( id, calculationOptions ) && ( Heads.Length > 2 ) ) 
                {
                    if ( CurveFitMultiplePointCurve() )
                    {
                        SetHasCoefficients( true );
                        // Samples the fitted curve from head 0 up to a, the fitted head at zero
                        // flow, in steps of a / NumberOfPoints; e.g. a = 120 with NumberOfPoints 6
                        // steps by 20. A failed fit falls through to SetHasCoefficients(false) and
                        // returns false.
                        return ComputeGenericPumpCurve( 0.0, a, a / NumberOfPoints, NumberOfPoints, invert );
                    }
                    
                }
                else
                {
                    // Raw points: the graph fields are sized to the point count and receive the
                    // stored points unchanged.
                    FlowField = new PumpDefinitionFlowGraphField( Flows.Length );
                    HeadField = new PumpDefinitionHeadGraphField( Heads.Length );
                    // Clearing the flag makes ComputeMaximumFlow ignore any user-defined
                    // best-efficiency maximum flow for this call; it is restored right after.
                    CheckIfBestEfficiency = false;
                    double maxFlow = ComputeMaximumFlow( id );
                    CheckIfBestEfficiency = true;
                    double[] headArray = new double[ Heads.Length + 1 ];
                    double[] flowArray = new double[ Flows.Length + 1 ];

                    Array.Copy( Heads, 0, headArray, 0, Heads.Length );
                    Array.Copy( Flows, 0, flowArray, 0, Flows.Length );

                    if ( invert )
                    {
                        // Reverses the member arrays in place, so they stay in descending-flow
                        // order for any later call.
                        Array.Reverse( Heads );
                        Array.Reverse( Flows );
                    }
                    for ( int i = 0; i < Heads.Length; i++ )
                    {
                        HeadField.SetValue( i, Heads[i] );
                        FlowField.SetValue( i, Flows[i] );
                    }

                    // After the per-index SetValue calls, SetValues pushes the whole arrays with
                    // SendEvent.
                    HeadField.SetValues( SetValuesOperation.SendEvent, Heads );
                    FlowField.SetValues( SetValuesOperation.SendEvent, Flows );
                    SetHasCoefficients( false );
                    return true;
                }
            }
            SetHasCoefficients( false );
            return false;
        }

        protected override bool ComputePumpCurveImpl( int id, bool invert, double minHead, double maxHead, ICollectionFieldListManager cflm )
        {
            Int32 eleId = PumpDefinitionManager.DomainDataSet.ScenarioManager.ActiveScenarioID;
            IScenario current = (IScenario)PumpDefinitionManager.DomainDataSet.ScenarioManager.Element( eleId );
            Int32 calcId = current.CalculationOptionsID( current.GetActiveNumericalEngineTypeName( "HmiScenarioResultRecord" ) );
            ICalculationOptionsManager calcManager = PumpDefinitionManager.DomainDataSet.ScenarioManager.CalculationOptionsManager( current.GetActiveNumericalEngineTypeName( "HmiScenarioResultRecord" ) );
            if ( calcManager.Exists( calcId ) )
            {
                ICalculationOptions calculationOptions = (ICalculationOptions)calcManager.Element( calcId );
                // Unlike the other overload, no point-count check comes before the fit here.
                if ( GetShouldCurveFit( id, calculationOptions ) )
                {
                    if ( CurveFitMultiplePointCurve() )
                    {
                        SetHasCoefficients( true );
                        // Samples the fitted curve between the requested heads; e.g. minHead 20,
                        // maxHead 100 and NumberOfPoints 8 give an increment of 10.
                        return ComputeGenericPumpCurve( minHead, maxHead, ( maxHead - minHead ) / NumberOfPoints, NumberOfPoints, invert );
                    }
                }
                else
                {
                    return ComputeMultiPointsPumpCurve( minHead, maxHead, ( maxHead - minHead ) / NumberOfPoints, NumberOfPoints, invert );
                }
            }
            SetHasCoefficients( false );
            return false;
        }

        private bool ComputeMultiPointsPumpCurve( double minHead, double maxHead, double increment, int count, bool invert )
        {
            // Steps head down from maxHead toward minHead by a fixed increment and linearly
            // interpolates a flow for each head from the stored points. It always returns true.
            FlowField = new PumpDefinitionFlowGraphField( count );
            HeadField = new PumpDefinitionHeadGraphField( count );
            ArrayList headList = new ArrayList( count + 1 );
            ArrayList flowList = new ArrayList( count + 1 );
            int i = 1;

            double currentHead = maxHead;
            Double currentFlow = 0;
            Double q = 0;

            // Sorts by ascending head, carrying Flows along, so the heads serve as interpolation
            // x-values. This leaves the member arrays in head order for later calls.
            Array.Sort( Heads, Flows );

            // For example, minHead 0, maxHead 100 and increment 25 give heads 100, 75, 50, 25 and
            // 0, which is count + 1 points when the steps land exactly on minHead.
            while ( currentHead >= minHead )
            {
                headList.Add( currentHead );

                Interpolator.Linear( Heads, Flows, currentHead, ref currentFlow, ref q );
                flowList.Add( currentFlow );

                currentHead -= increment;
                i++;
            }

            // When the loop stopped with exactly NumberOfPoints heads, as floating-point steps can
            // overshoot minHead, minHead itself is appended, provided the last head taken was
            // above zero.
            if ( ( currentHead + increment > 0 ) && ( headList.Count == NumberOfPoints ) )
            {
                headList.Add( minHead );

                Interpolator.Linear( Heads, Flows, minHead, ref currentFlow, ref q );
                flowList.Add( currentFlow );
            }

            // Caps the output at count + 1 points by dropping the last one.
            if ( headList.Count > ( count + 1 ) )
            {
                headList.RemoveAt( headList.Count - 1 );
                flowList.RemoveAt( flowList.Count - 1 );
            }

            // Get rid of NaNs -- something that can happen when the head is beyond the data range
            int pos = headList.IndexOf( Double.NaN );
            // ArrayList.IndexOf compares with Equals, which treats NaN as equal to NaN, so these
            // searches find NaN entries that == would miss.
            while ( pos > -1 )
            {
                headList[pos] = 0.0;
                pos = headList.IndexOf( Double.NaN );
            }

            pos = flowList.IndexOf( Double.NaN );
            while ( pos > -1 )
            {
                flowList[pos] = 0.0;
                pos = flowList.IndexOf( Double.NaN );
            }

            // Invert if necessary, reverse is simpler than iterating through the entire thing
            if ( invert )
            {
                headList.Reverse();
                flowList.Reverse();
            }

            i = 0;
            for ( ; i < headList.Count; i++ )
            {
                HeadField.SetValue( i, headList[i] );
                FlowField.SetValue( i, flowList[i] );
            }

            // ToArray(typeof(double)) needs every element to be a boxed double, which holds
            // because only doubles are added above.
            HeadField.SetValues( SetValuesOperation.SendEvent, (double[])headList.ToArray( typeof( double) ) );
            FlowField.SetValues( SetValuesOperation.SendEvent, (double[])flowList.ToArray( typeof( double ) ) );
            return true;
        }

        protected override void ComputeACoefficient()
        {

        }

        protected override void ComputeBCoefficient()
        {

        }

        protected override void ComputeCCoefficient()
        {

        }

        protected override double ComputeMaximumFlow( int id )
        {
            // CheckResults requires both graph fields to hold non-empty arrays of equal length;
            // otherwise the maximum flow is 0.
            if ( !CheckResults( id ) )
            {
                return 0.0;
            }

            Int32 eleId = PumpDefinitionManager.DomainDataSet.ScenarioManager.ActiveScenarioID;
            IScenario current = (IScenario)PumpDefinitionManager.DomainDataSet.ScenarioManager.Element( eleId );
            Int32 calcId = current.CalculationOptionsID( current.GetActiveNumericalEngineTypeName( "HmiScenarioResultRecord" ) );
            ICalculationOptionsManager calcManager = PumpDefinitionManager.DomainDataSet.ScenarioManager.CalculationOptionsManager( current.GetActiveNumericalEngineTypeName( "HmiScenarioResultRecord" ) );
            IField pumpGraphMethod = PumpDefinitionManager.SupportElementField( "PumpEfficiencyType" );

            PumpEfficiencyTypeEnum pumpGraphMethodValue = (PumpEfficiencyTypeEnum)pumpGraphMethod.GetValue( id );
            // A best-efficiency-point definition may carry a user-defined maximum flow. A false
            // CheckIfBestEfficiency forces the non-BEP path.
            Boolean isBEPComputed = pumpGraphMethodValue == PumpEfficiencyTypeEnum.BestEfficiencyPointType;

            IField hasUserDefinedMaxFlowField = PumpDefinitionManager.SupportElementField( "IdahoPumpDefinition_HasUserDefinedBestEfficiencyMaxFlow" );
            IUnitizedField maxFlowField = (IUnitizedField)PumpDefinitionManager.SupportElementField( "IdahoPumpDefinition_UserDefinedBestEfficiencyMaxFlow" );
            // The unit is set before any read so the user-defined maximum comes back in cubic feet
            // per second.
            maxFlowField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

            if ( !CheckIfBestEfficiency )
            {
                isBEPComputed = false;
            }

            if ( calcManager.Exists( calcId ) )
            {
                ICalculationOptions calculationOptions = (ICalculationOptions)calcManager.Element( calcId );
                if ( GetShouldCurveFit( id, calculationOptions ) )
                {
                    // For a fitted curve, the maximum is the last flow written to FlowField,
                    // unless a BEP definition supplies its own maximum flow.
                    if ( ( !isBEPComputed ) || ( isBEPComputed && !(bool) hasUserDefinedMaxFlowField.GetValue( id ) ) )
                    {
                        return FlowField.GetFlow()[FlowField.GetFlow().Length - 1];
                    }
                    else if ( isBEPComputed && (bool)hasUserDefinedMaxFlowField.GetValue( id ) )
                    {
                        return maxFlowField.GetDoubleValue( id );
                    }
                }
                else
                {
                    // For raw points, the largest flow is taken from a sorted copy so the paired
                    // order of Heads and Flows is left undisturbed. An empty array gives 0.
                    double[] copyOfFlows = new double[Flows.Length];
                    Array.Copy( Flows, 0, copyOfFlows, 0, Flows.Length );
                    Array.Sort( copyOfFlows );
                    return ( copyOfFlows.Length > 0 ? copyOfFlows[copyOfFlows.Length - 1] : 0.0 );
                }
            }
            return 0.0;
        }

        protected override bool IsDataValid
        {
            get
            {
                return m_boolIsDataValid;
            }
        }

        private bool GetShouldCurveFit( int pumpDefinitionId, ICalculationOptions calculationOptions )
        {
            // Returns true when the curve should be fitted rather than interpolated, decided by
            // data set type, engine compatibility and the interpolation flag.
            bool shouldCurveFit = false;
            if ( GetIsIdaho() )
            {
                IField idahoMultipointInterpolationField = calculationOptions.CalculationOptionsField( "EpaNetEngine_UseMultiPointPumpInterpolation" );
                bool usesMultiPointInterpolation = (bool)idahoMultipointInterpolationField.GetValue( calculationOptions.Id );

                // In this mode the flag is ignored and the row count decides: 3 PumpCurve rows are
                // fitted, while 4 or more are interpolated.
                if ( IsInEpanetCompatibleMode( pumpDefinitionId, calculationOptions ) )
                {
                    IField pumpCurveField = PumpDefinitionManager.SupportElementField( "PumpCurve" );
                    ICollectionFieldListManager pumpCurveManager = (ICollectionFieldListManager)pumpCurveField.GetValue( pumpDefinitionId );
                    Int32 pumpCurveCount = pumpCurveManager.Count;
                    if ( pumpCurveCount <= 3 )
                    {
                        shouldCurveFit = true;
                    }
                    else
                    {
                        shouldCurveFit = false;
                    }
                }
                else
                {
                    // Outside that mode, the curve is fitted exactly when multi-point
                    // interpolation is switched off.
                    shouldCurveFit = !usesMultiPointInterpolation;
                }
            }
            else
            {
                IField interpolationChoiceField = calculationOptions.CalculationOptionsField( "PressureEngine_UseMultiPointPumpInterpolation" );
                // For other data sets, the pressure engine flag decides the same way: false means
                // fit.
                shouldCurveFit = !(bool)interpolationChoiceField.GetValue( calculationOptions.Id );
            }
            return shouldCurveFit;
        }

        private bool IsInEpanetCompatibleMode( int pumpDefinitionId, ICalculationOptions calculationOptions )
        {
            // Returns true only for the V8iSS1 and V8iSS2 compatibility values. The two EPANET2
            // values, any other value and non-Idaho data sets all give false.
            if ( GetIsIdaho() )
            {
                IField engineCompatibilityField = calculationOptions.CalculationOptionsField( "EngineCompatibility" );
                EpaNetEngine_EngineCompatibilityEnum engineCompatibility = (EpaNetEngine_EngineCompatibilityEnum)engineCompatibilityField.GetValue( calculationOptions.Id );
                switch ( engineCompatibility )
                {
                    case EpaNetEngine_EngineCompatibilityEnum.EPANET2_12:
                    case EpaNetEngine_EngineCompatibilityEnum.EPANET2_10:
                        return false;
                    case EpaNetEngine_EngineCompatibilityEnum.V8iSS2:
                    case EpaNetEngine_EngineCompatibilityEnum.V8iSS1:
                        return true;
                }
            }
            return false;
        }
        private bool GetIsIdaho()
        {
            // A data set counts as Idaho when its type name contains "Idaho".
            return PumpDefinitionManager.DomainDataSet.DomainDataSetType().Name.Contains( "Idaho" );
        }

        private Boolean CheckResults( Int32 id )
        {
            // Returns false when either graph field or its array is missing, when the flow array
            // is empty, or when the head and flow arrays differ in length.
            if ( FlowField == null )
            {
                return false;
            }
            else
            {
                if ( ( FlowField != null ) && ( FlowField.GetFlow() == null ) )
                {
                    return false;
                }
                else
                {
                    if ( ( FlowField != null ) && ( FlowField.GetFlow() != null ) && ( FlowField.GetFlow().Length == 0 ) )
                    {
                        return false;
                    }
                }
            }
            if ( HeadField == null )
            {
                return false;
            }
            else
            {
                if ( ( HeadField != null ) && ( HeadField.GetHead() == null ) )
                {
                    return false;
                }
                else
                {
                    if ( ( HeadField == null ) && ( HeadField.GetHead() != null ) && ( HeadField.GetHead().Length == 0 ) )
                    {
                        return false;
                    }
                }
            }

            if ( ( HeadField != null ) && ( FlowField != null ) && ( ( HeadField.GetHead() ).Length != ( FlowField.GetFlow() ).Length ) )
            {
                return false;
            }

            return true;
        }

        private Boolean IsMaximumHeadAtMinimumFlow()
        {
            // After the flow sort, the minimum flow sits at index 0, so this asks whether the
            // highest head, first occurrence, is also at index 0.
            return ( IndexOfMaxHead() == IndexOfMinFlow() );
        }

        private Double[] ComputeEstimatedCoefficientsTypical()
        {
            // Integer division picks the middle point; e.g. 5 points give index 2.
            Int32 midpoint = Convert.ToInt32( Flows.Length / 2 );
            // A is the shutoff head plus 1e-06, which keeps A − Heads[i] non-zero when a head
            // equals Heads[0].
            Double estimatedA = Heads[0] + 1e-06;

            Int32 last = Heads.Length - 1;
            Int32 lastFlow = Flows.Length - 1;

            // From (A − H_last)/(A − H_mid) = (Q_last/Q_mid)^C, C is the ratio of the two
            // logarithms. For example, Flows {0,1,2} with Heads {100,90,60} give log10(4)/log10(2)
            // = 2, then B = 10/1² = 10, so H = 100 − 10·Q² passes through all three points.
            Double num = ( estimatedA - Heads[last] ) / ( estimatedA - Heads[midpoint] );
            Double numLog = Math.Log10( num );

            Double den = Flows[lastFlow] / Flows[midpoint];
            Double denLog = Math.Log10( den );

            Double estimatedC;
            try
            {
                estimatedC = numLog / denLog;
            }
            catch
            {
                estimatedC = 2.0;
            }

            num = estimatedA - Heads[midpoint];
            den = Math.Pow( Flows[midpoint], estimatedC );

            Double estimatedB;
            try
            {
                estimatedB = num / den;
            }
            catch
            {
                estimatedB = 1.0;
            }
            
            return new Double[] { estimatedA, estimatedB, estimatedC };
        }

        private Double[] ComputeEstimatedCoefficientsATypical()
        {
            Int32 midpoint;

            if ( Flows.Length % 2 == 0 )
            {
                // Division binds before subtraction, so only the peak index is halved. For
                // example, 5 points with the peak at index 2 give 5 − 1 − 1 − 1 = 2 after the
                // odd-length adjustment.
                midpoint = Convert.ToInt32( Flows.Length - 1 - IndexOfMaxHead() / 2 );
            }
            else
            {
                midpoint = Convert.ToInt32( Flows.Length - 1 - IndexOfMaxHead() / 2 ) - 1;
            }

            Int32 last = Heads.Length - 1;
            Int32 lastFlow = Flows.Length - 1;

            // When the peak is not at the lowest flow, A starts halfway between the first head and
            // the peak head.
            Double estimatedA = ( Heads[0] + Heads[IndexOfMaxHead()] ) / 2.0 + 1e-06;
            Double estimatedB;
            Double estimatedC;

            try
            {
                Double num = ( estimatedA - Heads[last] ) / ( estimatedA - Heads[midpoint] );
                Double numLog = Math.Log10( num );

                Double den = Flows[lastFlow] / Flows[midpoint];
                Double denLog = Math.Log10( den );

                estimatedC = numLog / denLog;
            }
            catch
            {
                estimatedC = 2.0;
            }

            // A NaN C arises when midpoint equals the last index, e.g. 4 points with the peak at
            // index 1 give midpoint 3 and 0/0; C then falls back to 2, and a NaN B falls back to
            // 1.
            if ( Double.IsNaN( estimatedC ) )
            {
                estimatedC = 2.0;
            }

            try
            {
                estimatedB = ( estimatedA - Heads[midpoint] ) / Math.Pow( Flows[midpoint], estimatedC );
            }

            catch
            {
                estimatedB = 1.0;
            }
            if ( Double.IsNaN( estimatedB ) )
            {
                estimatedB = 1.0;
            }

            return new Double[] { estimatedA, estimatedB, estimatedC };
        }

        private Int32 IndexOfMinFlow()
        {
            // Returns the first index of the smallest flow, or 0 for an empty array.
            Double value = Double.MaxValue;
            Int32 pos = 0;

            for ( Int32 i = 0; i < Flows.Length; i++ )
            {
                if ( Flows[i] < value )
                {
                    pos = i;
                    value = Flows[i];
                }
            }

            return pos;
        }

        private Int32 IndexOfMaxHead()
        {
            // Returns the first index of the largest head, or 0 for an empty array; later equal
            // heads do not replace it.
            Double value = Double.MinValue;
            Int32 pos = 0;

            for ( Int32 i = 0; i < Heads.Length; i++ )
            {
                if ( Heads[i] > value )
                {
                    pos = i;
                    value = Heads[i];
                }
            }

            return pos;
        }

        private Boolean CurveFitMultiplePointCurve()
        {
            // Fits heads against flows with Levenberg–Marquardt, using PumpFittingFunction as the
            // model and a mask of three true flags, one per coefficient.
            bool success = false;
            try
            {
                LevenbergMarquardtMethod.FittingFunction function = new LevenbergMarquardtMethod.FittingFunction( PumpFittingFunction );
                bool[] param = new bool[] { true, true, true };
                // The guesses are stored before fitting so that iA, iB and iC reflect this attempt
                // even if the fit fails.
                double[] guess = ComputeMultiplePointEstimatedCoefficients();
                m_doubleia = guess[0];
                m_doubleib = guess[1];
                m_doubleic = guess[2];
                LevenbergMarquardtMethod curveFit = new LevenbergMarquardtMethod( Flows, Heads, guess, param, function );
                curveFit.Fit();
                // The fit counts as successful only when it finished in fewer than 500 iterations.
                // On failure or on an exception, a, b and c keep their previous values and
                // ErrorMessage is set.
                success = curveFit.Iterations < 500;
                if ( success )
                {
                    a = curveFit.Coefficients[0];
                    b = curveFit.Coefficients[1];
                    c = curveFit.Coefficients[2];
                }
                else
                {
                    ErrorMessage = TextManager.Current["MultipointPumpDefinition_CurveFitFailed"];
                }
            }

            catch
            {
                success = false;
                ErrorMessage = TextManager.Current["MultipointPumpDefinition_CurveFitFailed"];
            }

            return success;
        }

        private Double[] ComputeMultiplePointEstimatedCoefficients()
        {
            // Chooses the estimator from where the peak head lies relative to the lowest flow.
            if ( IsMaximumHeadAtMinimumFlow() )
            {
                return ComputeEstimatedCoefficientsTypical();
            }
            else
            {
                return ComputeEstimatedCoefficientsATypical();
            }
        }

        private void PumpFittingFunction( double adoubleX, double[] argdoubleA, ref double adoubleY, double[] argdoubleDyDa )
        {
            // Evaluates the model H = A − B·Q^C at x and fills its partial derivatives with
            // respect to A, B and C.
            adoubleY = 0.0;

            double temp = -Math.Pow( adoubleX, argdoubleA[2] );
            double temp2 = argdoubleA[1] * temp;

            adoubleY = argdoubleA[0] + temp2;

            argdoubleDyDa[0] = 1;
            argdoubleDyDa[1] = temp;
            // The derivative with respect to C is −B·x^C·ln x; at x = 0 the logarithm is
            // undefined, so 0 is used.
            argdoubleDyDa[2] = ( adoubleX == 0.0 ? 0 : temp2 * Math.Log( adoubleX ) );
        }

        private double ComputeSlope( double y2, double y1, double x2, double x1 )
        {
            return ( y2 - y1 ) / ( x2 - x1 );
        }

        private bool CheckIfBestEfficiency
        {
            get
            {
                return m_boolCheckIfBestEfficiency;
            }
            set
            {
                m_boolCheckIfBestEfficiency = value;
            }
        }

        #endregion


    }
}

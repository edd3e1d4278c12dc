/*
 * Reads catchment data for the hydrologic alternative and turns it into per-node loading inputs
 * for the solver. Active catchments are first grouped by the node they drain to. Each catchment's
 * area, runoff coefficient, time of concentration and fixed inflow are then read into a
 * GVFCatchment. The coefficient is scaled by a return-period frequency factor and, when the option
 * calls for it, capped at 1.0. Per node, the code records the area-weighted coefficient, total
 * area and largest Tc. Validation notifications are raised throughout, and the isValidating flag
 * decides whether a catchment with an invalid runoff method is skipped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Calculations.HandH.Loading.Support.Common.TimeOfConcentration;
using Syrofen.Calculations.HHSolver.Domain.Common.Hydrology;
using Syrofen.Calculations.StormSewer.Validation;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.StormDerivedEngine;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Hydraulics;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using StandardValidationLibrary = Syrofen.Calculations.StormSewer.Validation.StandardValidationLibrary;
using Syrofen.Calculations.Melrevik.Validation;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Calculations.Melrevik
{
	/// <summary>
	/// Reader for catchment elements that builds on the Melrevik reader base, using its
	/// EngineInput, EngineDataReader and Scenario to reach domain data, calculation options and
	/// rainfall data.
	/// </summary>
	public class CatchmentDataReader : MelrevikElementDataReaderBase
	{
		/// <summary>
		/// Runoff method value handled in its own branch. Its coefficient comes from the
		/// Hydrologic_Cv field or from subarea Cv values, multiplied by Cr and the frequency
		/// factor, rather than from the rational C field.
		/// </summary>
		private const int UKModifiedRationalRunoffMethodType = 1005;

		/// <summary>
		/// Backing fields for the lazily created properties at the end of the class. Each stays
		/// null until its property is first read and is reused after that.
		/// </summary>
		private IDomainElementManager m_catchmentManager;
		private CatchmentValidation m_catchmentValidation;
		private IField m_outflowNodeField;
		private IField m_isActiveField;
		private IField m_areaField;
		private IField m_scaledAreaField;
		private IField m_compositeCField;
		private IField m_useScaledAreaField;
		/// <summary>
		/// Kept only so that the EngineTypeName property can return it.
		/// </summary>
		private string m_engineTypeName;

		/// <summary>
		/// Stores the engine type name; the reader and input objects are handed to the base class.
		/// </summary>
		public CatchmentDataReader( MelrevikEngineDataReader engineDataReader, INumericalEngineInput engineInput, string engineTypeName ) : base( engineDataReader, engineInput )
		{
			m_engineTypeName = engineTypeName;
		}

		/// <summary>
		/// Fills every out map keyed by outflow node id and collects one GVFCatchment per processed
		/// catchment in catchmentList. Each node is handled in turn: its catchments are read one by
		/// one, their C×A products and areas are summed, and their largest Tc is kept. The node's
		/// composite C is then derived from those sums. isValidating is passed to every
		/// notification call and also decides whether catchments with an unsupported runoff method
		/// are skipped.
		/// </summary>
		public virtual void CreateNodeIdCAreaMapAndTcMap( out ArrayList catchmentList, out IDictionary nodeIdCMap, out IDictionary nodeIdAreaMap, out IDictionary nodeIdTcMap, out IDictionary nodeIdRunoffMethodTypeMap, out IDictionary nodeIdInletMaximumRationalFlowMap, out IDictionary nodeIdCatchmentListMap, bool isValidating )
		{
			// nodeIdCatchmentListMap is not created here; it is assigned from
			// GetNodeIdCatchmentIdListMap below.
			nodeIdCMap = new Hashtable();
			nodeIdAreaMap = new Hashtable();
			nodeIdTcMap = new Hashtable();
			nodeIdRunoffMethodTypeMap = new Hashtable();
			nodeIdInletMaximumRationalFlowMap = new Hashtable();
			catchmentList = new ArrayList();

			// These outflow node values feed GVFCatchment.DischargingNodeID. The grouping of
			// catchments by node uses the reader values read from the reader a few lines down.
			IField modelingElementOutflowNodeField = EngineInput.DomainDataSet.FieldManager.DomainElementField( "Hydrologic_OutflowNode", (int)AlternativeType.HydrologicAlternative, (int)DomainElementType.CatchmentElementManager );
			IDictionary outflowNodeIdDic = modelingElementOutflowNodeField.GetValues();

			IField modelingElementLabelField = EngineInput.DomainDataSet.FieldManager.ModelingElementField( "Label", ModelingElementType.DomainElement, (int)DomainElementType.CatchmentElementManager );
			IDictionary labelDic = modelingElementLabelField.GetValues();

            // Area is requested in acres, so each area, sum and peak flow that follows is in
            // acres.
            IFieldCollectionDataReader melrevikDataReader = EngineInput.GetDomainElementDataReader( "Hydrologic", "Catchment", new string[] { "Hydrologic_OutflowNode", "Hydrologic_Area", "Hydrologic_UseScaledArea" } );

            IDictionary outflowNodeIdReaderDic = melrevikDataReader.GetValues( "Hydrologic_OutflowNode" );
            IDictionary areaDic = melrevikDataReader.GetValues( "Hydrologic_Area", UnitConversionManager.UnitIndex.Acres );
            IDictionary useScaledAreaDic = melrevikDataReader.GetValues( "Hydrologic_UseScaledArea" );


            IFieldCollectionDataReader useScaledAreaMelrevikDataReader = EngineInput.GetDomainElementDataReader( "Hydrologic", "Catchment", new string[] { RationalCCoefficientString, "AreaDefinitionType" } );
            // Holds each catchment's computed Tc so that the partial-area loop further down can
            // read it again without recomputing it.
            IDictionary tcDataListDic = new HmIDToDoubleHashtable();
            IDictionary rationalCoefficientDic = useScaledAreaMelrevikDataReader.GetValues( RationalCCoefficientString );
            IDictionary rationalUKCCoefficientDic = useScaledAreaMelrevikDataReader.GetValues( "Hydrologic_Cv" );
            IDictionary areaDefinitionDic = useScaledAreaMelrevikDataReader.GetValues( "AreaDefinitionType" );

            ( (IUnitizedField)ScaledAreaField ).WorkingUnitIndex = UnitConversionManager.UnitIndex.Acres;
            // The working unit is set to acres first so that scaled areas match the unscaled areas
            // read above.
            IDictionary scaledAreaDic = ScaledAreaField.GetValues();

            IDictionary isActiveDic = IsActiveField.GetValues();

            HmIDCollection catchmentIds = CatchmentManager.ElementIDs();

            // Only active catchments whose outflow node is set, and is not the catchment itself,
            // appear in this map.
            nodeIdCatchmentListMap = GetNodeIdCatchmentIdListMap( catchmentIds, outflowNodeIdReaderDic, isActiveDic, isValidating );
            IField runoffMethodTypeEnumField = EngineInput.DomainDataSet.FieldManager.DomainElementField( "RunoffMethodType", "Hydrologic", "Catchment" );
            IDictionary runoffMethodTypeEnumDic = runoffMethodTypeEnumField.GetValues();


            // Minimum Tc is read in minutes, the same unit that TcDataListReader.Compute is asked
            // for below.
            double minTc = GetMinTc( UnitConversionManager.UnitIndex.Minutes );
            double returnEvent = EngineDataReader.RainfallDataReader.ReturnEvent;
            bool restrictFrequencyFactor = false;
            // Declared outside the node loop, so the coefficient-above-one warning or caution is
            // raised at most once per call across all nodes.
            bool didRestrictFrequencyFactor = false;
            // Sets restrictFrequencyFactor through the ref parameter before any other use of the
            // option table.
            double frequencyFactor = GetFrequencyFactorGivenReturnEvent( returnEvent, ref restrictFrequencyFactor, isValidating );

            Syrofen.Calculations.HandH.Loading.Support.Common.TimeOfConcentration.TimeOfConcentrationValidater tcValidater =
                new TimeOfConcentrationValidater( EngineInput.DomainDataSet );
            int alternativeId = Scenario.AlternativeID( "Hydrologic" );

            IDictionaryEnumerator catchmentIdNodeIdEnumerator = nodeIdCatchmentListMap.GetEnumerator();
            while ( catchmentIdNodeIdEnumerator.MoveNext() )
            {
                int nodeId = (int)catchmentIdNodeIdEnumerator.Key;

                IList catchmentIdList = (IList)catchmentIdNodeIdEnumerator.Value;
                // Per-node accumulators. restrictedModRational is reset for each node, but once
                // set it stays true for the rest of that node's catchments.
                double catchmentTc = 0;
                double totalCA = 0;
                double compositeC;
                double totalArea = 0;
                bool restrictedModRational = false;

                for ( int catchmentIdIndex = 0; catchmentIdIndex < catchmentIdList.Count; catchmentIdIndex++ )
                {
                    int catchmentId = (int)catchmentIdList[catchmentIdIndex];
                    double catchmentArea;

                    // The Tc data is validated and computed the first time a catchment is met, and
                    // the result is stored for later reads.
                    if ( !tcDataListDic.Contains( catchmentId ) )
                    {
                        List<IUserNotification> tcNotifications =
                                                    (List<IUserNotification>)tcValidater.Validate( catchmentId, alternativeId, "TcDataList" );
                        CatchmentValidation.CreateUserNotification( tcNotifications.ToArray(), isValidating );

                        tcDataListDic.Add( catchmentId, TcDataListReader.Compute( catchmentId, EngineInput.DomainDataSet, EngineDataReader.IDFRainfall, UnitConversionManager.UnitIndex.Minutes ) );
                    }

                    GVFCatchment gvfCatchment = new GVFCatchment();

                    // Catchments whose runoff method is neither rational nor the UK type are
                    // reported. Modified rational gets a warning, and any other method gets an
                    // error. In validation mode the catchment is skipped. Otherwise it falls
                    // through and is computed with the rational coefficient.
                    if ( (RunoffMethodTypeEnum)runoffMethodTypeEnumDic[ catchmentId ] != RunoffMethodTypeEnum.RationalMethodType && (int)(RunoffMethodTypeEnum)runoffMethodTypeEnumDic[ catchmentId ] != UKModifiedRationalRunoffMethodType )
                    {
                        IEnumeratedField enumeratedField = (IEnumeratedField)runoffMethodTypeEnumField;
                        string activeProductFilterKey = EngineInput.DomainDataSet.DomainDataSetType().ActiveProductFilter;
                        if ( (RunoffMethodTypeEnum)runoffMethodTypeEnumDic[ catchmentId ] == RunoffMethodTypeEnum.ModifiedRationalMethodType )
                        {
                            CatchmentValidation.CreateUserNotification( NotificationLevel.Warning, catchmentId, "STMCModifiedRationalTreatedAsRational", string.Empty, new object[0], isValidating, new Unit[0], new string[0] );
                            if ( isValidating )
                                continue;
                        }
                        else
                        {
                            // The active product filter is cleared so that every enumerated member
                            // can be searched for the stored value. The finally block puts the
                            // filter back even when the search throws.
                            EngineInput.DomainDataSet.DomainDataSetType().ActiveProductFilter = null;
                            try
                            {
                                IEnumeratedMember[] members = enumeratedField.GetEnumeratedMembers();
                                IEnumeratedMember member = null;
                                // Looks up the member whose value matches the stored method so
                                // that the error can name it. If no member matches, the unnamed
                                // message is used.
                                for ( int i = 0; i < members.Length; i++ )
                                {
                                    if ( members[ i ].EnumerationValue == (int)runoffMethodTypeEnumDic[ catchmentId ] )
                                    {
                                        member = members[ i ];
                                        break;
                                    }
                                }
                                if ( member != null )
                                {
                                    CatchmentValidation.CreateUserNotification( NotificationLevel.Error, catchmentId, "STMCInvalidRunoffMethodWithParam", string.Empty, new object[] { member.Label }, isValidating, new Unit[] { Unit.None }, new string[] { string.Empty } );
                                }
                                else
                                {
                                    CatchmentValidation.CreateUserNotification( NotificationLevel.Error, catchmentId, "STMCInvalidRunoffMethod", string.Empty, new object[0], isValidating, new Unit[0], new string[0] );

                                }
                                // Continuing from inside the try still runs the finally block, so
                                // the filter is restored before the next catchment.
                                if ( isValidating )
                                    continue;
                            }
                            finally
                            {
                                EngineInput.DomainDataSet.DomainDataSetType().ActiveProductFilter = activeProductFilterKey;
                            }
                        }
                    }

                    // The scaled geometric area replaces the entered area when the catchment is
                    // set to use scaled area.
                    if ( (bool)useScaledAreaDic[ catchmentId ] )
                    {
                        catchmentArea = (double)scaledAreaDic[ catchmentId ];
                    }
                    else
                    {
                        catchmentArea = (double)areaDic[ catchmentId ];
                    }

                    // A negative area only raises an error; the value is still used in the sums
                    // below.
                    if ( catchmentArea < -SMALLVALUE )
                    {
                        string strWarningNegative = TextManager.Current[ "CatchmentArea" ];
                        CatchmentValidation.CreateValueNegativeNotification( NotificationLevel.Error, catchmentId, strWarningNegative, isValidating );
                    }

                    gvfCatchment.HmiID = catchmentId;
                    gvfCatchment.Area = catchmentArea;
                    gvfCatchment.Label = (string)labelDic[ gvfCatchment.HmiID ];
                    gvfCatchment.DischargingNodeID = (int)outflowNodeIdDic[ gvfCatchment.HmiID ];
                    compositeC = 0;

                    // Rational C from the catchment field is the default. An Advanced area
                    // definition replaces it with the composite built from the subarea table.
                    if ( rationalCoefficientDic.Contains( catchmentId ) )
                    {
                        compositeC = (double)rationalCoefficientDic[ catchmentId ];
                    }

                    if ( areaDefinitionDic.Contains( catchmentId ) )
                    {
                        AreaDefinitionTypeEnum areaDefinitionType = (AreaDefinitionTypeEnum)areaDefinitionDic[ catchmentId ];
                        if ( areaDefinitionType == AreaDefinitionTypeEnum.Advanced )
                        {
                            compositeC = GetCompositeC( catchmentId, catchmentArea, isValidating );
                        }
                    }

                    if ( (int)(RunoffMethodTypeEnum)runoffMethodTypeEnumDic[ catchmentId ] == UKModifiedRationalRunoffMethodType )
                    {
                        // For the UK type, Cv replaces the rational C. With an Advanced area
                        // definition, Cv is rebuilt from the subareas.
                        double userSpecifiedRunoffCoefficient = (double)rationalUKCCoefficientDic[ catchmentId ];
                        if ( areaDefinitionDic.Contains( catchmentId ) )
                        {
                            AreaDefinitionTypeEnum areaDefinitionType = (AreaDefinitionTypeEnum)areaDefinitionDic[ catchmentId ];
                            if ( areaDefinitionType == AreaDefinitionTypeEnum.Advanced )
                            {
                                userSpecifiedRunoffCoefficient = GetCompositeCv( catchmentId, catchmentArea, isValidating );
                            }
                        }

                        if ( userSpecifiedRunoffCoefficient < SMALLVALUE )
                        {
                            string strWarningUKC = TextManager.Current[ "Hydrologic_Cv" ];
                            CatchmentValidation.CreateValueZeroOrNegativeNotification( NotificationLevel.Error, catchmentId, strWarningUKC, isValidating );
                        }

                        double Cr = EngineDataReader.CalculationOptionDataReader.GetCrCoefficient( isValidating );
                        // Example: Cv 0.75, Cr 1.3 and factor 1.1 give 1.0725. When restriction is
                        // on, this becomes 1.0 and restrictedModRational is set.
                        double modifiedRationalBeforeFrequencyFactor = userSpecifiedRunoffCoefficient * Cr * frequencyFactor;
                        if ( restrictFrequencyFactor )
                            if ( modifiedRationalBeforeFrequencyFactor > 1.0 )
                            {
                                restrictedModRational = true;
                                modifiedRationalBeforeFrequencyFactor = 1.0;
                            }
                        // totalCA accumulates over every catchment on the node, while this
                        // catchment's own coefficient is the applied coefficient.
                        totalCA += modifiedRationalBeforeFrequencyFactor * catchmentArea;
                        compositeC = modifiedRationalBeforeFrequencyFactor;
                        gvfCatchment.ModRationalUKC = compositeC;
                    }
                    else
                    {
                        // Example: C 0.9 with factor 1.25 gives 1.125. This is capped to 1.0 when
                        // restriction is on. Otherwise it is kept and the greater-than-one warning
                        // below fires.
                        compositeC = ( compositeC ) * frequencyFactor;
                        if ( restrictFrequencyFactor )
                            if ( compositeC > 1.0 )
                            {
                                restrictedModRational = true;
                                compositeC = 1.0;
                            }
                        totalCA += compositeC * catchmentArea;
                    }
                    // Total area counts every catchment on the node, including ones flagged above
                    // with a negative area.
                    totalArea += catchmentArea;

                    double tc = (double)tcDataListDic[ catchmentId ];
                    // Tc is checked against the rainfall data's maximum duration only when the
                    // rainfall reader asks for Tc validation.
                    if ( EngineDataReader.RainfallDataReader.NeedToValidateTc )
                    {
                        if ( tc > EngineDataReader.RainfallDataReader.MaximumDuration )
                        {
                            CatchmentValidation.CreateUserNotification( NotificationLevel.Warning, catchmentId, MessageKeys.STMCatchmentTcCanNotBeLargerThanMaxDuration.ToString(), isValidating );
                        }
                    }

                    // These checks run on the final coefficient after the frequency factor and any
                    // cap. A negative value is an error and a near-zero value is a warning. A
                    // value above one warns only when it was not capped. A capped value raises a
                    // caution. The last two share didRestrictFrequencyFactor, so only the first of
                    // them is reported.
                    if ( compositeC < -SMALLVALUE )
                    {
                        string strWarningNegative = TextManager.Current[ "RationalMethodType_RationalCCoefficient" ];
                        if ( (int)(RunoffMethodTypeEnum)runoffMethodTypeEnumDic[ catchmentId ] == UKModifiedRationalRunoffMethodType )
                            strWarningNegative = TextManager.Current[ "Hydrologic_Cv" ];
                        CatchmentValidation.CreateValueNegativeNotification( NotificationLevel.Error, catchmentId, strWarningNegative, isValidating );
                    }
                    else if ( compositeC < SMALLVALUE )
                    {
                        string strWarningZero = TextManager.Current[ "RationalMethodType_RationalCCoefficient" ];
                        if ( (int)(RunoffMethodTypeEnum)runoffMethodTypeEnumDic[ catchmentId ] == UKModifiedRationalRunoffMethodType )
                            strWarningZero = TextManager.Current[ "Hydrologic_Cv" ];
                        CatchmentValidation.CreateValueZeroOrNegativeNotification( NotificationLevel.Warning, catchmentId, strWarningZero, isValidating );
                    }
                    else if ( compositeC > 1 )
                    {
                        if ( !didRestrictFrequencyFactor )
                        {
                            CatchmentValidation.CreateUserNotification( NotificationLevel.Warning, catchmentId, MessageKeys.STMCatchmentRationalCIsGreaterThanOne.ToString(), isValidating );
                            didRestrictFrequencyFactor = true;
                        }
                    }
                    else if ( restrictedModRational )
                    {
                        if ( !didRestrictFrequencyFactor )
                        {
                            CatchmentValidation.CreateUserNotification( NotificationLevel.Caution, catchmentId, MessageKeys.STMCatchmentRationalCWasGreaterThanOne.ToString(), isValidating );
                            didRestrictFrequencyFactor = true;
                        }
                    }
                    // RationalC stores the final coefficient, including the frequency factor and
                    // any cap.
                    gvfCatchment.RationalC = compositeC;
                    gvfCatchment.Tc = tc;

                    // Fixed-load inflows on the catchment, in cubic feet per second, are added to
                    // its local inflow.
                    gvfCatchment.FlowTotalLocalInflowCollection = LoadCatchmentWWFixedFlow( isValidating, gvfCatchment.HmiID );
                    gvfCatchment.FlowLocalIn += gvfCatchment.FlowTotalLocalInflowCollection;
                                        // The node's Tc is the largest Tc among its catchments.
                                        if (tc > catchmentTc)
                        catchmentTc = tc;

                    {

                        // The minimum Tc check runs only when the calculation option holds a
                        // positive minimum.
                        if ( minTc > SMALLVALUE )
                        {
                            if ( tc < minTc )
                                CatchmentValidation.CreateUserNotification( NotificationLevel.Warning, catchmentId, MessageKeys.STMTcLessThanMinTc.ToString(), isValidating );

                        }
                    }

                    // The catchment is added even after errors when not validating, since only the
                    // runoff-method check skips a catchment.
                    catchmentList.Add( gvfCatchment );

                } // catchment id inner loop
                double nodeC;
                // Area-weighted coefficient. Example: 2 acres at C 0.5 and 3 acres at C 0.8 give
                // totalCA 3.4 and totalArea 5, so nodeC is 0.68. A node with near-zero total area
                // gets 1.0.
                if ( totalArea > SMALLVALUE )
                {
                    nodeC = totalCA / totalArea;
                }
                else
                {
                    nodeC = 1.0;
                }
                // With partial-area correction on, a node fed by more than one catchment also
                // records the largest single-catchment peak flow. That flow is 1.008 × C × A ×
                // i(Tc), where C is the stored rational coefficient without the frequency factor
                // or the subarea composite.
                if ( EngineDataReader.CorrectForPartialAreaEffects && catchmentIdList.Count > 1 )
                {

                    double largestPeakRationalFlow = 0;
                    double largestArea = 0;
                    double largestTc = 0;
                    double largestC = 0;

                    for ( int catchmentListIndex = 0; catchmentListIndex < catchmentIdList.Count; catchmentListIndex++ )
                    {
                        int catchmentId = ( int )catchmentIdList[ catchmentListIndex ];
                        double catchmentArea;
                        if ( ( bool )useScaledAreaDic[ catchmentId ] )
                        {
                            catchmentArea = ( double )scaledAreaDic[ catchmentId ];
                        }
                        else
                        {
                            catchmentArea = ( double )areaDic[ catchmentId ];
                        }

                        double catchmentUKC = (double)rationalCoefficientDic[ catchmentId ];
                        double catchmentTime = (double)tcDataListDic[ catchmentId ];
                        double peakFlow = 1.008 * catchmentUKC * catchmentArea * EngineDataReader.IDFRainfall.ComputeIntensity( catchmentTime );

                        // The first catchment seeds the maximum. Later ones replace it only when
                        // strictly larger, so on a tie the earlier catchment wins.
                        if ( catchmentListIndex == 0 )
                        {
                            largestPeakRationalFlow = peakFlow;
                            largestArea = catchmentArea;
                            largestTc = catchmentTime;
                            largestC = catchmentUKC;
                        }
                        else
                        {
                            if ( peakFlow > largestPeakRationalFlow )
                            {
                                largestPeakRationalFlow = peakFlow;
                                largestArea = catchmentArea;
                                largestTc = catchmentTime;
                                largestC = catchmentUKC;
                            }
                        }
                    }

                    nodeIdInletMaximumRationalFlowMap.Add( nodeId, largestPeakRationalFlow );
                }

                // Each node in the grouping map gets exactly one entry in each map. The runoff
                // method map always receives 0.
                nodeIdCMap.Add( nodeId, nodeC );
                nodeIdAreaMap.Add( nodeId, totalArea );
                nodeIdTcMap.Add( nodeId, catchmentTc );
                nodeIdRunoffMethodTypeMap.Add( nodeId, 0 );

                // Any node with catchments means rainfall data is needed.
                if ( nodeIdCMap.Count > 0 ) EngineDataReader.NeedRainfall = true;

            } // node id outer loop
		}

		/// <summary>
		/// Returns the multiplier applied to runoff coefficients for the current return event.
		/// Whenever the option is off or the table cannot be used, it returns 1.0. The ref flag is
		/// set from the options on every call, whether or not frequency factors are used.
		/// </summary>
		private double GetFrequencyFactorGivenReturnEvent( double returnEvent, ref bool shouldRestrictRunoffCoeffToOne, bool isValidating )
		{
			int calculationOptionsId = Scenario.CalculationOptionsID( "IxsalioProductEngine" );
			ICalculationOptionsManager calculationOptionsManager = EngineInput.DomainDataSet.ScenarioManager.CalculationOptionsManager( "IxsalioProductEngine" );
			IField useFrequencyFactorField = calculationOptionsManager.CalculationOptionsField( "UseFrequencyFactor" );
			IField restrictFrequencyFactorField = calculationOptionsManager.CalculationOptionsField( "RestrictFrequencyFactor" );
			IField frequencyFactorsField = calculationOptionsManager.CalculationOptionsField( "FrequencyFactorsCollection" );
			IField frequencyFactorsCountField = calculationOptionsManager.CalculationOptionsField( "FrequencyFactorsCollectionCount" );

			bool useFrequencyFactor = (bool)useFrequencyFactorField.GetValue( calculationOptionsId );
			// The out flag is the negation of the stored RestrictFrequencyFactor option value.
			shouldRestrictRunoffCoeffToOne = !(bool)restrictFrequencyFactorField.GetValue( calculationOptionsId );
			int count = (int)frequencyFactorsCountField.GetValue( calculationOptionsId );

			if ( useFrequencyFactor )
			{
				ICollectionFieldListManager frequencyFactors = (ICollectionFieldListManager)frequencyFactorsField.GetValue( calculationOptionsId );
				IUnitizedField returnPeriodField = (IUnitizedField)frequencyFactors.Field( "FrequencyFactorsCollection_T" );
				IUnitizedField multiplierField = (IUnitizedField)frequencyFactors.Field( "FrequencyFactorsCollection_Multiplier" );
				IDictionary returnPeriodDic = returnPeriodField.GetValues();
				IDictionary multiplierDic = multiplierField.GetValues();

				string tableLabel = TextManager.Current[ "FrequencyFactorsCollection" ];
				// Reports a table with fewer than one row; an empty table then yields 1.0.
				CatchmentValidation.ValidateNumberOfItemsInTable( NotificationLevel.Error, calculationOptionsId, tableLabel, 1, returnPeriodDic, isValidating );
				if ( count == 0 )
					return 1.0;

				// The return event must appear in the return-period column. If it does not, an
				// error is raised and the factor falls back to 1.0.
				if ( !StandardValidationLibrary.ValidateColumnDataIncludesValue( NotificationLevel.Error, returnEvent, returnPeriodDic ) )
				{
					string formatterName = ( (IDomainField)returnPeriodField ).FieldType.NumericFormatterName;
					CatchmentValidation.CreateUserNotification( NotificationLevel.Error, calculationOptionsId, MessageKeys.FrequencyFactorsDoesNotIncludeReturnPeriod.ToString(), string.Empty, new object[] { returnEvent }, isValidating, new Unit[] { Unit.Years }, new string[] { formatterName, formatterName } );
					return 1.0;
				}

				string returnPeriodLabel = TextManager.Current[ "FrequencyFactorsCollection_T" ];
				CatchmentValidation.ValidateDataPositive( NotificationLevel.Error, calculationOptionsId, returnPeriodLabel, tableLabel, returnPeriodDic, isValidating );
				string multiplierLabel = TextManager.Current[ "FrequencyFactorsCollection_Multiplier" ];
				CatchmentValidation.ValidateDataPositive( NotificationLevel.Error, calculationOptionsId, multiplierLabel, tableLabel, multiplierDic, isValidating );
				CatchmentValidation.ValidateValuesInAscendingOrderAfterSortedByKeyColumn( NotificationLevel.Error, calculationOptionsId, returnPeriodField, multiplierField, tableLabel, isValidating );

				// Rows are read by index in stored order. The lookup below treats row 0 as the
				// smallest return period and the last row as the largest, as checked by the
				// ascending-order validation above.
				double[] returnPeriods = new double[ count ];
				double[] multipliers = new double[ count ];
				for ( int index = 0; index < count; index++ )
				{
					returnPeriods[ index ] = (double)returnPeriodField.GetValue( index );
					multipliers[ index ] = (double)multiplierField.GetValue( index );
				}

				double upperReturnPeriod = returnPeriods[ count - 1 ];
				double lowestReturnPeriod = returnPeriods[ 0 ];
				if ( upperReturnPeriod <= 1.0 )
					return 1.0;

				double upperMultiplier = multipliers[ count - 1 ];
				double lowestMultiplier = multipliers[ 0 ];
				if ( upperMultiplier <= 0.0 )
					return 1.0;

				// A 0.1% tolerance applies at both ends. With a last row of 100 years, an event of
				// 99.95 is above 99.9 and takes the last multiplier. An event at or below 1.001
				// times the first period takes the first multiplier.
				if ( returnEvent > upperReturnPeriod * 0.999 )
					return upperMultiplier;
				if ( returnEvent <= lowestReturnPeriod * 1.001 )
					return lowestMultiplier;

				// Walks down from the last row and returns the multiplier of the row that ends the
				// interval holding the event. Example: rows 2, 10 and 100 with multipliers 1.0,
				// 1.1 and 1.25 and an event of 10. Index 2 fails (10 > 100 is false) and moves the
				// bound to 10 and 1.1. Index 1 fails (10 > 10 is false). Index 0 matches (10 > 2
				// and 10 ≤ 10) and returns 1.1. A row below one year or with a non-positive
				// multiplier returns 1.0.
				for ( int index = count - 1; index >= 0; index-- )
				{
					if ( returnPeriods[ index ] >= upperReturnPeriod && index > count - 1 )
						return 1.0;
					if ( multipliers[ index ] > upperMultiplier && index > count - 1 )
						return 1.0;
					if ( returnPeriods[ index ] < 1.0 )
						return 1.0;
					if ( multipliers[ index ] <= 0.0 )
						return 1.0;
					if ( returnEvent > returnPeriods[ index ] && returnEvent <= upperReturnPeriod )
						return upperMultiplier;

					upperReturnPeriod = returnPeriods[ index ];
					upperMultiplier = multipliers[ index ];
				}
			}
			return 1.0;
		}

		/// <summary>
		/// Builds a catchment's composite C from its subarea table. Each subarea's area is its
		/// percent of totalArea, and CAreaDataCollection computes the combined coefficient. An
		/// error is raised when the subarea areas differ from the total by more than 0.1% either
		/// way. Example: for 10 acres, percents summing to 101% give 10.1 acres, which exceeds
		/// 10.01.
		/// </summary>
		private double GetCompositeC( int catchmentId, double totalArea, bool isValidating )
		{
			IField subareaField = EngineInput.DomainDataSet.FieldManager.DomainElementField( "SubareaCollection", "Hydrologic", "Catchment" );
			ICollectionFieldListManager subareas = (ICollectionFieldListManager)subareaField.GetValue( catchmentId );
			IUnitizedField percentOfTotalAreaField = subareas.Field( "SubareaCollection_PercentOfTotalArea" ) as IUnitizedField;
			percentOfTotalAreaField.WorkingUnitIndex = UnitConversionManager.UnitIndex.PercentPercent;
			IUnitizedField runoffCoefficientField = subareas.Field( "SubareaCollection_RunoffCoefficient" ) as IUnitizedField;

			double compositeC = 0;
			double combinedArea = 0;
			ICAreaDataCollection cAreaDataCollection = new CAreaDataCollection( subareas.Count );
			for ( int index = 0; index < subareas.Count; index++ )
			{
				// The percent field is set to the Percent working unit above, so the value is
				// divided by 100 before it is multiplied by the total area.
				double subarea = percentOfTotalAreaField.GetDoubleValue( index ) / 100.0 * totalArea;
				combinedArea += subarea;
				double runoffCoefficient = runoffCoefficientField.GetDoubleValue( index );
				cAreaDataCollection.Add( runoffCoefficient, subarea );
			}
			cAreaDataCollection.Compute();
			compositeC = cAreaDataCollection.CompositeC;

			if ( combinedArea > totalArea * 1.001 )
			{
				CatchmentValidation.CreateUserNotification( NotificationLevel.Error, catchmentId, "TimeeAreaCombinedAreaExceedsTotalArea", string.Empty, new object[] { combinedArea, totalArea }, isValidating, new Unit[] { Unit.Acres, Unit.Acres }, new string[] { "area_medium", "area_medium" } );
			}
			else if ( totalArea > combinedArea * 1.001 )
			{
				CatchmentValidation.CreateUserNotification( NotificationLevel.Error, catchmentId, "TotalAreaExceedsTimeAreaCombinedArea", string.Empty, new object[] { totalArea, combinedArea }, isValidating, new Unit[] { Unit.Acres, Unit.Acres }, new string[] { "area_medium", "area_medium" } );
			}
			return compositeC;
		}

		/// <summary>
		/// Builds a catchment's Cv as an area-weighted average over its subareas. A subarea with
		/// definition type 0 uses its entered coefficient. Any other type is computed by
		/// WallingfordMethodCalculator from percent surface intended to drain, antecedent wetness
		/// and soil index.
		/// </summary>
		private double GetCompositeCv( int catchmentId, double totalArea, bool isValidating )
		{
			IField subareaField = EngineInput.DomainDataSet.FieldManager.DomainElementField( "SubareaCollection", "Hydrologic", "Catchment" );
			ICollectionFieldListManager subareas = (ICollectionFieldListManager)subareaField.GetValue( catchmentId );
			IUnitizedField percentOfTotalAreaField = subareas.Field( "SubareaCollection_PercentOfTotalArea" ) as IUnitizedField;
			percentOfTotalAreaField.WorkingUnitIndex = UnitConversionManager.UnitIndex.PercentPercent;
			IField runoffCoefficientDefTypeField = subareas.Field( "RunoffCoefficientDefType" );
			IUnitizedField runoffCoefficientField = (IUnitizedField)subareas.Field( "SubareaCollection_RunoffCoefficient" );
			IUnitizedField surfaceIntendedToDrainField = (IUnitizedField)subareas.Field( "SubareaCollection_SurfaceIntendedToDrain" );
			IUnitizedField antecedentWetnessField = (IUnitizedField)subareas.Field( "SubareaCollection_AntecedentWetness" );
			antecedentWetnessField.WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessUnit;
			IField soilIndexField = subareas.Field( "UKSoilIndex" );
			surfaceIntendedToDrainField.WorkingUnitIndex = UnitConversionManager.UnitIndex.PercentPercent;

			int count = subareas.Count;
			double[] subareaAreas = new double[ count ];
			double[] runoffCoefficients = new double[ count ];
			double compositeCv;
			for ( int index = 0; index < count; index++ )
			{
				double percentOfTotalArea = percentOfTotalAreaField.GetDoubleValue( index );
				subareaAreas[ index ] = percentOfTotalArea / 100.0 * totalArea;
				int runoffCoefficientDefType = (int)runoffCoefficientDefTypeField.GetValue( index );
				if ( runoffCoefficientDefType == 0 )
				{
					double runoffCoefficient = runoffCoefficientField.GetDoubleValue( index );
					runoffCoefficients[ index ] = runoffCoefficient;
				}
				else
				{
					double surfaceIntendedToDrain = surfaceIntendedToDrainField.GetDoubleValue( index );
					double antecedentWetness = antecedentWetnessField.GetDoubleValue( index );
					int soilIndex = (int)soilIndexField.GetValue( index );
					runoffCoefficients[ index ] = WallingfordMethodCalculator.ComputeCvFromSubareaSoilParams( surfaceIntendedToDrain, antecedentWetness, soilIndex );
				}

				// A zero or negative subarea coefficient raises an error but still enters the
				// weighted sum.
				if ( runoffCoefficients[ index ] < SMALLVALUE )
				{
					string label = TextManager.Current[ "SubareaCollection" ] + " - " + TextManager.Current[ "SubareaCollection_RunoffCoefficient" ];
					CatchmentValidation.CreateValueZeroOrNegativeNotification( NotificationLevel.Error, catchmentId, label, isValidating );
				}
			}

			compositeCv = 0;
			// The sum is divided by totalArea, not by the summed subarea areas. Example: 60% and
			// 40% of 5 acres with Cv 0.8 and 0.5 give 3.4 / 5 = 0.68. If the percents summed to
			// 90%, the result would be lower. When either the total area or the sum is not
			// positive, the raw sum is returned.
			for ( int index = 0; index < count; index++ )
			{
				compositeCv += runoffCoefficients[ index ] * subareaAreas[ index ];
			}
			if ( totalArea > 0 )
				if ( compositeCv > 0 )
					compositeCv /= totalArea;
			return compositeCv;
		}

		/// <summary>
		/// Maps each active catchment's outflow node id to the list of catchments that drain there,
		/// kept in the order of catchmentIds. A null outflow node, or one equal to the catchment
		/// itself, raises an error, and that catchment is left out. Problems with the node itself
		/// raise errors, but the catchment is still grouped.
		/// </summary>
		protected IDictionary GetNodeIdCatchmentIdListMap( HmIDCollection catchmentIds, IDictionary outflowNodeIdDic, IDictionary isActiveDic, bool isValidating )
		{
			IDictionary nodeIdCatchmentListMap = new Hashtable();
			HmIDCollection nodeIdsOfType7 = EngineInput.GetElementIDs( ModelingElementType.DomainElement, 7 );
			HmIDCollection nodeIdsOfType9 = EngineInput.GetElementIDs( ModelingElementType.DomainElement, 9 );
			HmIDCollection nodeIdsOfType12 = EngineInput.GetElementIDs( ModelingElementType.DomainElement, 12 );
			HmIDCollection nodeIdsOfType800 = EngineInput.GetElementIDs( ModelingElementType.DomainElement, 800 );
			HmIDCollection nodeIdsOfType810 = EngineInput.GetElementIDs( ModelingElementType.DomainElement, 810 );

			for ( int index = 0; index < catchmentIds.Count; index++ )
			{
				int catchmentId = catchmentIds[ index ];
				if ( !(bool)isActiveDic[ catchmentId ] )
					continue;

				int nodeId;
				object outflowNode = outflowNodeIdDic[ catchmentId ];
				if ( outflowNode != null && (int)outflowNode != catchmentId )
				{
					nodeId = (int)outflowNode;
					int nodeTypeId = EngineInput.DomainDataSet.DomainElementTypeID( nodeId );
					IField nodeIsActiveField = EngineInput.DomainDataSet.DomainElementManager( nodeTypeId ).DomainElementField( "HMIActiveTopologyIsActive", "HMIActiveTopology" );
					// The node is reported when it is inactive, when it does not exist in the data
					// set, or when it is of element type 12.
					if ( !( (bool)nodeIsActiveField.GetValue( nodeId ) && EngineInput.DomainDataSet.Exists( nodeId ) ) || nodeTypeId == 12 )
						CatchmentValidation.CreateUserNotification( NotificationLevel.Error, catchmentId, MessageKeys.STMCatchmentDrainToElementNotSelected.ToString(), isValidating );

					// The node is also reported when it is not in the gravity node ground
					// elevation map and is not of element type 7, 9, 12, 800 or 810.
					if ( !EngineDataReader.ManholeDataReader.GravityNodeGroundElevationMap.Contains( nodeId ) &&
						!nodeIdsOfType9.Contains( nodeId ) && !nodeIdsOfType7.Contains( nodeId ) && !nodeIdsOfType800.Contains( nodeId ) &&
						!nodeIdsOfType12.Contains( nodeId ) && !nodeIdsOfType810.Contains( nodeId ) )
						CatchmentValidation.CreateUserNotification( NotificationLevel.Error, catchmentId, MessageKeys.STMCatchmentDrainToElementNotSelected.ToString(), isValidating );
				}
				else
				{
					nodeId = 0;
					if ( outflowNode == null )
						CatchmentValidation.CreateUserNotification( NotificationLevel.Error, catchmentId, MessageKeys.STMCatchmentDrainToElementNotSelected.ToString(), isValidating );
					else if ( (int)outflowNode == catchmentId )
						CatchmentValidation.CreateUserNotification( NotificationLevel.Error, catchmentId, "OutflowNodeDirectedToCatchment", isValidating );
				}

				if ( nodeId != 0 )
				{
					IList catchmentList;
					if ( !nodeIdCatchmentListMap.Contains( nodeId ) )
					{
						// Created on first use of a node, so each node id appears once and
						// collects every catchment that drains to it.
						catchmentList = new ArrayList( 1 );
						nodeIdCatchmentListMap.Add( nodeId, catchmentList );
					}
					else
					{
						catchmentList = (IList)nodeIdCatchmentListMap[ nodeId ];
					}
					catchmentList.Add( catchmentId );
				}
			}
			return nodeIdCatchmentListMap;
		}

		private double LoadCatchmentWWFixedFlow( bool isValidating, int catchmentID )
		{
			// A catchment's fixed-load inflows are summed in the same way as for any domain
			// element, using the catchment element manager.
			double fixedFlow = loadWWFForElement( catchmentID, (int)DomainElementType.CatchmentElementManager, isValidating );
			return fixedFlow;
		}

		/// <summary>
		/// Sums the FixedLoadType entries of the element's inflow list in cubic feet per second,
		/// ignoring other inflow types. Returns 0 when the inflow count is zero or less.
		/// </summary>
		private double loadWWFForElement( int nodeID, int domainElementTypeID, bool isValidating )
		{
			double totalFixedLoad = 0;
			IDomainElementManager elementManager = EngineInput.DomainDataSet.DomainElementManager( domainElementTypeID );
			IField inflowListCountField = elementManager.DomainElementField( "InflowListCount", "InfiltrationAndInflow" );
			int inflowCount = (int)inflowListCountField.GetValue( nodeID );
			if ( inflowCount > 0 )
			{
				IField inflowListField = elementManager.DomainElementField( "InflowList", "InfiltrationAndInflow" );
				ICollectionFieldListManager inflowList = (ICollectionFieldListManager)inflowListField.GetValue( nodeID );
				for ( int index = 0; index < inflowCount; index++ )
				{
					IField inflowTypeField = inflowList.Field( "InflowType" );
					InflowTypeEnum inflowType = (InflowTypeEnum)inflowTypeField.GetValue( index );
					if ( inflowType == InflowTypeEnum.FixedLoadType )
					{
						IField fixedLoadField = inflowList.Field( "FixedLoadType_FixedLoad" );
						( (IUnitizedField)fixedLoadField ).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
						double fixedLoad = (double)fixedLoadField.GetValue( index );
						totalFixedLoad += fixedLoad;
					}
				}
			}
			return totalFixedLoad;
		}

		/// <summary>
		/// Field name used both to request the rational coefficient from the catchment reader and
		/// to read its values.
		/// </summary>
		private string RationalCCoefficientString
		{
			get
			{
				if ( EngineDataReader.IsRunningSewerGEMS )
					return "RationalMethodType_RationalCCoefficient";
				else
					return "RationalMethodType_RationalCCoefficient";
			}
		}

		/// <summary>
		/// Returns the minimum time of concentration from the scenario's calculation options,
		/// converted to the requested working unit.
		/// </summary>
		protected double GetMinTc( UnitConversionManager.UnitIndex workingUnit )
		{
			int calculationOptionsId = Scenario.CalculationOptionsID( "IxsalioProductEngine" );
			IField minTcField = EngineInput.DomainDataSet.ScenarioManager.CalculationOptionsManager( "IxsalioProductEngine" ).CalculationOptionsField( "GVFEngine_MinimumTimeOfConcentration" );
			( (IUnitizedField)minTcField ).WorkingUnitIndex = workingUnit;
			return (double)minTcField.GetValue( calculationOptionsId );
		}

		/// <summary>
		/// Created on first access and then reused; IsActive and ScaledArea lookups and
		/// CatchmentValidation depend on it.
		/// </summary>
		protected IDomainElementManager CatchmentManager
		{
			get
			{
				if ( m_catchmentManager == null )
					m_catchmentManager = EngineInput.DomainDataSet.DomainElementManager( (int)DomainElementType.CatchmentElementManager );
				return m_catchmentManager;
			}
		}

		/// <summary>
		/// Built on first use over the active scenario and catchment manager. It writes into the
		/// engine reader's ValidationUserNotifications, so every message raised here ends up in
		/// that shared collection.
		/// </summary>
		protected CatchmentValidation CatchmentValidation
		{
			get
			{
				if ( m_catchmentValidation == null )
					m_catchmentValidation = new CatchmentValidation( EngineInput.ActiveScenario, CatchmentManager, EngineDataReader.ValidationUserNotifications );
				return m_catchmentValidation;
			}
		}

		/// <summary>
		/// Each field property below is looked up once through GetAlternativeField for the named
		/// alternative on the catchment element manager, then cached.
		/// </summary>
		protected IField OutflowNodeField
		{
			get
			{
				if ( m_outflowNodeField == null )
					m_outflowNodeField = GetAlternativeField( "Hydrologic_OutflowNode", AlternativeType.HydrologicAlternative, DomainElementType.CatchmentElementManager );
				return m_outflowNodeField;
			}
		}

		protected IField IsActiveField
		{
			get
			{
				if ( m_isActiveField == null )
					m_isActiveField = GetAlternativeField( "HMIActiveTopologyIsActive", AlternativeType.HMIActiveTopologyAlternative, DomainElementType.CatchmentElementManager );
				return m_isActiveField;
			}
		}

		protected IField AreaField
		{
			get
			{
				if ( m_areaField == null )
					m_areaField = GetAlternativeField( "Hydrologic_Area", AlternativeType.HydrologicAlternative, DomainElementType.CatchmentElementManager );
				return m_areaField;
			}
		}

		protected IField ScaledAreaField
		{
			get
			{
				// Scaled area comes from the geometry alternative, not the hydrologic one; its
				// working unit is set to acres by the caller.
				if ( m_scaledAreaField == null )
					m_scaledAreaField = GetAlternativeField( "HMIGeometryScaledArea", AlternativeType.HmiDataSetGeometryAlternative, DomainElementType.CatchmentElementManager );
				return m_scaledAreaField;
			}
		}

		protected IField CompositeCField
		{
			get
			{
				if ( m_compositeCField == null )
					m_compositeCField = GetAlternativeField( "RationalMethodType_RationalCCoefficient", AlternativeType.HydrologicAlternative, DomainElementType.CatchmentElementManager );
				return m_compositeCField;
			}
		}

		protected IField UseScaledAreaField
		{
			get
			{
				if ( m_useScaledAreaField == null )
					m_useScaledAreaField = GetAlternativeField( "Hydrologic_UseScaledArea", AlternativeType.HydrologicAlternative, DomainElementType.CatchmentElementManager );
				return m_useScaledAreaField;
			}
		}

		/// <summary>
		/// Returns the engine type name given to the constructor.
		/// </summary>
		protected string EngineTypeName
		{
			get
			{
				return m_engineTypeName;
			}
		}
	}
}

/*
 * Reads per-inlet catalog data (sizes, angles, type codes, capture curves and design dimension
 * lists) from the inlet support-element manager for the Melrevik engine. Each scalar property sits
 * behind a dictionary keyed by inlet id. The dictionary is filled on first use by the matching
 * field's GetValues, after that field's working unit is set to inches or degrees, and is then
 * reused for every later inlet. The public getters unbox the stored value and, for most sizes and
 * angles, report zero or negative values through a lazily built InletValidation. Inlets recorded
 * by SetCatalogInletValidated are exempt from those value checks. The flag set by SetIsValidating
 * is passed to every validation call.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Calculations.Melrevik.Validation;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.HHSolver;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using SupportInletTypeEnum = Syrofen.Domain.LibraryObjects.InletType;
using GrateTypeEnum = Syrofen.Domain.LibraryObjects.GrateTypeType;
using CurbInletThroatTypeEnum = Syrofen.Domain.LibraryObjects.CurbInletThroatType;

namespace Syrofen.Calculations.Melrevik
{
	public class InletDataReader : MelrevikElementDataReaderBase
	{
		private ISupportElementManager m_inletManager;
		private InletValidation        m_inletValidation;
		/// <summary>
		/// Each dictionary from here on caches one field's values keyed by inlet id; null means its
		/// property has not read the field yet.
		/// </summary>
		private IDictionary            m_structureLengthDic;
		private IDictionary            m_structureWidthDic;
		private IDictionary            m_inletTypeDic;
		private IDictionary            m_grateWidthDic;
		private IDictionary            m_defaultGrateLengthDic;
		private IDictionary            m_curbOpeningHeightDic;
		private IDictionary            m_defaultCurbOpeningLengthDic;
		private IDictionary            m_localDepressionDic;
		private IDictionary            m_depressionWidthDic;
		private IDictionary            m_throatAngleDic;
		private IDictionary            m_slotWidthDic;
		private IDictionary            m_defaultSlotLengthDic;
		private IDictionary            m_grateTypeDic;
		private IDictionary            m_AlphaAngleDic;
		private IDictionary            m_BetaAngleDic;
		private IDictionary            m_GratingTypeDic;
		private IDictionary            m_GratingWidthDic;
		private IDictionary            m_GratingLengthDic;
		private IDictionary            m_curbInletThroatTypeDic;
		private IField                 m_inletLabelField;
		/// <summary>
		/// Holds inlet ids whose greater-than-zero and non-negative checks stay silent; only
		/// SetCatalogInletValidated adds entries, and only the key's presence is tested.
		/// </summary>
		private IDictionary            m_validatedInletMap;
		/// <summary>
		/// Holds inlet ids that have already received the note about captured flow exceeding
		/// inflow, so that note is issued once per inlet for the life of this reader.
		/// </summary>
		private IDictionary            m_InletCaptureCurveValidated;
		/// <summary>
		/// Passed as the last argument of every InletValidation call made here.
		/// </summary>
		private bool                   m_isValidating = false;

		public InletDataReader( MelrevikEngineDataReader engineDataReader, INumericalEngineInput engineInput ) : base( engineDataReader,
																													 engineInput )
		{
		}

		public void SetIsValidating( bool isValidating )
		{
			m_isValidating = isValidating;
		}

		/// <summary>
		/// After this call, ValidateValueGreateThanZero and ValidateValueNonNegative skip their
		/// notifications for this inlet; the throat-angle, capture-curve and design-length checks
		/// are not affected.
		/// </summary>
		public void SetCatalogInletValidated( int inletId )
		{
			ValidatedInletMap[inletId] = true;
		}

		/// <summary>
		/// Returns the length in inches, because StructureLengthDic sets that working unit before
		/// reading, and warns when it is below SMALLVALUE.
		/// </summary>
		public double GetStructureLength( int inletId )
		{
			double inletStructureLength = (double)StructureLengthDic[inletId];

			ValidateValueGreateThanZero( inletId, "Inlet_StructureLength", inletStructureLength );

			return inletStructureLength;
		}

		public double GetStructureWidth( int inletId )
		{
			double inletStructureWidth = (double)StructureWidthDic[inletId];

			ValidateValueGreateThanZero( inletId, "Inlet_StructureWidth", inletStructureWidth );

			return inletStructureWidth;
		}

		/// <summary>
		/// The raw stored code is cast directly to the enum, so a code with no matching member
		/// still comes back as an enum value.
		/// </summary>
		public SupportInletTypeEnum GetInletType( int inletId )
		{
			return (SupportInletTypeEnum)InletTypeDic[inletId];
		}

		public double GetGrateWidth( int inletId )
		{
			double grateWidth = (double)GrateWidthDic[inletId];

			ValidateValueGreateThanZero( inletId, "InletType_GrateWidth", grateWidth );
			return grateWidth;
		}

		/// <summary>
		/// Unlike GetGrateWidth, this returns the stored length without any validation, so zero or
		/// negative values pass through.
		/// </summary>
		public double GetGratingLength( int inletId )
		{
			double grateLength = (double)GratingLengthDic[inletId];

			return grateLength;
		}

		public double GetGratingWidth( int inletId )
		{
			double gratingWidth = (double)GratingWidthDic[inletId];

			return gratingWidth;
		}

		public double GetDefaultGrateLength( int inletId )
		{
			double defaultGrateLength = (double)DefaultGrateLengthDic[inletId];

			ValidateValueGreateThanZero( inletId, "InletType_DefaultGrateLength", defaultGrateLength );

			return defaultGrateLength;
		}

		public double GetCurbOpeningHeight( int inletId )
		{
			double curbOpeningHeight = (double)CurbOpeningHeightDic[inletId];

			ValidateValueGreateThanZero( inletId, "InletType_CurbOpeningHeight", curbOpeningHeight );

			return curbOpeningHeight;
		}

		/// <summary>
		/// No validation here, so a zero default length is returned silently.
		/// </summary>
		public double GetDefaultCurbOpeningLength( int inletId )
		{
			double curbOpeningLength = (double)DefaultCurbOpeningLengthDic[inletId];

			return curbOpeningLength;
		}

		/// <summary>
		/// Zero is allowed; only values below -SMALLVALUE produce a warning.
		/// </summary>
		public double GetLocalDepression( int inletId )
		{
			double localDepression = (double)LocalDepressionDic[inletId];

			ValidateValueNonNegative( inletId, "InletType_LocalDepression", localDepression );

			return localDepression;
		}

		/// <summary>
		/// Lets GetDepressionWidth test the depression without raising a second, unrelated warning
		/// for a negative depression.
		/// </summary>
		private double GetLocalDepressionWithoutValidation(int inletId)
		{
			double localDepression = (double)LocalDepressionDic[inletId];
			return localDepression;
		}

		public double GetDepressionWidth( int inletId )
		{
			double depressionWidth = (double)DepressionWidthDic[inletId];

			// A width is required only where there is a depression: with a local depression of 0 a
			// width of 0 is returned without warning, and with a depression of 2 a width of 0
			// warns.
			if( GetLocalDepressionWithoutValidation(inletId) > SMALLVALUE  )
			{
				ValidateValueGreateThanZero( inletId, "InletType_DepressionWidth", depressionWidth );
			}

			return depressionWidth;
		}

		/// <summary>
		/// The angle is in degrees and is checked together with the inlet location; this check does
		/// not consult ValidatedInletMap.
		/// </summary>
		public double GetThroatAngle( int				inletId
									  ,InletLoc inletLocation )
		{
			double throatAngleDeg = (double)ThroatAngleDic[inletId];

			InletValidation.ValidateCurbInletThroatAngle( inletId, inletLocation, throatAngleDeg, m_isValidating );

			return throatAngleDeg;
		}

		public double GetSlotWidth( int inletId )
		{
			double slotWidth = (double)SlotWidthDic[inletId];

			ValidateValueGreateThanZero( inletId, "SlotType_SlotWidth", slotWidth );

			return slotWidth;
		}

		public double GetDefaultSlotLength( int inletId )
		{
			double slotLength = (double)DefaultSlotLengthDic[inletId];

			return slotLength;
		}

		public GrateTypeEnum GetGrateType( int inletId )
		{
			return (GrateTypeEnum)GrateTypeDic[inletId];
		}

		/// <summary>
		/// The grating type is unboxed as an int with no enum conversion and no validation.
		/// </summary>
		public int GetGratingType( int inletId )
		{
			int gratingType = (int)GratingTypeDic[inletId];
			return gratingType;
		}

		/// <summary>
		/// Collects the int values of the nested DesignGratingTypes_GratingTypes column in
		/// enumeration order, then sorts them in ascending order before returning. For example,
		/// stored values 5, 3, 5 come back as [3, 5, 5], so duplicates are kept.
		/// </summary>
		protected IList GetDesignInletGratingTypes( int inletId )
		{
			IList list = new ArrayList();
                               
			IField designGratingTypesCFCField  = InletManager.SupportElementField("DesignGratingTypes");
			ICollectionFieldListManager collectionFieldList = (ICollectionFieldListManager)designGratingTypesCFCField.GetValue(inletId);
			IField gratingTypesField = collectionFieldList.Field("DesignGratingTypes_GratingTypes");
			IDictionary gratingDictionary = gratingTypesField.GetValues();
			IDictionaryEnumerator dictionaryEnumerator = gratingDictionary.GetEnumerator();
			
			while( dictionaryEnumerator.MoveNext() )
			{
				int  gratingTypeInDictionary = (int)dictionaryEnumerator.Value;

				list.Add(gratingTypeInDictionary);
			}

			((ArrayList)list).Sort();
			return list;
		}

		/// <summary>
		/// Degrees, from AlphaAngleDic; warns only when below -SMALLVALUE, so 0 is accepted.
		/// </summary>
		public double GetAlphaAngleInDegrees( int inletId )
		{ 
			double alphaAngle = (double)AlphaAngleDic[inletId];

			ValidateValueNonNegative( inletId, "CatalogInletAlphaAngle", alphaAngle );

			return alphaAngle;
		}

		public double GetBetaAngleInDegrees( int inletId )
		{
			double betaAngle = (double)BetaAngleDic[inletId];

			ValidateValueNonNegative( inletId, "CatalogInletBetaAngle", betaAngle );

			return betaAngle;
		}
		public CurbInletThroatTypeEnum GetCurbInletThroatType( int inletId )
		{ 
			return (CurbInletThroatTypeEnum)CurbInletThroatTypeDic[inletId];
		}


		/// <summary>
		/// Builds a list of points with X as flow to the inlet and Y as flow captured from the
		/// inlet's InletInflowCaptureCurve collection, with both columns read in the field's None
		/// working unit. The inflow column is checked for ascending order and against an item count
		/// of 2, and rows where the captured flow exceeds the inflow are clamped to the inflow.
		/// </summary>
		public ArrayList GetInletInflowCaptureCurve( int inletId )
		{
			IField  inletInflowCaptureCurveField = InletManager.SupportElementField("InletInflowCaptureCurve");
			ICollectionFieldListManager cfcManager = (ICollectionFieldListManager)inletInflowCaptureCurveField.GetValue(inletId);
			IField flowFieldToInflow = cfcManager.Field("InletInflowCaptureCurve_FlowToInlet");
			IField flowCapturedField = cfcManager.Field("InletInflowCaptureCurve_FlowCaptured");
			((IUnitizedField)flowFieldToInflow).WorkingUnitIndex = UnitConversionManager.UnitIndex.None;
			((IUnitizedField)flowCapturedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.None;
			// The row count comes from a separate count field, and the loop below indexes both
			// column dictionaries by 0 to count-1, so their keys must be those row indices.
			IField  guttarCaptureCurveCountField  = InletManager.SupportElementField("InletInflowCaptureCurveCount");
			int numInflowCurveRecords  = (int)guttarCaptureCurveCountField.GetValue(inletId);
			IDictionary  flowDictionaryAtInlet   = flowFieldToInflow.GetValues();
			IDictionary  flowDictionaryCaptured  = flowCapturedField.GetValues();

			string inletLabel = this.GetInletLabel(inletId);
			string fieldName  = TextManager.Current["CatalogInletInflow"] + inletLabel;
			string noteToFieldName = TextManager.Current["Inflow-Captured"];
			InletValidation.ValidateDataInAscendingOrder( NotificationLevel.Warning, 
															   inletId, 
															   fieldName, 
															   noteToFieldName,
															   flowDictionaryAtInlet, 
															   m_isValidating );

			// This label serves both as the field name in the count check and as the base of the
			// table name in the clamp notification.
			string fieldName2 = TextManager.Current["CatalogInlet"] + " " + inletLabel + " " + noteToFieldName;
			InletValidation.ValidateNumberOfItemsInTable( NotificationLevel.Warning,
														  inletId,
														  fieldName2,
														  2,
														  flowDictionaryAtInlet,
														  m_isValidating );

			ArrayList pointList = new ArrayList();
									
			// Each row becomes one Point in stored order; the rows are not re-sorted here, which
			// is why the ascending check above matters.
			for( int idxCaptureCurve= 0; idxCaptureCurve < numInflowCurveRecords ; idxCaptureCurve++ )
			{ 
				double flowAtInlet = (double)flowDictionaryAtInlet[idxCaptureCurve];
				double flowCaptured = (double)flowDictionaryCaptured[idxCaptureCurve];

				// SMALLVALUE is a tolerance, so captured flow may exceed the inflow by up to
				// SMALLVALUE without change. For example, inflow 10 and captured 12 gives the
				// point (10, 10).
				if ( (flowAtInlet +  SMALLVALUE) < flowCaptured )
				{
					// The information note is raised only for the first offending row of the first
					// call for this inlet; later rows are still clamped silently.
					if (! InletCaptureCurveValidated.Contains( inletId ) )
					{
						string fieldName1 = TextManager.Current["FlowCaptured"];
						string fieldName3 = TextManager.Current["FlowToInlet"];
						string tableName = fieldName2 + " " + TextManager.Current["table"];
						InletValidation.CreateUserNotification( 
																NotificationLevel.Information, 
																inletId, 
																MessageKeys.DATAVALIDATION_WARNING_001.ToString(), 
																string.Empty, 
																new object[]{ fieldName1, fieldName3, tableName }, 
																m_isValidating );
						InletCaptureCurveValidated.Add(inletId, 1);
					}
                      
					flowCaptured = flowAtInlet;
				}

				Point point = new Point();
				point.X = flowAtInlet;
				point.Y = flowCaptured;
				pointList.Add( point );
			}                 
			return pointList;
		}
        
		/// <summary>
		/// Builds a list of points with X as depth in inches and Y as captured flow in the None
		/// working unit from the inlet's DepthCapturedFlowCurve collection. Unlike the inflow
		/// curve, both columns are checked for ascending order and no values are clamped.
		/// </summary>
		public ArrayList GetInletDepthCaptureCurve( int inletId )
		{
			IField  inletDepthCaptureCurveField = InletManager.SupportElementField("DepthCapturedFlowCurve");
			ICollectionFieldListManager cfcManager = (ICollectionFieldListManager)inletDepthCaptureCurveField.GetValue(inletId);
			
			IField fieldDepth = cfcManager.Field("DepthCapturedFlowCurve_Depth");
			IField fieldFlow  = cfcManager.Field("DepthCapturedFlowCurve_CapturedFlow");
			((IUnitizedField)fieldDepth).WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;
			((IUnitizedField)fieldFlow).WorkingUnitIndex  = UnitConversionManager.UnitIndex.None;

			// As in the inflow curve, the loop reads keys 0 to count-1 from both dictionaries, so
			// the stored count must not exceed the rows actually present.
			IField  inletDepthCaptureCurveCountField  = InletManager.SupportElementField("DepthCapturedFlowCurveCount");
			int numDepthCurveRecords  = (int)inletDepthCaptureCurveCountField.GetValue(inletId);
			IDictionary  depthFieldValues = fieldDepth.GetValues();
			IDictionary  flowFieldValues  = fieldFlow.GetValues();

			string inletLabel = this.GetInletLabel(inletId);

			// Depth Curve
			string fieldName  = TextManager.Current["DepthCapturedFlowCurve_Depth"] + " " + inletLabel;
			string noteToFieldName = TextManager.Current["DepthCapturedFlowCurve"];
			InletValidation.ValidateDataInAscendingOrder( NotificationLevel.Warning, 
				inletId, 
				fieldName, 
				noteToFieldName,
				depthFieldValues, 
				m_isValidating );

			// Flow Curve
			fieldName  = TextManager.Current["DepthCapturedFlowCurve_CapturedFlow"] + " " + inletLabel;
			InletValidation.ValidateDataInAscendingOrder( NotificationLevel.Warning, 
				inletId, 
				fieldName, 
				noteToFieldName,
				flowFieldValues, 
				m_isValidating );
            
			// The item-count check looks only at the depth column.
			string fieldName2 = TextManager.Current["CatalogInlet"] + inletLabel + noteToFieldName;
			InletValidation.ValidateNumberOfItemsInTable( NotificationLevel.Warning,
				inletId,
				fieldName2,
				2,
				depthFieldValues,
				m_isValidating );

			ArrayList pointList = new ArrayList();
			for( int idxCaptureCurve= 0; idxCaptureCurve < numDepthCurveRecords ; idxCaptureCurve++ )
			{ 
				double depth = (double)depthFieldValues[idxCaptureCurve];
				double flow  = (double)flowFieldValues[idxCaptureCurve];
				Point point = new Point();
				point.X = depth;
				point.Y = flow;
				pointList.Add( point );
			}
			return pointList;
		}

		/// <summary>
		/// Type code 101 yields sorted int grating types, and every other code yields sorted double
		/// design lengths in inches, so callers get different element types depending on the inlet
		/// type. The method is virtual, so subclasses may change this choice.
		/// </summary>
		public virtual IList GetDesignAvailableInletDimensionsList( int inletId )
		{
			// This initial list is always replaced by one branch of the switch below.
			IList list = new ArrayList();

			int inletType = (int)InletTypeDic[inletId];

			switch( inletType )
			{
				case 101:
					list = GetDesignInletGratingTypes(inletId);
					break;

				default:
					list = GetDesignInletLengths(inletId);
					break;
			}

			return list;
		}

		/// <summary>
		/// Reads the DesignLengthCollection_DesignLength values in inches, drops each value below
		/// SMALLVALUE, and sorts the rest in ascending order. For example, 24, 0 and 12 give [12,
		/// 24], plus one positive-length report for the 0.
		/// </summary>
		protected IList GetDesignInletLengths( int inletId )
		{
			IList  list = new ArrayList();

			IField designLengthCFCField  = InletManager.SupportElementField("DesignLengthCollection");

			ICollectionFieldListManager collectionFieldList = (ICollectionFieldListManager)designLengthCFCField.GetValue(inletId);
			IField designLengthField = collectionFieldList.Field("DesignLengthCollection_DesignLength");
			((IUnitizedField)designLengthField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;
                               
			IDictionary designLenghtDictionary = designLengthField.GetValues();
			IDictionaryEnumerator dictionaryEnumerator = designLenghtDictionary.GetEnumerator();
			while( dictionaryEnumerator.MoveNext() )
			{
				double designLength = (double)dictionaryEnumerator.Value;

				// Every too-small length triggers its own report, because nothing records that the
				// inlet was already reported.
				if (designLength < SMALLVALUE )
				{
					InletValidation.ValidateInletDesignLengthPositive( inletId );
				}
				else
				{
					list.Add(designLength);
				}
			}

			((ArrayList)list).Sort();

			return list;
		}



		public bool ContainsInlet( int inletId )
		{
			return InletManager.Exists( inletId );
		}

		/// <summary>
		/// The label comes from the modeling-element Label field rather than a support-element
		/// field, and is used only to build notification text.
		/// </summary>
		private string GetInletLabel( int inletId )
		{
			return (string) InletLabelField.GetValue( inletId );
		}

		/// <summary>
		/// Values below SMALLVALUE warn, so 0 and tiny positive values are both treated as missing.
		/// The text reads as the localized field name, the localized OfTheReferencedInlet text, and
		/// the inlet label, separated by spaces. Nothing is recorded here, so repeated calls for
		/// the same inlet warn again.
		/// </summary>
		private void ValidateValueGreateThanZero( int inletId, string fieldNameKey, double fieldValue )
		{
			if( fieldValue < SMALLVALUE )
			{
				if (! ValidatedInletMap.Contains( inletId ) )
				{
					string fieldName = TextManager.Current[ fieldNameKey ];

					string inletLabel = GetInletLabel( inletId );

					string combinationFieldName = fieldName
						+ " " + TextManager.Current["OfTheReferencedInlet"]
						+ " " + inletLabel;

					InletValidation.CreateValueZeroOrNegativeNotification( 
						NotificationLevel.Warning, 
						inletId, 
						combinationFieldName, 
						m_isValidating );
				}
			}
		}

		/// <summary>
		/// Uses -SMALLVALUE as the threshold, so 0 and negative round-off no larger than SMALLVALUE
		/// pass. The field name and label are joined with no separator, unlike
		/// ValidateValueGreateThanZero.
		/// </summary>
		protected void ValidateValueNonNegative( int inletId, string fieldNameKey, double fieldValue )
		{
			if( fieldValue < -SMALLVALUE )
			{
				if( !ValidatedInletMap.Contains( inletId ) )
				{
					string fieldName = TextManager.Current[ fieldNameKey ];

					string inletLabel = GetInletLabel( inletId );

					string combinationFieldName = fieldName + inletLabel;

					InletValidation.CreateValueNegativeNotification( NotificationLevel.Warning,
																	   inletId,
																	   combinationFieldName,
																	   m_isValidating );
				}
			}
		}



		/// <summary>
		/// Resolved once from the domain data set on first access; every field and dictionary in
		/// this class is read through it.
		/// </summary>
		protected ISupportElementManager InletManager
		{
			get
			{
				if( m_inletManager == null )
				{
					m_inletManager = EngineInput.DomainDataSet.SupportElementManager( (int)SupportElementType.InletElementManager );
				}

				return m_inletManager;
			}
		}

		/// <summary>
		/// Created on first use with the active scenario, this reader's inlet manager and the
		/// engine reader's ValidationUserNotifications, so every notification raised here ends up
		/// in that shared collection.
		/// </summary>
		protected InletValidation InletValidation
		{
			get
			{
				if( m_inletValidation == null )
				{
					m_inletValidation = new InletValidation( EngineInput.ActiveScenario,
					                                         InletManager,
					                                         EngineDataReader.ValidationUserNotifications );
				}
				return m_inletValidation;
			}
		}

		/// <summary>
		/// Sets the field's working unit to inches before GetValues, so the cached values are in
		/// inches; the other length dictionaries below follow the same pattern.
		/// </summary>
		private IDictionary StructureLengthDic
		{
			get
			{
				if (m_structureLengthDic == null)
				{
					IField @field = InletManager.SupportElementField( "Inlet_StructureLength" );
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;

					m_structureLengthDic = @field.GetValues();
				}

				return m_structureLengthDic;
			}
		}

		private IDictionary StructureWidthDic
		{
			get
			{
				if (m_structureWidthDic == null)
				{
					IField @field = InletManager.SupportElementField( "Inlet_StructureWidth" );
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;

					m_structureWidthDic = @field.GetValues();
				}

				return m_structureWidthDic;
			}
		}

		/// <summary>
		/// Protected and not unit-converted, because the raw codes feed both the enum cast and the
		/// integer switch in GetDesignAvailableInletDimensionsList.
		/// </summary>
		protected IDictionary InletTypeDic
		{
			get
			{
				if (m_inletTypeDic == null)
				{
					IField @field = InletManager.SupportElementField( "InletType" );

					m_inletTypeDic = @field.GetValues();
				}

				return m_inletTypeDic;
			}
		}

		/// <summary>
		/// Read in degrees; BetaAngleDic and ThroatAngleDic use the same degree working unit.
		/// </summary>
		private IDictionary AlphaAngleDic
		{
			get
			{
				if (m_AlphaAngleDic == null)
				{
					IField @field = InletManager.SupportElementField( "KerbUK_AngleAlpha" );
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.AngleDegrees;

					m_AlphaAngleDic = @field.GetValues();
				}

				return m_AlphaAngleDic;
			}
		}

		private IDictionary BetaAngleDic
		{
			get
			{
				if (m_BetaAngleDic == null)
				{
					IField @field = InletManager.SupportElementField( "KerbUK_AngleBeta" );
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.AngleDegrees;

					m_BetaAngleDic = @field.GetValues();
				}

				return m_BetaAngleDic;
			}
		}

		/// <summary>
		/// Type codes are read with no unit, the same as GrateTypeDic and CurbInletThroatTypeDic.
		/// </summary>
		private IDictionary GratingTypeDic
		{
			get
			{
				if (m_GratingTypeDic == null)
				{
					IField @field = InletManager.SupportElementField( "CatchBasinGratingType"  );

					m_GratingTypeDic = @field.GetValues();

				}

				return m_GratingTypeDic;
			}
		}

		private IDictionary GratingLengthDic
		{
			get
			{
				if (m_GratingLengthDic == null)
				{
					IField @field = InletManager.SupportElementField( "GratingUKType_GratingLength" );
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;

					m_GratingLengthDic = @field.GetValues();
				}

				return m_GratingLengthDic;
			}
		}

		private IDictionary GratingWidthDic
		{
			get
			{
				if (m_GratingWidthDic == null)
				{
					IField @field = InletManager.SupportElementField( "GratingUKType_GratingWidth" );
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;

					m_GratingWidthDic = @field.GetValues();
				}

				return m_GratingWidthDic;
			}
		}

		private IDictionary GrateWidthDic
		{
			get
			{
				if (m_grateWidthDic == null)
				{
					IField @field = InletManager.SupportElementField( "InletType_GrateWidth" );
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;

					m_grateWidthDic = @field.GetValues();

				}

				return m_grateWidthDic;
			}
		}

		private IDictionary DefaultGrateLengthDic
		{
			get
			{
				if (m_defaultGrateLengthDic == null)
				{
					IField @field = InletManager.SupportElementField( "InletType_DefaultGrateLength" );
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;

					m_defaultGrateLengthDic = @field.GetValues();

				}

				return m_defaultGrateLengthDic;
			}
		}

		private IDictionary CurbOpeningHeightDic
		{
			get
			{
				if (m_curbOpeningHeightDic == null)
				{
					IField @field = InletManager.SupportElementField( "InletType_CurbOpeningHeight" );
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;

					m_curbOpeningHeightDic = @field.GetValues();
				}

				return m_curbOpeningHeightDic;
			}
		}

		private IDictionary DefaultCurbOpeningLengthDic
		{
			get
			{
				if (m_defaultCurbOpeningLengthDic == null)
				{
					IField @field = InletManager.SupportElementField( "InletType_DefaultCurbOpeningLength" );
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;

					m_defaultCurbOpeningLengthDic = @field.GetValues();

				}

				return m_defaultCurbOpeningLengthDic;
			}
		}

		private IDictionary LocalDepressionDic
		{
			get
			{
				if (m_localDepressionDic == null)
				{
					IField @field = InletManager.SupportElementField( "InletType_LocalDepression" );
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;

					m_localDepressionDic = @field.GetValues();

				}

				return m_localDepressionDic;
			}
		}

		private IDictionary DepressionWidthDic
		{
			get
			{
				if (m_depressionWidthDic == null)
				{
					IField @field = InletManager.SupportElementField( "InletType_DepressionWidth" );
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;

					m_depressionWidthDic = @field.GetValues();

				}

				return m_depressionWidthDic;
			}
		}

		private IDictionary ThroatAngleDic
		{
			get
			{
				if (m_throatAngleDic == null)
				{
					IField @field = InletManager.SupportElementField( "InletType_ThroatAngle" );
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.AngleDegrees;

					m_throatAngleDic = @field.GetValues();

				}

				return m_throatAngleDic;
			}
		}

		private IDictionary SlotWidthDic
		{
			get
			{
				if (m_slotWidthDic == null)
				{
					IField @field = InletManager.SupportElementField( "SlotType_SlotWidth" );
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;

					m_slotWidthDic = @field.GetValues();

				}

				return m_slotWidthDic;
			}
		}

		private IDictionary DefaultSlotLengthDic
		{
			get
			{
				if (m_defaultSlotLengthDic == null)
				{
					IField @field = InletManager.SupportElementField( "SlotType_DefaultSlotLength" );
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;

					m_defaultSlotLengthDic = @field.GetValues();

				}

				return m_defaultSlotLengthDic;
			}
		}

		private IDictionary GrateTypeDic
		{
			get
			{
				if( m_grateTypeDic == null )
				{
					IField @field = InletManager.SupportElementField( "GrateType" );

					m_grateTypeDic = @field.GetValues();

				}

				return m_grateTypeDic;
			}
		}

		private IDictionary CurbInletThroatTypeDic
		{
			get
			{
				if( m_curbInletThroatTypeDic == null )
				{
					IField @field = InletManager.SupportElementField( "CurbInletThroatType" );

					m_curbInletThroatTypeDic = @field.GetValues();

				}

				return m_curbInletThroatTypeDic;
			}
		}

		/// <summary>
		/// Only the field object is cached; each label is read on demand through GetValue rather
		/// than cached in a dictionary.
		/// </summary>
		private IField InletLabelField
		{
			get
			{
				if( m_inletLabelField == null )
				{
					m_inletLabelField = InletManager.ModelingElementField( "Label" );
				}
				return m_inletLabelField;
			}
		}

		/// <summary>
		/// Created empty on first use; see SetCatalogInletValidated for how entries get in.
		/// </summary>
		private IDictionary ValidatedInletMap
		{
			get
			{
				if( m_validatedInletMap == null )
				{
					m_validatedInletMap = new Hashtable();
				}
				return m_validatedInletMap;
			}
		}

		private IDictionary InletCaptureCurveValidated
		{
			get
			{
				if (m_InletCaptureCurveValidated == null)
				{
					m_InletCaptureCurveValidated = new Hashtable();
				}
				return m_InletCaptureCurveValidated;
			}
		}

	}
}

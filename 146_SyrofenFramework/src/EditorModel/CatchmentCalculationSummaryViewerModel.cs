/*
 * Lays out a read-only catchment table. InitializeElementIds selects the catchments whose
 * active-topology flag is true. InitializeFieldDefinitions builds label, runoff-method and
 * loss-method choices, a computed total rain depth, area, and three runoff results.
 * InitializeColumnDefinitions places eight columns over those fields by name.
 * TotalRainfallDepthField supplies the computed depth: per catchment it either converts that
 * catchment's own storm event to a depth, or returns a global depth worked out once, at
 * construction, from the storm event on the scenario's alternative. A storm event becomes one
 * depth by summing intensity times increment, summing additive depths, or taking the last
 * cumulative depth.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.EditorModel
{
	#region CatchmentCalculationSummaryViewerModel Class
	public class CatchmentCalculationSummaryViewerModel : CalculationSummaryViewerModelBase
	{
		public CatchmentCalculationSummaryViewerModel(int aintActiveScenarioId, string astringEngineTypeName, IDomainElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel achannelDomainElements, UndoManager amanagerUndo, Application.IDomainProject project) :
			base(aintActiveScenarioId, astringEngineTypeName, "CatchmentCalculationSummaryViewerModel", 6, amanager, anpm, achannelDomainElements, amanagerUndo, project)
		{
			// The count matches the eight ColumnDefinition entries added in
			// InitializeColumnDefinitions.
			SetColumnDefinitionCount(8);
			// Columns are added only if the base class has already set IsInitialized; otherwise
			// the guarded method returns without adding anything.
			InitializeColumnDefinitions();
		}

		public override IList ReportFieldDefinitions()
		{
			// No report field list is offered for this view.
			return null;
		}

		public override string ElementLabel
		{
			get
			{
				// The table spans many catchments, so there is no single element label.
				return string.Empty;
			}
		}

		#region Override Methods
		protected override void InitializeElementIds()
		{
			// Get all the active topology elements (subcatchments that are part of the HMI network).
			IField topologicalField = ((IDomainElementManager)this.Manager).DomainElementField(
				"HMIActiveTopologyIsActive", 
				"HMIActiveTopology");
			// There is room for one condition: the active-topology flag must equal true.
			FilterContextCollection lcolFilterContext = new FilterContextCollection(1);
			FilterContext contextEntriesTopology 
				= new FilterContext(topologicalField, ComparisonOperator.EqualTo, true);
			lcolFilterContext.Add(contextEntriesTopology);
			// An empty sort context leaves the order to the manager. The selected IDs replace
			// ElementIds rather than being appended.
			this.ElementIds = (HmIDCollection)((ISelectableManager)this.Manager).SelectElementIDs(new SortContextCollection(), lcolFilterContext);	
		}

		protected override void InitializeFieldDefinitions()
		{
			// This does nothing until the base class marks the model initialized.
			if(this.IsInitialized)
			{
				IEditField lfieldAttribute = null;
				IResultField lfieldResult = null;

				// Label
				lfieldAttribute = AttributeNamed("Label");
				this.FieldDefinitions.Add(new DomainFieldDefinition(this, lfieldAttribute, lfieldAttribute.Name, lfieldAttribute.DefaultValue));

				// Runoff Method
				lfieldAttribute = DomainAttributeNamed("RunoffMethodType", "Hydrologic");
				// The cast requires the runoff-method field to be an IEnumeratedField, so the
				// factory can offer its values as choices.
				this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(lfieldAttribute.Name, this, (IEnumeratedField)lfieldAttribute));

				// Loss Method
				lfieldAttribute = DomainAttributeNamed("LossMethodType", "Hydrologic");
				this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(lfieldAttribute.Name, this, (IEnumeratedField)lfieldAttribute));

				// Total Rain Depth
				TotalRainfallDepthField totalRainfallDepthField = new TotalRainfallDepthField(ActiveScenarioId, this.Manager.DomainDataSet);
				// A new TotalRainfallDepthField is created on each initialization, and its global
				// depth is fixed at that moment. Its default value is 0.0, shown with the Depth
				// formatter.
				FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, totalRainfallDepthField, totalRainfallDepthField.Name, 0.0, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Depth)]));

				// Area
				lfieldAttribute = DomainAttributeNamed("Hydrologic_Area", "Hydrologic");
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, lfieldAttribute, lfieldAttribute.Name, lfieldAttribute.DefaultValue, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Area_Medium)]));

				// Volume
				lfieldResult = ResultAttributeNamed("StandardCatchmentResults_RunoffVolume", "StandardCatchmentResults");
				// Result fields are non-time-variant, and their values are resolved through the
				// scenario manager.
				this.FieldDefinitions.Add(new UnitizedResultNonTimeVariantFieldDefinition(this, 
					(IResultNonTimeVariantField)lfieldResult, 
					this.Manager.DomainDataSet.ScenarioManager,
					NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.VolumeUnit)]));

				// TimeToPeak
				lfieldResult = ResultAttributeNamed("StandardCatchmentResults_TimeToPeak", "StandardCatchmentResults");
				this.FieldDefinitions.Add(new UnitizedResultNonTimeVariantFieldDefinition(this, 
					(IResultNonTimeVariantField)lfieldResult, 
					this.Manager.DomainDataSet.ScenarioManager,
					NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Extended)]));

				// Peak Runoff Rate
				lfieldResult = ResultAttributeNamed("StandardCatchmentResults_RunoffPeakDischarge", "StandardCatchmentResults");
				this.FieldDefinitions.Add(new UnitizedResultNonTimeVariantFieldDefinition(this, 
					(IResultNonTimeVariantField)lfieldResult, 
					this.Manager.DomainDataSet.ScenarioManager,
					NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)]));

				// Every definition is read-only, so the summary cannot change catchment data.
				this.SetReadOnly(this.FieldDefinitions);
			}
		}

		protected override void InitializeColumnDefinitions()
		{
			if(this.IsInitialized)
			{
				// Clearing IsInitialized before adding columns means a repeated call adds no
				// duplicate columns until something sets the flag again.
				this.IsInitialized = false;
				
				//label column
				this.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 15));

				// Runoff Method column
				this.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("RunoffMethodType"), 20));

				// Loss Method column
				this.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("LossMethodType"), 20));
								
				// Rain Depth column
				this.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(TOTALRAINFALLDEPTHFIELD), 15));
				
				// Area column
				this.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Hydrologic_Area"), 15));

				// Volume column
				this.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StandardCatchmentResults_RunoffVolume"), 15));

				// Rate column
				this.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StandardCatchmentResults_RunoffPeakDischarge"), 15));

				// TimeToPeak column
				this.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StandardCatchmentResults_TimeToPeak"), 15));
			}
		}

		protected override IEditField AttributeNamed(string astringFieldName)
		{
			return (IEditField)this.Manager.ModelingElementField(astringFieldName);
		}

		protected override IEditField DomainAttributeNamed(string astringFieldName, string astringAlternativeTypeName)
		{
			// The cast requires the manager to be an IDomainElementManager, as the constructor's
			// parameter type ensures; the same holds for both ResultAttributeNamed overloads.
			return (IEditField)((IDomainElementManager)this.Manager).DomainElementField(astringFieldName, astringAlternativeTypeName);
		}

		protected override IResultField ResultAttributeNamed(string astringResultFieldName, string astringRecordTypeName)
		{
			return (IResultField)((IDomainElementManager)this.Manager).ResultField(astringResultFieldName, astringRecordTypeName);
		}

		protected override IResultField ResultAttributeNamed(string astringResultFieldName, string astringEngineTypeName, string astringRecordTypeName)
		{
			return (IResultField)((IDomainElementManager)this.Manager).ResultField(astringResultFieldName, astringEngineTypeName, astringRecordTypeName);
		}
		#endregion

	}
	#endregion

	#region Class TotalRainfallDepthField
	/// <summary>
	/// Contains information needed for the rainfall depth field for the Catchment Calculation Summary.
	/// </summary>
	public class TotalRainfallDepthField : IUnitizedField
	{
		#region Private Member Fields

		private IDomainDataSet m_datasetDomain;
		/// <summary>
		/// This holds -1 until the constructor sets the fixed alternative type.
		/// </summary>
		private int m_intAlternativeTypeId = -1;
		private int m_intActiveScenarioId = -1;
		/// <summary>
		/// The scenario-level storm depth, computed once in the constructor and returned for every
		/// catchment that is not using local rainfall. It stays 0.0 when no event resolves.
		/// </summary>
		private double m_doubleGlobalRainfallDepth = 0.0;
		
		#endregion Private Member Fields

		#region Construction

		public TotalRainfallDepthField(int aintActiveScenarioId, IDomainDataSet adatasetDomain)
		{
			m_intActiveScenarioId = aintActiveScenarioId;
			m_datasetDomain = adatasetDomain;
			// This fixed alternative type is used to find the scenario's alternative and its
			// system storm-event field.
			m_intAlternativeTypeId = 10;
			// Computing the global depth here means later changes to the scenario's storm event
			// are not seen by this instance.
			SetGlobalRainfallCurveDepth();
		}

		#endregion Construction
		public object GetValue(int id)
		{
			// The double from GetDoubleValue is returned boxed as an object.
			return GetDoubleValue(id);
		}
		public int Id
		{
			get
			{
				return 0;
			}
		}
		public string Notes
		{
			get
			{
				return string.Empty;
			}
			set
			{
			}
		}
		
		public IDictionary GetValues(HmIDCollection ids)
		{
			// Bulk reads return an empty Hashtable, so values are available only one ID at a time
			// through GetValue or GetDoubleValue.
			return new System.Collections.Hashtable(0);
		}

		public IDictionary GetValues()
		{
			return new System.Collections.Hashtable(0);
		}

		#region IUnitizedField Members
		public string Name
		{
			get
			{
				return "TotalRainfallDepthField";
			}
		}
		
		
		public FieldDataType FieldDataType
		{
			get
			{
				return FieldDataType.Double;
			}
		}
		public string Label
		{
			get
			{
				// Name is used as the text key, so the label is whatever TextManager holds under
				// that key.
				return TextManager.Current[Name];
			}
			set
			{
			}
		}
		public string Category
		{
			get
			{
				return TextManager.Current["category_general"];
			}
			set
			{
			}
		}

		public UnitConversionManager.UnitIndex WorkingUnitIndex
		{
			get
			{
				// The working unit index and the storage unit index are the same fixed value, and
				// the working unit cannot be changed because the setter throws
				// NotSupportedException.
				return (UnitConversionManager.UnitIndex)108;
			}
			set
			{
				throw new NotSupportedException("Setting Working Unit for " + this.Name + " not supported.");
			}
		}
		#endregion

		public UnitConversionManager.UnitIndex StorageUnitIndex
		{
			get
			{
				return (UnitConversionManager.UnitIndex)108;
			}
		}

		/// <summary>
		/// Chooses per catchment. If the catchment's local-rainfall flag is true, the result is its
		/// own storm event's depth; otherwise it is the cached global depth. Example: with the flag
		/// set and additive depths 0.5, 1.0 and 0.25, the result is 1.75.
		/// </summary>
		public double GetDoubleValue(int id)
		{
			
			IDomainElementManager manager = DomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
			IField localRainfallField = manager.DomainElementField("RainfallRunoff_UseLocalRainfall", "RainfallRunoff");
			// The unboxing cast needs a non-null bool stored for this ID.
			bool blnUseLocalRainfall = (bool)localRainfallField.GetValue(id);
			if (blnUseLocalRainfall)
			{
				IField lstormEventField = manager.DomainElementField("RainfallRunoff_StormEventID", "RainfallRunoff");
				// A null storm event ID becomes 0, which GetTotalLocalRainfallDepth treats as no
				// event, answering 0.0.
				int intStormEventId = lstormEventField.GetValue(id) == null ? 0 : (int)lstormEventField.GetValue(id);
				return GetTotalLocalRainfallDepth(intStormEventId);
			}
			else 
				return GlobalRainfallDepth;
		}
		private IDomainDataSet DomainDataSet
		{
			get
			{
				return m_datasetDomain;
			}
		}

		private int AlternativeTypeId
		{
			get
			{
				return m_intAlternativeTypeId;
			}
		}

		private ISystemRecordField SystemRecordFieldNamed(int aintAlternativeTypeId, string astringFieldName) 
		{
			return DomainDataSet.AlternativeManager(aintAlternativeTypeId).SystemRecordField(astringFieldName);
		}

		private double GlobalRainfallDepth
		{
			get
			{
				return m_doubleGlobalRainfallDepth;
			}
			set
			{
				m_doubleGlobalRainfallDepth = value;
			}
		}

		private int ActiveScenarioId
		{
			get
			{
				return m_intActiveScenarioId;
			}
		}
		/// <summary>
		/// Reads the storm-event ID from the scenario's alternative of type AlternativeTypeId and
		/// converts that event to a depth. An ID of 0 or less, or one missing from the storm-event
		/// manager, sets 0.0. A data type that is neither Intensity nor Depth matches no case, so
		/// the initial 0.0 stays.
		/// </summary>
		private void SetGlobalRainfallCurveDepth()
		{
			IScenario scen = (IScenario)DomainDataSet.ScenarioManager.Element(ActiveScenarioId);
			int intAlternativeId = scen.AlternativeID(AlternativeTypeId);

			ISystemRecordField intGlobalStormEventField = SystemRecordFieldNamed(AlternativeTypeId, "RainfallRunoff_SystemStormEventID");
			int intStormEventId = intGlobalStormEventField.GetValue(intAlternativeId) == null ? 0 : (int)intGlobalStormEventField.GetValue(intAlternativeId);
			if (intStormEventId > 0)
			{
				ISupportElementManager manager = DomainDataSet.SupportElementManager((int)SupportElementType.StormEventElementManager);
				if (manager.Exists(intStormEventId))
				{
					IField elementTypeField = manager.SupportElementField("StormEventDataType");
					DataType dataType = (DataType)elementTypeField.GetValue(intStormEventId);
					switch (dataType)
					{
						case DataType.Intensity:
							GlobalRainfallDepth = GetIntensityDepth(intStormEventId, manager);
							break;
						case DataType.Depth:
							GlobalRainfallDepth = GetTotalDepth(intStormEventId, manager);
							break;
					}
				}
				else
				{
					GlobalRainfallDepth = 0.0;
				}
			}
			else
			{
				GlobalRainfallDepth = 0.0;					
			}
		}
		/// <summary>
		/// Works the same way as the global lookup, but returns the depth directly. It yields 0.0
		/// for a non-positive ID, a missing event, or an unmatched data type.
		/// </summary>
		private double GetTotalLocalRainfallDepth(int aintStormEventId)
		{
			if (aintStormEventId > 0)
			{
				ISupportElementManager manager = DomainDataSet.SupportElementManager((int)SupportElementType.StormEventElementManager);
				if (manager.Exists(aintStormEventId))
				{
					IField elementTypeField = manager.SupportElementField("StormEventDataType");
					DataType dataType = (DataType)elementTypeField.GetValue(aintStormEventId);
					switch (dataType)
					{
						case DataType.Intensity:
							return GetIntensityDepth(aintStormEventId, manager);
						case DataType.Depth:
							return GetTotalDepth(aintStormEventId, manager);
					}
				}
			}
			return 0.0;					
		}
		/// <summary>
		/// Sums intensity times increment over every intensity entry. Example: increment 0.5 with
		/// intensities 2, 4 and 1 gives 1.0 + 2.0 + 0.5 = 3.5. An empty list gives 0.0. The working
		/// units of both fields are set before their values are read.
		/// </summary>
		private double GetIntensityDepth(int aintStormEventId, ISupportElementManager amanagerStormEvent)
		{
			double ldblReturn = 0.0;			
			IField lfieldIncrement = amanagerStormEvent.SupportElementField("StormEvent_Increment");
			((IUnitizedField)lfieldIncrement).WorkingUnitIndex = (UnitConversionManager.UnitIndex)99;
			double ldblIncrement = (double)lfieldIncrement.GetValue(aintStormEventId);

			IField lfieldIntensities = amanagerStormEvent.SupportElementField("StormEventIntensities");
			ICollectionFieldListManager lelementListManager = (ICollectionFieldListManager)lfieldIntensities.GetValue(aintStormEventId);
			IField lfield = lelementListManager.Field("StormEventIntensities_StormEventIntensity");
			((IUnitizedField)lfield).WorkingUnitIndex = (UnitConversionManager.UnitIndex)110;
			// Here i is the row index within the event's intensity list, not an element ID.
			for (int i = 0; i < lelementListManager.Count; ++i)
			{
				ldblReturn += (double)lfield.GetValue(i) * ldblIncrement;
			}
			return ldblReturn;
		}
		/// <summary>
		/// Additive entries are summed, while for cumulative entries only the last one is taken.
		/// Example: 0.2, 0.7 and 1.1 give 2.0 as additive but 1.1 as cumulative. An empty list, or
		/// a depth type matching neither case, gives 0.0.
		/// </summary>
		private double GetTotalDepth(int aintStormEventId, ISupportElementManager amanagerStormEvent)
		{
			// Check the depth type - cumulative or additive.
			double ldblReturn = 0.0;			
			IField lfieldDepthType = amanagerStormEvent.SupportElementField("StormEventDepthType");
			IField lfieldDepthsCollection = amanagerStormEvent.SupportElementField("StormEventDepths");
			// Now get the depths.
			ICollectionFieldListManager lelementListManager = (ICollectionFieldListManager)lfieldDepthsCollection.GetValue(aintStormEventId);
			IField lfield = lelementListManager.Field("StormEventDepths_StormEventDepth");
			((IUnitizedField)lfield).WorkingUnitIndex = (UnitConversionManager.UnitIndex)108;

			switch ((DepthType)lfieldDepthType.GetValue(aintStormEventId))
			{
				case DepthType.Additive:
					for (int i = 0; i < lelementListManager.Count; ++i)
						ldblReturn += (double)lfield.GetValue(i);
					break;
				case DepthType.Cumulative:
					// This guard keeps Count - 1 from reaching -1 on an empty depth list.
					if (lelementListManager.Count > 0)
						ldblReturn = (double)lfield.GetValue(lelementListManager.Count - 1);
					break;
			}
			return ldblReturn;
		}
	}
	#endregion
}

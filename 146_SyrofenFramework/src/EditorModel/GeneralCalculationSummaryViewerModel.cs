/*
 * Builds one read-only summary table across several element types. The constructor stores the type
 * IDs, sets IsInitialized itself, and then runs element-ID, field and column initialization in
 * that order, since columns look up field definitions by name. InitializeElementIds visits each
 * type in turn and appends its active-topology IDs to a single list. The fields are a label, the
 * element type, a branch ID result and four statistics, each statistic given an int array and the
 * active scenario ID. The columns show time to peak flow before peak flow, which differs from the
 * field order.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.EditorModel
{
	/// <summary>
	/// Summary of peak flow, velocity and maximum RENDATIA across several element types in the active
	/// topology, gathered into one table.
	/// </summary>
	public class GeneralCalculationSummaryViewerModel : CalculationSummaryViewerModelBase
	{
		#region Private Member & Attributes
		/// <summary>
		/// The order of these IDs sets the order in which each type's elements are appended to
		/// ElementIds.
		/// </summary>
		private int[] m_intElementTypeIds;
		#endregion Private Member & Attributes
		public GeneralCalculationSummaryViewerModel(int aintActiveScenarioId, string astringEngineTypeName, IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel achannelDomainElements, UndoManager amanagerUndo, Application.IDomainProject project, int[] aintElementTypeIds) :
			base(aintActiveScenarioId, astringEngineTypeName, "GeneralCalculationSummaryViewerModel", -1, amanager, anpm, achannelDomainElements, amanagerUndo, project)
		{
			m_intElementTypeIds = aintElementTypeIds;
			// This is set here because the constructor drives initialization itself; each
			// Initialize method below does nothing while the flag is false.
			IsInitialized = true;
			InitializeElementIds();
			InitializeFieldDefinitions();
			SetColumnDefinitionCount(8);
			InitializeColumnDefinitions();
		}
		public override IList ReportFieldDefinitions()
		{
			return null;
		}
		public override string ElementLabel
		{
			get
			{
				return string.Empty;
			}
		}
		
		#region Protected Properties
		protected override bool DelayInitializeFieldDefinitions
		{
			// Returns true to the base class, while this constructor builds the field definitions
			// itself.
			get { return true; }
		}
		#endregion

		#region Override Methods
		protected override void InitializeElementIds()
		{
			if (IsInitialized)
			{
				// A fresh collection is made on each call, so a repeated call rebuilds the list
				// rather than growing it.
				ElementIds = new HmIDCollection();
				for (int i = 0; i < ElementTypeIds.Length; ++i)
				{
					// Get all the active topology elements (elements that are part of the HMI network).
					int intElementTypeId = ElementTypeIds[i];
					// Each type has its own manager, and the topology filter is built from that
					// manager's own flag field.
					IDomainElementManager lmanagerDomainElements = Manager.DomainDataSet.DomainElementManager(intElementTypeId);
					IField topologicalField = lmanagerDomainElements.DomainElementField(
						"HMIActiveTopologyIsActive", 
						"HMIActiveTopology");
					FilterContextCollection lcolFilterContext = new FilterContextCollection(1);
					FilterContext contextEntriesTopology 
						= new FilterContext(topologicalField, ComparisonOperator.EqualTo, true);
					lcolFilterContext.Add(contextEntriesTopology);
					// The delayed collection is disposed when the using block ends; AddRange runs
					// inside the block while it is still open.
					using (IHmIDDelayedCollection lcolElementIds = lmanagerDomainElements.SelectElementIDs(new SortContextCollection(), lcolFilterContext))
					{
						if (lcolElementIds.Count > 0)
						{
							int l = lcolElementIds[lcolElementIds.Count - 1];
						}
						// Combine the list of element ids.
						ElementIds.AddRange((HmIDCollection)lcolElementIds);					
					}
				}
			}
		}

		protected override void InitializeFieldDefinitions()
		{
			if(this.IsInitialized)
			{
				IEditField lfieldAttribute = null; 
				IResultField lfieldResult = null;

				// Label
				lfieldAttribute = (IEditField)Manager.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.All, 0);
				FieldDefinitions.Add(new DomainFieldDefinition(this, lfieldAttribute, lfieldAttribute.Name, lfieldAttribute.DefaultValue));

				// Element Type
				FieldDefinitions.Add(new DomainElementTypeFieldDefinition(this, this.Manager.DomainDataSet));

				// Branch ID
				lfieldResult = ResultAttributeNamed("FloodwaveElementResults_BranchID", this.EngineTypeName, "FloodwaveElementResults");
				// The branch ID is shown as a plain domain field with default 0, without a unit
				// formatter.
				FieldDefinitions.Add(new DomainFieldDefinition(this, lfieldResult, lfieldResult.Name, 0));				

				// Peak Flow
				lfieldResult = ResultAttributeNamed("StandardLinkStatistics_LinkMaxFlow", this.EngineTypeName, "StandardLinkStatistics");
				// The three link statistics share one int array. The Max RENDATIA field below
				// receives a longer array of its own.
				FieldDefinitions.Add(new SummaryResultUnitizedFieldDefinition(this, 
					(IResultNonTimeVariantField)lfieldResult, 
					this.Manager.DomainDataSet.ScenarioManager,
					this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)],
					new int[] { 3, 4, 10, 14 }, 
					ActiveScenarioId));

				// Time Peak Flow
				lfieldResult = ResultAttributeNamed("StandardLinkStatistics_LinkTimeToMaxFlow", this.EngineTypeName, "StandardLinkStatistics");
				FieldDefinitions.Add(new SummaryResultUnitizedFieldDefinition(this, 
					(IResultNonTimeVariantField)lfieldResult, 
					this.Manager.DomainDataSet.ScenarioManager,
					this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Extended)], 
					new int[] { 3, 4, 10, 14 }, 
					ActiveScenarioId));
				
				// Peak Velocity
				lfieldResult = ResultAttributeNamed("StandardLinkStatistics_LinkMaxVelocity", this.EngineTypeName, "StandardLinkStatistics");
				FieldDefinitions.Add(new SummaryResultUnitizedFieldDefinition(this, 
					(IResultNonTimeVariantField)lfieldResult, 
					this.Manager.DomainDataSet.ScenarioManager,
					this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Velocity)],
					new int[] { 3, 4, 10, 14 }, 
					ActiveScenarioId));
				
				// Max RENDATIA
				lfieldResult = ResultAttributeNamed("StandardStatistics_MaximumRENDATIA", this.EngineTypeName, "StandardStatistics");
				FieldDefinitions.Add(new SummaryResultUnitizedFieldDefinition(this, 
					(IResultNonTimeVariantField)lfieldResult, 
					this.Manager.DomainDataSet.ScenarioManager,
					this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation)],
					new int[] {
								  2, 
								  4, 
								  3, 
								  14,
								  9,
								  10,
								  1, 
								  5,
								  7,
								  12,
								  15,
								  13
								  }, ActiveScenarioId));
								
				
				// All definitions are read-only, so the table cannot edit element data.
				SetReadOnly(FieldDefinitions);
			}
		}

		protected override void InitializeColumnDefinitions()
		{
			if(this.IsInitialized)
			{
				//label column
				ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 15));
                
				//type column
				ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("DomainElementTypeFieldDefinition"), 20));

				//ID
				ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("FloodwaveElementResults_BranchID"), 15));
				((ColumnDefinition)ColumnDefinitions[ ColumnDefinitions.Count - 1]).HorizontalAlignment = ColumnDefinitionHorizontalAlignment.Center;
				
				// Time Peak Flow column
				ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StandardLinkStatistics_LinkTimeToMaxFlow"), 15));

				// Peak Flow column
				ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StandardLinkStatistics_LinkMaxFlow"), 15));

				// Peak Velocity column
				ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StandardLinkStatistics_LinkMaxVelocity"), 15));
				
				// Max RENDATIA column
				ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StandardStatistics_MaximumRENDATIA"), 15));

			}
		}

		protected override IEditField AttributeNamed(string astringFieldName)
		{
			return (IEditField)Manager.DomainDataSet.FieldManager.ModelingElementField(astringFieldName, ModelingElementType.All, 0);
		}

		protected override IEditField DomainAttributeNamed(string astringFieldName, string astringAlternativeTypeName)
		{
            // No domain-attribute lookups are used here, so this returns null.
            return null;
		}

		protected override IResultField ResultAttributeNamed(string astringResultFieldName, string astringEngineTypeName, string astringRecordTypeName)
		{
			return (IResultField)this.Manager.DomainDataSet.FieldManager.ResultField(astringResultFieldName, astringEngineTypeName, astringRecordTypeName);
		}
		protected override IResultField ResultAttributeNamed(string astringResultFieldName, string astringRecordTypeName)
		{
			// The engine type is filled from EngineTypeName, so both overloads resolve fields for
			// the same engine.
			return (IResultField)this.Manager.DomainDataSet.FieldManager.ResultField(astringResultFieldName, this.EngineTypeName, astringRecordTypeName);
		}
		#endregion

		#region Private Properties
		private int[] ElementTypeIds
		{
			get { return m_intElementTypeIds; }
		}

		#endregion
	}
}

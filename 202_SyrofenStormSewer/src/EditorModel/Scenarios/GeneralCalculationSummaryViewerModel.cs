/*
 * Builds a read-only grid model that summarises results for the active elements of every element
 * type id the caller passes in. The constructor stores the type ids and sets IsInitialized. It
 * then collects the element ids, builds the field definitions (label, element type, branch id and
 * four unitized statistics), and finally builds the column definitions, which look those fields up
 * by name. Result fields are resolved against the engine type name given to the constructor. Each
 * statistic carries its own numeric formatter and its own list of element type ids.
 */
using System.Collections.Generic;
using System.Collections;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Support.User;
using Syrofen.Support.NumericalMethods;

namespace Syrofen.StormSewer.EditorModel.Scenarios
{
	/// <summary>
	/// Read-only summary across several element types, listing each active element's max flow, time
	/// to max flow, max velocity and max RENDATIA.
	/// </summary>
	public class GeneralCalculationSummaryViewerModel : CalculationSummaryViewerModelBase
	{
		//--Constructor--
		public GeneralCalculationSummaryViewerModel(int aintActiveScenarioId, 
											string astringEngineTypeName,
											IModelingElementManager amanager, 
											NumericPresentationManager anpm, 
											DomainElementEventChannel achannelDomainElements,
											UndoManager amanagerUndo,
											IDomainProject project,
											int[] aintElementTypeIds)
								 : base(aintActiveScenarioId,
									    astringEngineTypeName,
						                "GeneralCalculationSummaryViewerModel",
									    -1,
						                amanager, 
						                anpm, 
						                achannelDomainElements,
						                amanagerUndo,
										project)
		{
			// Must be stored before InitializeElementIds, which loops over this array through
			// ElementTypeIds; a null array throws there on Length.
			m_intElementTypeIds = aintElementTypeIds;
			// Each Initialize method below returns without doing anything unless IsInitialized is
			// true, so it is set before they run.
			IsInitialized = true;

			//--Abstract Setup--
			InitializeElementIds();
			
			// Field definitions are built before column definitions because each column finds its
			// field definition by name.
			InitializeFieldDefinitions();
			SetColumnDefinitionCount(8);
			InitializeColumnDefinitions();
		}


		#region Public Functions
		//----------------------------
		// ICalculationSummaryViewerModel
		//----------------------------

		public override IList ReportFieldDefinitions()
		{
			// No report field list is offered; callers receive null, not an empty list.
			return null;
		}

		#endregion


		#region Public Properties

		/// <summary>
		/// General Calculation Viewer doesn't have singular element.
		/// </summary>
		public override string ElementLabel
		{
			get
			{
				return string.Empty;
			}
		}

		#endregion


		#region Private Methods
		//-----------------------------
		// CalculationSummaryViewerModelBase
		//-----------------------------

		protected override void InitializeElementIds()
		{
			if (IsInitialized == true)
			{
				// ElementIds is replaced rather than appended to, so a second call rebuilds the
				// set from scratch, and an empty type array leaves it empty.
				ElementIds = new HmIDCollection();

				// Ids are added type by type in array order, so ElementIds holds them grouped by
				// element type.
				for (int i = 0; i < ElementTypeIds.Length; i++)
				{
					int intTypeModelingElementId = ElementTypeIds[i];

					//--Active Topology--
					IDomainElementManager emanager = Manager.DomainDataSet.DomainElementManager(intTypeModelingElementId);
					// Each element type has its own manager, so the active-topology field is
					// fetched again for every type.
					IField fieldActiveTopologyIsActive = emanager.DomainElementField("HMIActiveTopologyIsActive",
																						"HMIActiveTopology");

					FilterContextCollection fcc = new FilterContextCollection(1);
					// Only elements whose HMIActiveTopologyIsActive value equals true pass the
					// filter, so inactive elements never reach the summary.
					FilterContext context = new FilterContext(fieldActiveTopologyIsActive, ComparisonOperator.EqualTo, true);
					fcc.Add(context);

					// The empty sort collection applies no ordering; the delayed collection is
					// disposed when the block ends, after its ids have been added.
					using (IHmIDDelayedCollection ids = emanager.SelectElementIDs(new SortContextCollection(), fcc))
					{
						ElementIds.AddRange((HmIDCollection)ids);
					}
				}
			}

		}

		protected override void InitializeFieldDefinitions()
		{
			if (IsInitialized == true)
			{
				IEditField fieldLabel = null;
				IResultField rf = null;


				// Same lookup AttributeNamed performs, written inline here.
				fieldLabel = (IEditField)Manager.DomainDataSet.FieldManager.ModelingElementField("Label", 
																						ModelingElementType.DomainElement, 
																						0);
				// The definition is named by fieldLabel.Name and seeded with the field's default
				// value; SetReadOnly at the end still locks it.
				FieldDefinitions.Add(new DomainFieldDefinition(this, fieldLabel, fieldLabel.Name, fieldLabel.DefaultValue));

				FieldDefinitions.Add(new DomainElementTypeFieldDefinition(this, Manager.DomainDataSet));

				//--Results--
				rf = ResultAttributeNamed("FloodwaveElementResults_BranchID",
										    EngineTypeName,
											"FloodwaveElementResults");
				// Branch id is added as a plain domain definition with default 0, not a unitized
				// summary, so it gets no numeric formatter and no type list.
				FieldDefinitions.Add(new DomainFieldDefinition(this, rf, rf.Name, 0));

				rf = ResultAttributeNamed("FlowStatisticsResults_MaxFlow", EngineTypeName, "FlowStatisticsResults");
				// Max flow uses six significant figures and applies to the listed element type ids
				// only; if the looked-up field is not an IResultNonTimeVariantField the cast
				// throws InvalidCastException.
				FieldDefinitions.Add(new SummaryResultUnitizedFieldDefinition(this, 
																	(IResultNonTimeVariantField)rf, 
																	Manager.DomainDataSet.ScenarioManager,
																	NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SixSigFigures)],
																	new int[] { 3, 4, 10, 14 },
																	ActiveScenarioId));

				// Time values use no decimal places, unlike the flow beside them.
				rf = ResultAttributeNamed("FlowStatisticsResults_TimeToMaxFlow", EngineTypeName, "FlowStatisticsResults");
				FieldDefinitions.Add(new SummaryResultUnitizedFieldDefinition(this, 
																	(IResultNonTimeVariantField)rf, 
																	Manager.DomainDataSet.ScenarioManager,
																	NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.NoDecimalPlaces)],
																	new int[] { 3, 4, 10, 14 },
																	ActiveScenarioId));

				// Velocity takes the NinetyTwoDecimalPlaces formatter and the same type list as
				// the flow results.
				rf = ResultAttributeNamed("VelocityStatistics_MaxVelocity", EngineTypeName, "VelocityStatistics");
				FieldDefinitions.Add(new SummaryResultUnitizedFieldDefinition(this, 
																	(IResultNonTimeVariantField)rf, 
																	Manager.DomainDataSet.ScenarioManager,
																	NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.NinetyTwoDecimalPlaces)],
																	new int[] { 3, 4, 10, 14 },
																	ActiveScenarioId));

				// Max RENDATIA covers far more element types than the flow and velocity results, which
				// are restricted to types 3, 4, 10 and 14.
				rf = ResultAttributeNamed("StandardStatistics_MaximumRENDATIA", EngineTypeName, "StandardStatistics");
				FieldDefinitions.Add(new SummaryResultUnitizedFieldDefinition(this, 
																	(IResultNonTimeVariantField)rf, 
																	Manager.DomainDataSet.ScenarioManager,
																	NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.TwoDecimalPlaces)],
																	new int[] { 2, 4, 3, 14, 9, 10, 1, 5, 7, 12, 15, 13, 301 },
																	ActiveScenarioId));

				// Runs last so that every definition added above is marked read-only.
				SetReadOnly(FieldDefinitions);
			}
		}

		protected override void InitializeColumnDefinitions()
		{
			if (IsInitialized == true)
			{
				// Columns are found by definition name, so each name here must match one added in
				// InitializeFieldDefinitions; the second argument is the column width.
				ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 15));
				ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("DomainElementTypeFieldDefinition"), 20));
				ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("FloodwaveElementResults_BranchID"), 15));
				((ColumnDefinition)ColumnDefinitions[ColumnDefinitions.Count - 1]).HorizontalAlignment = ColumnDefinitionHorizontalAlignment.Right; 
				// Time to max flow is shown before max flow, the reverse of the definition order;
				// display order is set here alone.
				ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("FlowStatisticsResults_TimeToMaxFlow"), 15));
				ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("FlowStatisticsResults_MaxFlow"), 15));
				ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("VelocityStatistics_MaxVelocity"), 15));
				ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StandardStatistics_MaximumRENDATIA"), 15));
			}
		}

		protected override IEditField AttributeNamed(string astringFieldName)
		{
			return (IEditField)Manager.DomainDataSet.FieldManager.ModelingElementField(astringFieldName, ModelingElementType.DomainElement, 0);
		}

		protected override IEditField DomainAttributeNamed(string astringFieldName, string astringAlternativeTypeName)
		{
			//--Not Used--
			return null;
		}

		protected override IResultField ResultAttributeNamed(string astringResultFieldName, string astringEngineTypeName, string astringRecordTypeName)
		{
			return (IResultField)Manager.DomainDataSet.FieldManager.ResultField(astringResultFieldName, astringEngineTypeName, astringRecordTypeName);
		}

		/// <summary>
		/// Fills in this viewer's EngineTypeName, so it gives the same lookup as the three-argument
		/// form.
		/// </summary>
		protected override IResultField ResultAttributeNamed(string astringResultFieldName, string astringRecordTypeName)
		{
			return (IResultField)Manager.DomainDataSet.FieldManager.ResultField(astringResultFieldName, EngineTypeName, astringRecordTypeName);
		}


		protected override bool DelayInitializeFieldDefinitions
		{
			get
			{
				return true;
			}
		}
		#endregion


		#region Private Members

		int[] ElementTypeIds
		{
			get
			{
				return m_intElementTypeIds;
			}
		}
		/// <summary>
		/// Set only in the constructor and read through ElementTypeIds.
		/// </summary>
		int[] m_intElementTypeIds = null;

		#endregion
	}
}

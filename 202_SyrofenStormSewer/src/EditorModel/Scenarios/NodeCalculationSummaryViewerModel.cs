/*
 * Builds a read-only grid model of node results for the active elements of the element type ids
 * the caller passes in. The constructor sets IsInitialized and stores the type ids. It then
 * gathers the active element ids, reserves eleven columns, builds eleven field definitions, and
 * adds one column per definition, each looked up by name. The node and overflow statistics share
 * one list of element type ids, while the four catchbasin statistics get a list holding only id 2.
 * Times use no decimal places and flows use six significant figures.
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

namespace Syrofen.StormSewer.EditorModel.Scenarios
{
	/// <summary>
	/// Read-only per-node summary with no single element label and no report field list.
	/// </summary>
	public class NodeCalculationSummaryViewerModel : CalculationSummaryViewerModelBase
	{
		//--Constructor--
		public NodeCalculationSummaryViewerModel(int aintActiveScenarioId, 
												 string astringEngineTypeName,
												 IModelingElementManager amanager, 
												 NumericPresentationManager anpm, 
												 DomainElementEventChannel achannelDomainElements,
												 UndoManager amanagerUndo,
												 IDomainProject project,
											     int[] aintValidElementTypeIds)
								   : base(aintActiveScenarioId,
										  astringEngineTypeName,
								          "NodeCalculationSummaryViewerModel",
										  3,
									      amanager, 
									      anpm, 
									      achannelDomainElements,
									      amanagerUndo,
										  project)
		{
			// Set before any Initialize call, because each of them returns at once while
			// IsInitialized is false.
			IsInitialized = true;

			// InitializeElementIds reads this array through ElementTypeIds on the next call, so it
			// must be stored first; a null array throws there on Length.
			m_intValidElementTypeIds = aintValidElementTypeIds;

			//--Abstract Setup--
			InitializeElementIds();
			
			// The column count is reserved before any definitions exist, and it matches the eleven
			// columns InitializeColumnDefinitions adds.
			SetColumnDefinitionCount(11);
			InitializeFieldDefinitions();
			// Must run after InitializeFieldDefinitions because each column looks up its
			// definition by name.
			InitializeColumnDefinitions();
		}

		#region Public Functions

		//----------------------------
		// ICalculationSummaryViewerModel
		//----------------------------
		public override IList ReportFieldDefinitions()
		{
			// No report field list is offered; callers receive null rather than an empty list.
			return null;
		}

		#endregion


		#region Public Properties

		public override string ElementLabel
		{
			get
			{
				// Rows span many nodes, so no single element label applies.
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
				// ElementIds is replaced on each call, so rerunning rebuilds it; an empty type
				// array leaves it empty.
				ElementIds = new HmIDCollection();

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
					// Only elements whose HMIActiveTopologyIsActive value equals true are
					// selected.
					FilterContext context = new FilterContext(fieldActiveTopologyIsActive, ComparisonOperator.EqualTo, true);
					fcc.Add(context);

					// No sort order is applied; the delayed collection is disposed at the end of
					// the block, after its ids were added to ElementIds.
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

				// AttributeNamed looks the field up as a DomainElement modeling element field,
				// passing 0 as the last argument.
				fieldLabel = AttributeNamed("Label");
				FieldDefinitions.Add(new DomainFieldDefinition(this, fieldLabel, fieldLabel.Name, fieldLabel.DefaultValue));

				FieldDefinitions.Add(new DomainElementTypeFieldDefinition(this, Manager.DomainDataSet));

				//--Results--
				rf = ResultAttributeNamed("FloodwaveElementResults_BranchID",
										    EngineTypeName,
											"FloodwaveElementResults");
				// Branch id is a plain domain definition with default 0, so it has no formatter or
				// type list.
				FieldDefinitions.Add(new DomainFieldDefinition(this, rf, rf.Name, 0));

				// The two-argument overload supplies EngineTypeName, so every result field here
				// comes from the same engine.
				rf = ResultAttributeNamed("StandardNodeStatistics_TimeToMaxInflow", "StandardNodeStatistics");
				// The pattern pairs a time with its maximum. Time to max inflow uses
				// NoDecimalPlaces with the type list {1, 2, 5, 7, 12, 301}, and max inflow below
				// uses SixSigFigures with the same list.
				FieldDefinitions.Add(new SummaryResultUnitizedFieldDefinition(this, 
																	(IResultNonTimeVariantField)rf, 
																	Manager.DomainDataSet.ScenarioManager,
																	NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.NoDecimalPlaces)],
																	new int[] { 1, 2, 5, 7, 12, 301 },
																	ActiveScenarioId));
				rf = ResultAttributeNamed("StandardNodeStatistics_MaxCalcedInflow", "StandardNodeStatistics");
				FieldDefinitions.Add(new SummaryResultUnitizedFieldDefinition(this, 
																	(IResultNonTimeVariantField)rf, 
																	Manager.DomainDataSet.ScenarioManager,
																	NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SixSigFigures)],
																	new int[] { 1, 2, 5, 7, 12, 301 },
																	ActiveScenarioId));
                // The catchbasin statistics are given only element type 2, a narrower list than
                // the node and overflow results.
                rf = ResultAttributeNamed("StandardCatchbasinStatistics_TimeToMaximumInletFlow", "StandardCatchbasinStatistics");
				FieldDefinitions.Add(new SummaryResultUnitizedFieldDefinition(this, 
																	(IResultNonTimeVariantField)rf, 
																	Manager.DomainDataSet.ScenarioManager,
																	NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.NoDecimalPlaces)],
																	new int[] { 2 },
																	ActiveScenarioId));

				rf = ResultAttributeNamed("StandardCatchbasinStatistics_MaximumInletFlow", "StandardCatchbasinStatistics");
				FieldDefinitions.Add(new SummaryResultUnitizedFieldDefinition(this, 
																	(IResultNonTimeVariantField)rf, 
																	Manager.DomainDataSet.ScenarioManager,
																	NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SixSigFigures)],
																	new int[] { 2 },
																	ActiveScenarioId));

				rf = ResultAttributeNamed("StandardCatchbasinStatistics_TimeToMaximumCapturedFlow", "StandardCatchbasinStatistics");
				FieldDefinitions.Add(new SummaryResultUnitizedFieldDefinition(this, 
																	(IResultNonTimeVariantField)rf, 
																	Manager.DomainDataSet.ScenarioManager,
																	NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.NoDecimalPlaces)],
																	new int[] { 2 },
																	ActiveScenarioId));
				
				rf = ResultAttributeNamed("StandardCatchbasinStatistics_MaximumCapturedFlow", "StandardCatchbasinStatistics");
				FieldDefinitions.Add(new SummaryResultUnitizedFieldDefinition(this, 
																	(IResultNonTimeVariantField)rf, 
																	Manager.DomainDataSet.ScenarioManager,
																	NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SixSigFigures)],
																	new int[] { 2 },
																	ActiveScenarioId));

				// Overflow results reuse the node type list {1, 2, 5, 7, 12, 301}, with the same
				// time/flow formatter split.
				rf = ResultAttributeNamed("OverflowStatistics_TimeToMaximumOverflow", "OverflowStatistics");
				FieldDefinitions.Add(new SummaryResultUnitizedFieldDefinition(this, 
																	(IResultNonTimeVariantField)rf, 
																	Manager.DomainDataSet.ScenarioManager,
																	NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.NoDecimalPlaces)],
																	new int[] { 1, 2, 5, 7, 12, 301 },
																	ActiveScenarioId));

				rf = ResultAttributeNamed("OverflowStatistics_MaximumOverflow", "OverflowStatistics");
				FieldDefinitions.Add(new SummaryResultUnitizedFieldDefinition(this, 
																	(IResultNonTimeVariantField)rf, 
																	Manager.DomainDataSet.ScenarioManager,
																	NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SixSigFigures)],
																	new int[] { 1, 2, 5, 7, 12, 301 },
																	ActiveScenarioId));

				// Runs last so every definition added above is marked read-only.
				SetReadOnly(FieldDefinitions);
			}
		}

		protected override void InitializeColumnDefinitions()
		{
			if (IsInitialized == true)
			{
				// Each name must match a definition added in InitializeFieldDefinitions, or
				// FieldDefinitionNamed has nothing to find.
				ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 15));
				ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("DomainElementTypeFieldDefinition"), 15));
				// No HorizontalAlignment is set here, so the branch id column keeps the default
				// alignment.
				ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("FloodwaveElementResults_BranchID"), 15));
				// Columns follow the definition order, each time before its maximum, all 15 wide.
				ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StandardNodeStatistics_TimeToMaxInflow"), 15));
				ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StandardNodeStatistics_MaxCalcedInflow"), 15));
				ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StandardCatchbasinStatistics_TimeToMaximumInletFlow"), 15));
				ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StandardCatchbasinStatistics_MaximumInletFlow"), 15));
				ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StandardCatchbasinStatistics_TimeToMaximumCapturedFlow"), 15));
				ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StandardCatchbasinStatistics_MaximumCapturedFlow"), 15));
				ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("OverflowStatistics_TimeToMaximumOverflow"), 15));
				ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("OverflowStatistics_MaximumOverflow"), 15));
			}
		}

		protected override IEditField AttributeNamed(string astringFieldName)
		{
			return (IEditField)Manager.DomainDataSet.FieldManager.ModelingElementField(astringFieldName, ModelingElementType.DomainElement, 0);
		}

		protected override IResultField ResultAttributeNamed(string astringResultFieldName, string astringEngineTypeName, string astringRecordTypeName)
		{
			return (IResultField)Manager.DomainDataSet.FieldManager.ResultField(astringResultFieldName, astringEngineTypeName, astringRecordTypeName);
		}

		/// <summary>
		/// Delegates to the three-argument overload with this viewer's EngineTypeName.
		/// </summary>
		protected override IResultField ResultAttributeNamed(string astringResultFieldName, string astringRecordTypeName)
		{
			return ResultAttributeNamed(astringResultFieldName, EngineTypeName, astringRecordTypeName);
		}


		protected override bool DelayInitializeFieldDefinitions
		{
			get
			{
				return true;
			}
		}
		#endregion

		#region Private Property

		private int[] ElementTypeIds
		{
			get
			{
				return m_intValidElementTypeIds;
			}
		}
		/// <summary>
		/// Set only in the constructor and read through ElementTypeIds.
		/// </summary>
		int[] m_intValidElementTypeIds = null;

		#endregion
	}
}

/*
 * Supplies the editing, reporting and graphing model for a peak-flow estimated storage support
 * element, combining element input fields with results read from the "PondPackNumericalEngine"
 * result group "PeakFlowEstimatedStorageResults". InitializeFieldDefinitions registers inputs,
 * collections and scalar results, and NewReportGenerator later looks several of them up by name to
 * build report sections. GetGraphTypeList and GraphModelFor share one path: both open the engine's
 * result connection for the element if it is not active, then read the "EstimatedStorageGraphList"
 * collection. The integer values GetGraphTypeList returns are the graph list IDs that
 * GraphModelFor filters on. Report graph sections then hook chart drawing so a shaded polygon is
 * painted over each graph.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Drawing.Control.EditorModel.Domain;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.StormSewer.Components.PondMaker;
using Syrofen.StormSewer.EditorModel.Components;
using Syrofen.StormSewerProduct.Adapting.Collections.Components;
using Syrofen.StormSewerProduct.EditorModel.Collections.Components.Calculators;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using System.Drawing;
using System.Drawing.Drawing2D;
using Syrofen.Framework.Windows.Forms.Steema.Components;


namespace Syrofen.StormSewerProduct.EditorModel.Components.Calculators
{
	/// <summary>
	/// Report-capable editor model whose graphs come from the estimated storage result collections
	/// rather than from stored element data.
	/// </summary>
	public class PeakFlowEstimatedStorageListViewEditorModel : GraphicalSupportElementEditorModelBase, IReportEditorModelEx
	{
		/// <summary>
		/// Backing field for OverrideID, read and written only through that property in this class.
		/// </summary>
		private bool m_boolOverrideID;
		/// <summary>
		/// Backing field for OverrideElementID, read and written only through that property in this
		/// class.
		/// </summary>
		private int m_intOverrideElementID;	
		/// <summary>
		/// Backing field for UseScenarioIdForHasResults; it starts as true.
		/// </summary>
		private bool m_boolUseScenarioIdForHasResults = true;

		#region constructors

		/// <summary>
		/// Passes this model's name, a fixed numeric argument and the shared managers straight to
		/// the base; the field and column definitions are filled later by the overridden
		/// initializers.
		/// </summary>
		public PeakFlowEstimatedStorageListViewEditorModel(IModelingElementManager manager, NumericPresentationManager npm,
																	  SupportElementEventChannel channel, UndoManager undomanager,
																	  IApplicationModel aapplicationmodel)
			: base("PeakFlowEstimatedStorageListViewEditorModel",
					 116, manager, npm, channel, undomanager, aapplicationmodel)
		{
		}

		#endregion

      /// <summary>
      /// Builds the report in a fixed section order: element details, detention storage estimates,
      /// calculation time ranges, then one line graph per graphable estimate. The elementId
      /// argument goes to the generator, while the graph list and graph models below are read for
      /// this model's own ElementId.
      /// </summary>
      public override IReportGenerator NewReportGenerator(int elementId)
      {
         // The title is the localized "ReportTitle" text formatted with the localized standard
         // type name of ElementTypeID and the element label.
         IReportGenerator reportGenerator = new XtraReportGenerator(
            Name,
            TextManager.Current[
                  "ReportTitle",
                  TextManager.Current[StandardSupportElementTypeName.GetStandardSupportElementTypeName(ElementTypeID)],
                  ElementLabel
               ],
            0,
            elementId
         );

         IReportSection elementDetailsSection = new XtraReportSection("ElementDetailsSection", TextManager.Current["ElementDetailsSection"],
                                                       reportGenerator);
         // These names must match field definitions registered by the base or by
         // InitializeFieldDefinitions, because FieldDefinitionNamed looks them up by name.
         elementDetailsSection.FieldDefinitions.Add(FieldDefinitionNamed("ElementID"));
         elementDetailsSection.FieldDefinitions.Add(FieldDefinitionNamed("Label"));
         elementDetailsSection.FieldDefinitions.Add(FieldDefinitionNamed("Notes"));
         reportGenerator.ReportSections.Add(elementDetailsSection);

         // The collection section is bound to the result collection definition added in
         // InitializeFieldDefinitions, so its table shows engine results for the element.
         ITableReportSection detentionStorageEstimatesCollection =
            new XtraReportCollectionSection("DetentionStorageEstimatesCollection", TextManager.Current["DetentionStorageEstimatesCollection"],
                                       reportGenerator,
                                       (ICollectionFieldDefinition)FieldDefinitionNamed("DetentionStorageEstimatesCollection"));
         // The two collection sections use identical layout flags: group header shown, borders,
         // widths measured in characters, and wrapping for wide tables.
         detentionStorageEstimatesCollection.DisplayGroupHeader = true;
         detentionStorageEstimatesCollection.UseBorders = true;
         detentionStorageEstimatesCollection.UseColumnWidthInCharacters = true;
         detentionStorageEstimatesCollection.UseGroupHeader = true;
         detentionStorageEstimatesCollection.WrapTable = true;
         reportGenerator.ReportSections.Add(detentionStorageEstimatesCollection);

         ITableReportSection calculationTimeRangesCollection =
            new XtraReportCollectionSection("CalculationTimeRangesCollection", TextManager.Current["CalculationTimeRangesCollection"],
                              reportGenerator,
                              (ICollectionFieldDefinition)FieldDefinitionNamed("CalculationTimeRangesCollection"));
         calculationTimeRangesCollection.DisplayGroupHeader = true;
         calculationTimeRangesCollection.UseBorders = true;
         calculationTimeRangesCollection.UseColumnWidthInCharacters = true;
         calculationTimeRangesCollection.UseGroupHeader = true;
         calculationTimeRangesCollection.WrapTable = true;
         reportGenerator.ReportSections.Add(calculationTimeRangesCollection);

         // GetGraphTypeList never returns an empty list, so when results exist this branch is
         // always entered.
         IList graphList = GetGraphTypeList();
         if (graphList.Count > 0)
         {
            // A -1 value marks the "none" placeholder, which GetGraphTypeList adds only to an
            // otherwise empty list. Checking the first entry is therefore enough to skip every
            // graph section when nothing can be graphed.
            DictionaryEntryEx entry = (DictionaryEntryEx)graphList[0];
            if ((Int32)entry.Value != -1)
            {
               foreach (DictionaryEntryEx graphEntry in graphList)
               {
                  // The entry value is a graph list ID, not a list position, and GraphModelFor
                  // returns null when that ID does not resolve to exactly one row.
                  IGraphModel graphModel = GraphModelFor((Int32)graphEntry.Value);

                  // Entries with no graph model are skipped without placeholder sections, so the
                  // report can hold fewer graphs than the list has entries.
                  if (graphModel != null)
                  {
                     // The section name is the graph ID as text and its caption is the entry's
                     // string form; the graph is a line chart 800 units wide and scaled.
                     IGraphReportSection graphSection =
                        new XtraReportGraphSection(((Object)graphEntry.Value).ToString(), graphEntry.ToString(),
                                             reportGenerator,
                                             ChartType.Line, graphModel, false);
                     graphSection.UseGroupHeader = true;
                     graphSection.Scale = true;
                     graphSection.GraphWidth = 800;
                     // Hooking GraphRefreshed is what later attaches the AfterDraw handler that
                     // paints the shaded area onto each chart.
                     graphSection.GraphRefreshed += new GraphRefreshedEventHandler(GraphSection_Refreshed);
                     reportGenerator.ReportSections.Add(graphSection);
                  }
               }
            }
         }

         return reportGenerator;
      }

      #region IReportEditorModelEx** members

      /// <summary>
      /// Uses the element currently being edited.
      /// </summary>
      public IList GetGraphTypeList()
      {
         return GetGraphTypeList(ElementId);
      }


      /// <summary>
      /// Lists the graphable estimates for element id as entries whose value is a graph list ID.
      /// The minimum, linear, curvilinear and maximum estimate types are always listed. Scs is
      /// listed only when the element's TotalInflowVolume input is true, and any other type is
      /// skipped. For example, rows typed Linear, Scs and MinimumEstimate with TotalInflowVolume
      /// false give two entries. If no row qualifies, or the element has no results, a single
      /// "none" entry with value -1 is returned.
      /// </summary>
      public IList GetGraphTypeList(Int32 id)
      {
         INumericalEngine numericalEngine = Manager.DomainDataSet.NumericalEngine("PondPackNumericalEngine");

         // The result connection must be open for the element before HasResults and the result
         // fields can be queried.
         if (!numericalEngine.ResultDataConnection.IsActive(id))
         {
            numericalEngine.ResultDataConnection.Open(id);
         }

         IList tempList = new ArrayList();

         if (numericalEngine.ResultDataConnection.HasResults(id))
         {
            IResultNonTimeVariantField component = Manager.DomainDataSet.FieldManager.ResultField("EstimatedStorageGraphList", "PondPackNumericalEngine",
                                                                  "PeakFlowEstimatedStorageResults") as IResultNonTimeVariantField;
            // The non-time-variant result value is the graph list collection itself, with one row
            // per estimate.
            ICollectionFieldListManager fieldManager = (ICollectionFieldListManager)component.GetValue(id, id);
            IField estimatedStorageGraphListLabelField = fieldManager.Field("EstimatedStorageGraphList_Label");
            IField estimatedStorageGraphListIDField = fieldManager.Field("EstimatedStorageGraphList_ID");
            IField estimatedStorageGraphListTagField = fieldManager.Field("EstimatedStorageGraphList_Tag");
            IField calculationTypeField = fieldManager.Field("EstimateStorageCalculationType");
            // This is an element input, not a result, and it decides whether the Scs row becomes a
            // graph entry.
            IField tiv = SupportElementField("PeakFlowEstimatedStorage_TotalInflowVolume");
            bool totalInflowVolume = (Boolean)tiv.GetValue(id);

            for (Int32 i = 0; i < fieldManager.Count; i++)
            {
               // The loop index is passed as the row id, so the rows are taken as addressed by
               // position 0 to Count-1.
               PeakEstimateType calculationType = (PeakEstimateType)(calculationTypeField.GetValue(i));

               switch (calculationType)
               {
                  case PeakEstimateType.LinearEstimate:
                  case PeakEstimateType.Curvilinear:
                  case PeakEstimateType.MaximumEstimate:
                  case PeakEstimateType.MinimumEstimate:
                     // The key is the localized "PeakEstimateLabel" text formatted with the row's
                     // label and tag, and the value is the row's graph list ID, which
                     // GraphModelFor expects as its index.
                     tempList.Add(new DictionaryEntryEx(TextManager.Current["PeakEstimateLabel",
                                             (String)estimatedStorageGraphListLabelField.GetValue(i),
                                             (String)estimatedStorageGraphListTagField.GetValue(i)
                                          ],
                                          (Int32)estimatedStorageGraphListIDField.GetValue(i), DictionaryEntryExStringType.Key));
                     break;
                  case PeakEstimateType.Scs:
                     if (totalInflowVolume)
                     {
                        tempList.Add(new DictionaryEntryEx(TextManager.Current["PeakEstimateLabel",
                                                (String)estimatedStorageGraphListLabelField.GetValue(i),
                                                (String)estimatedStorageGraphListTagField.GetValue(i)
                                             ],
                                             (Int32)estimatedStorageGraphListIDField.GetValue(i), DictionaryEntryExStringType.Key));
                     }
                     break;
               }
            }

            // The placeholder keeps the list non-empty so that callers always have an entry to
            // select.
            if (tempList.Count == 0)
            {
               tempList.Add(new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], -1, DictionaryEntryExStringType.Key));
            }
         }
         else
         {
            tempList.Add(new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], -1, DictionaryEntryExStringType.Key));
         }
         return tempList;
      }

      /// <summary>
      /// Resolves the graph for the element currently being edited.
      /// </summary>
      public IGraphModel GraphModelFor(Int32 index)
      {
         return GraphModelFor(ElementId, index);
      }

      /// <summary>
      /// Builds a graph model for the graph list row whose ID equals index; despite its name, index
      /// is that ID, not a list position. Null is returned when the element has no results, when
      /// the ID matches anything other than exactly one row, or when a non-Scs estimate has no
      /// unique hydrograph row. The model comes from an EstimatedStorageHydrographTableEditorModel
      /// built over the matched collections.
      /// </summary>
      public IGraphModel GraphModelFor(Int32 id, Int32 index)
      {
         INumericalEngine numericalEngine = Manager.DomainDataSet.NumericalEngine("PondPackNumericalEngine");

         if (!numericalEngine.ResultDataConnection.IsActive(id))
         {
            numericalEngine.ResultDataConnection.Open(id);
         }

         if (numericalEngine.ResultDataConnection.HasResults(id))
         {
            // This is the same graph list collection that GetGraphTypeList reads, so the IDs it
            // handed out can be found here.
            IResultNonTimeVariantField component = Manager.DomainDataSet.FieldManager.ResultField("EstimatedStorageGraphList",
                           "PondPackNumericalEngine", "PeakFlowEstimatedStorageResults") as IResultNonTimeVariantField;
            ICollectionFieldListManager fieldManager = (ICollectionFieldListManager)component.GetValue(id, id);
            IField estimatedStorageGraphListLabelField = fieldManager.Field("EstimatedStorageGraphList_Label");
            IField estimatedStorageGraphListIDField = fieldManager.Field("EstimatedStorageGraphList_ID");
            IField estimatedStorageTypeField = fieldManager.Field("EstimateStorageCalculationType");
            // Each estimate type has its own link field that points back from its hydrograph row
            // to the graph list ID.
            IField lowerBgIDField = fieldManager.Field("HydrographType_LowerBoundaryID");
            IField linearIDField = fieldManager.Field("HydrographType_LinearOutflowID");
            IField curvilinearIDField = fieldManager.Field("HydrographType_CurvilinearID");
            IField upperBGIDField = fieldManager.Field("HydrographType_UpperBoundaryID");

            FilterContextCollection filterContextCollection = new FilterContextCollection();
            filterContextCollection.Add(estimatedStorageGraphListIDField, ComparisonOperator.EqualTo, index);
            // The sort context is empty because only the count and the first ID of the result are
            // used.
            HmIDCollection estimatedIDs = (HmIDCollection)((ISelectableManager)fieldManager).SelectElementIDs(new SortContextCollection(), filterContextCollection);                

            //the query should only have returned one row
            if (estimatedIDs.Count == 1)
            {
               IField resultsField = null;	

               //clear out the filter context collection
               filterContextCollection.Clear();
               // The estimate type of the matched row decides which results collection and link
               // field are used below.
               PeakEstimateType ptype = (PeakEstimateType)estimatedStorageTypeField.GetValue(estimatedIDs[0]);
               // Each non-Scs type pairs a results collection with a filter on its link field
               // equal to the matched row's graph list ID. Scs matches no case, so resultsField
               // stays null and the filter stays empty until the Scs branch refills it.
               switch (ptype)
               {
                  case PeakEstimateType.MinimumEstimate:
                     resultsField = fieldManager.Field("LowerBoundaryCollection");
                     filterContextCollection.Add(lowerBgIDField, ComparisonOperator.EqualTo, 
                                                               (Int32)estimatedStorageGraphListIDField.GetValue(estimatedIDs[0]));
                     break;
                  case PeakEstimateType.LinearEstimate:
                     resultsField = fieldManager.Field("LinearOutflowCollection");
                     filterContextCollection.Add(linearIDField, ComparisonOperator.EqualTo, 
                                                               (Int32)estimatedStorageGraphListIDField.GetValue(estimatedIDs[0]));
                     break;
                  case PeakEstimateType.Curvilinear:
                     resultsField = fieldManager.Field("CurvilinearCollection");
                     filterContextCollection.Add(curvilinearIDField, ComparisonOperator.EqualTo, 
                                                               (Int32)estimatedStorageGraphListIDField.GetValue(estimatedIDs[0]));
                     break;
                  case PeakEstimateType.MaximumEstimate:
                     resultsField = fieldManager.Field("UpperBoundaryCollection");
                     filterContextCollection.Add(upperBGIDField, ComparisonOperator.EqualTo, 
                                                               (Int32)estimatedStorageGraphListIDField.GetValue(estimatedIDs[0]));
                     break;
               }


               // Scs rows have no separate results collection, so they take the branch that graphs
               // inflow only.
               if (((PeakEstimateType)estimatedStorageTypeField.GetValue(estimatedIDs[0])) != PeakEstimateType.Scs)
               {
                  IField ifcField = fieldManager.Field("InflowHydrographCollection");
                  // This query finds the row whose type-specific link ID equals the matched graph
                  // list ID; that row holds the inflow hydrograph collection.
                  HmIDCollection targetedIDs = (HmIDCollection)((ISelectableManager)fieldManager).SelectElementIDs(new SortContextCollection(), filterContextCollection);
                  //the query should only have returned on row
                  if (estimatedIDs.Count == 1 && targetedIDs.Count == 1)
                  {
                     ICollectionFieldListManager ifcCollection = (ICollectionFieldListManager)ifcField.GetValue(targetedIDs[0]);
                     EstimatedStorageHydrographTableEditorModel tableEditorModel =
                        new EstimatedStorageHydrographTableEditorModel(resultsField.GetValue(estimatedIDs[0]) as ICollectionFieldListManager,
                                                         ifcCollection, resultsField.Name,
                                                         NumericPresentationManager,
                                                         new CollectionEventArgs(ApplicationModel));
                     return tableEditorModel.GraphModel();
                  }
               }
               else
               {
                  IField ifcField = fieldManager.Field("InflowHydrographCollection");
                  // With the filter cleared earlier, this restores the ID criterion, so the
                  // targeted row is the matched graph list row itself.
                  filterContextCollection.Add(estimatedStorageGraphListIDField, ComparisonOperator.EqualTo, index);
                  HmIDCollection targetedIDs = (HmIDCollection)((ISelectableManager)fieldManager).SelectElementIDs(new SortContextCollection(), filterContextCollection);
                  ICollectionFieldListManager ifcCollection = (ICollectionFieldListManager)ifcField.GetValue(targetedIDs[0]);                  
                  EstimatedStorageHydrographTableEditorModel tableEditorModel =
                     new EstimatedStorageHydrographTableEditorModel(ifcCollection, ifcCollection, ifcField.Name,
                                                      NumericPresentationManager,
                                                      new CollectionEventArgs(ApplicationModel));
                  return tableEditorModel.GraphModel();
               }
            }
         }

         return null;
      }

      /// <summary>
      /// Default graph choice for the element currently being edited.
      /// </summary>
      public Int32 DefaultSelection()
      {
         return DefaultSelection(ElementId);
      }

      /// <summary>
      /// Returns 0 for any id, which selects the first entry of the graph list, the "none"
      /// placeholder when nothing can be graphed.
      /// </summary>
      public Int32 DefaultSelection(Int32 id)
      {
         return 0;
      }

      #endregion

      #region properties

      /// <summary>
      /// Stored and returned unchanged; nothing in this class reads it.
      /// </summary>
      public Boolean OverrideID
		{
			get { return m_boolOverrideID; }
			set { m_boolOverrideID = value; }
		}

		/// <summary>
		/// Stored and returned unchanged; nothing in this class reads it.
		/// </summary>
		public Int32 OverrideElementID
		{
			get { return m_intOverrideElementID; }
			set { m_intOverrideElementID = value; }
		}

		/// <summary>
		/// Stored and returned unchanged, true unless set otherwise; nothing in this class reads
		/// it.
		/// </summary>
		public bool UseScenarioIdForHasResults
		{
			get { return m_boolUseScenarioIdForHasResults; }
			set { m_boolUseScenarioIdForHasResults = value; }
		}
		#endregion

		#region initialization

		/// <summary>
		/// Base definitions are added first, then editable inputs, then the input and result
		/// collections, then the scalar results. Plain inputs use the edit field's default value,
		/// while measured inputs also get a numeric formatter looked up by their field type's
		/// NumericFormatterName. Definition names come from the domain fields, which is how
		/// FieldDefinitionNamed and the report sections find them.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			base.InitializeFieldDefinitions();
			IField field = null;

			field = SupportElementField("PeakFlowEstimatedStorage_LinearOutflowEst");
			FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue));

			field = SupportElementField("PeakFlowEstimatedStorage_UpperBoundary");
			FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue));

			field = SupportElementField("PeakFlowEstimatedStorage_LowerBoundary");
			FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue));

			field = SupportElementField("PeakFlowEstimatedStorage_TotalInflowVolume");
			FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue));

			field = SupportElementField("PeakFlowEstimatedStorage_CurvilinearOutflowEstimate");
			FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue));

			field = SupportElementField("PeakFlowEstimatedStorage_CurvilinearStretch");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue,
                                                       NumericPresentationManager[(field as IDomainField).FieldType.
                                                                                    NumericFormatterName]));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = Stretch_ReadOnly;

			field = SupportElementField("PondDimension");
			// PondDimension is an enumerated field, so it gets a choice definition instead of a
			// numeric one.
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, (IEnumeratedField) field));


			field = SupportElementField("PeakFlowEstimatedStorage_TopSurfaceArea");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue,
                                                       NumericPresentationManager[(field as IDomainField).FieldType.
                                                                                     NumericFormatterName]));

			field = SupportElementField("PeakFlowEstimatedStorage_SideSlope");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue,
                                                       NumericPresentationManager[(field as IDomainField).FieldType.
                                                                                     NumericFormatterName]));

			field = SupportElementField("PeakFlowEstimatedStorage_FreeboardDepth");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue,
                                                       NumericPresentationManager[(field as IDomainField).FieldType.
                                                                                     NumericFormatterName]));

			field = SupportElementField("PeakFlowEstimatedStorage_TopPondElevation");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue,
                                                       NumericPresentationManager[(field as IDomainField).FieldType.
                                                                                     NumericFormatterName]));
			field = SupportElementField("PeakFlowEstimatedStorage_PondDepth");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue,
                                                       NumericPresentationManager[(field as IDomainField).FieldType.
                                                                                     NumericFormatterName]));

			field = SupportElementField("PeakFlowEstimatedStorage_PipeDiameter");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue,
                                                       NumericPresentationManager[(field as IDomainField).FieldType.
                                                                                     NumericFormatterName]));

			field = SupportElementField("PeakFlowEstimatedStorage_DiameterIncrement");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue,
                                                       NumericPresentationManager[(field as IDomainField).FieldType.
                                                                                     NumericFormatterName]));
			field = SupportElementField("PeakFlowEstimatedStorage_PipeLength");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue,
                                                       NumericPresentationManager[(field as IDomainField).FieldType.
                                                                                     NumericFormatterName]));
			field = SupportElementField("PeakFlowEstimatedStorage_NumberOfBarrels");
			FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue));
	
			// Editable input collection shown through EstimatedStorageCollectionTableEditorModel,
			// with the project passed along.
			field = SupportElementField("EstimatedStorageCollection");
			FieldDefinitions.Add(
			   new EstimatedStorageCollectionFieldDefinition(field.Name,
			                                                 typeof (EstimatedStorageCollectionTableEditorModel),
			                                                 this, NumericPresentationManager,
			                                                 field, field.Name, (field as IEditField).DefaultValue, Project));

			// Result collections start from an empty collection manager as their default; the
			// report builds its detention storage and time range sections from these definitions.
			field = Manager.DomainDataSet.FieldManager.ResultField("DetentionStorageEstimatesCollection", "PondPackNumericalEngine",
                           "PeakFlowEstimatedStorageResults");
			FieldDefinitions.Add(new ComponentResultCollectionFieldDefinition(field.Name, typeof(DetentionStorageEstimatesCollectionTableEditorModel),
                                                              this, NumericPresentationManager, field, field.Name,
                                                              (field as ICollectionField).GetEmptyCollectionFieldListManager(),
                                                              Manager.DomainDataSet));

			field = Manager.DomainDataSet.FieldManager.ResultField("CalculationTimeRangesCollection", "PondPackNumericalEngine",
                           "PeakFlowEstimatedStorageResults");
			FieldDefinitions.Add(new ComponentResultCollectionFieldDefinition(field.Name, typeof(CalculationTimeRangesCollectionTableEditorModel),
                                                              this, NumericPresentationManager, field, field.Name,
                                                              (field as ICollectionField).GetEmptyCollectionFieldListManager(),
                                                              Manager.DomainDataSet));


			// Each scalar result is read from the same engine result group through the helper
			// below.
			FieldDefinitions.Add(NewResultFieldDefinition("PeakFlowEstimatedStorageResults_MaximumComputedStorage"));
			FieldDefinitions.Add(NewResultFieldDefinition("PeakFlowEstimatedStorageResults_EstimatedLength"));
			FieldDefinitions.Add(NewResultFieldDefinition("PeakFlowEstimatedStorageResults_EstimatedDiameter"));
			FieldDefinitions.Add(NewResultFieldDefinition("PeakFlowEstimatedStorageResults_VolumeBelowFreeboard"));
			FieldDefinitions.Add(NewResultFieldDefinition("PeakFlowEstimatedStorageResults_VolumeAboveFreeboard"));
			FieldDefinitions.Add(NewResultFieldDefinition("PeakFlowEstimatedStorageResults_TotalPondVolume"));
			FieldDefinitions.Add(NewResultFieldDefinition("PeakFlowEstimatedStorageResults_PondDepth"));
			FieldDefinitions.Add(NewResultFieldDefinition("PeakFlowEstimatedStorageResults_TopPondElevation"));
			FieldDefinitions.Add(NewResultFieldDefinition("PeakFlowEstimatedStorageResults_TopSurfaceArea"));
			FieldDefinitions.Add(NewResultFieldDefinition("PeakFlowEstimatedStorageResults_FreeboardElevation"));
			FieldDefinitions.Add(NewResultFieldDefinition("PeakFlowEstimatedStorageResults_FreeboardSurfaceArea"));
			FieldDefinitions.Add(NewResultFieldDefinition("PeakFlowEstimatedStorageResults_BottomElevation"));
			FieldDefinitions.Add(NewResultFieldDefinition("PeakFlowEstimatedStorageResults_BottomSurfaceArea"));
		}

		/// <summary>
		/// The list view shows only the element label, in a column 15 wide.
		/// </summary>
		protected override void InitializeColumnDefinitions()
		{
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 15));
		}

		#endregion
		
		#region accessor helpers

		/// <summary>
		/// Wraps one named scalar result as a unitized definition formatted by its field type.
		/// GetElementId is passed as a delegate rather than the current id value, so the element is
		/// looked up at the time the definition asks for it.
		/// </summary>
		private IFieldDefinition NewResultFieldDefinition(String fieldName)
		{
			IResultNonTimeVariantField field = Manager.DomainDataSet.FieldManager.ResultField(fieldName, "PondPackNumericalEngine",
                                                                "PeakFlowEstimatedStorageResults") as IResultNonTimeVariantField;
			return new ComponentResultUnitizedFieldDefinition(this, field,
                                                         Manager.DomainDataSet.ScenarioManager,
                                                         NumericPresentationManager[(field as IDomainField).FieldType.
                                                                                       NumericFormatterName], GetElementId,null);
		}
		/// <summary>
		/// Makes the curvilinear stretch read-only unless the curvilinear outflow estimate is
		/// switched on for that element; for example, true gives false, so the stretch is editable.
		/// </summary>
		private Boolean Stretch_ReadOnly(IFieldDefinition fd, Int32 id)
		{
			IDomainFieldDefinition d = (IDomainFieldDefinition)FieldDefinitionNamed("PeakFlowEstimatedStorage_CurvilinearOutflowEstimate");
			return ((Boolean)d.GetValue(id)) ? false : true;
		}

		private Int32 GetElementId()
		{
			return ElementId;
		}

		/// <summary>
		/// Paints a translucent blue polygon over the drawn chart for the area between its series.
		/// Tools are cleared on every draw, and with no series nothing is painted. With exactly two
		/// series the second is passed first and the first second; with any other count only the
		/// first series is passed and the other argument is null.
		/// </summary>
		private void RefreshChartShadedArea(Steema.TeeChart.TChart chart, Steema.TeeChart.Drawing.Graphics3D g)
		{
			chart.Chart.Tools.Clear();
			Steema.TeeChart.Styles.Series series1 = null;
			Steema.TeeChart.Styles.Series series2 = null;

			// There are no series.
			if (chart.Series.Count == 0)
				return;

			if(chart.Series.Count == 2)
			{
				series1 = chart.Series[0];
				series2 = chart.Series[1];
			}
         else
         {
            series2 = chart.Series[0];
         }
			
			// The point list comes from the pond maker control's helper and can be null, in which
			// case nothing is drawn.
			List<Point> pts = PondMakerEstimatedStorageUserControl.GetShadedAreaPoints(g, series2, series1);

			if (pts != null)
			{
				// Pen and brush share the same blue at transparency 70 so the shading stays
				// see-through over the plotted lines.
				g.Pen.Style = DashStyle.Solid;
				g.Pen.Color = Color.Blue;
				g.Pen.Transparency = 70;
				g.Brush.Visible = true;
				g.Brush.Color = Color.Blue;
				g.Brush.Transparency = 70;
				g.Polygon(0, pts.ToArray());
			}
		}

		/// <summary>
		/// Runs each time a report graph is refreshed, casting the control to LineChartControl and
		/// subscribing its chart's AfterDraw so the shaded area is drawn after the series.
		/// </summary>
		private void GraphSection_Refreshed(Object chartControl)
		{
			((LineChartControl)chartControl).Chart.AfterDraw += new Steema.TeeChart.PaintChartEventHandler(ChartControl_AfterDraw);
		}

		/// <summary>
		/// Forwards the chart and its graphics context so the shading is painted on top of what has
		/// just been drawn.
		/// </summary>
		private void ChartControl_AfterDraw(object sender, Steema.TeeChart.Drawing.Graphics3D g)
		{
			RefreshChartShadedArea((Steema.TeeChart.TChart)sender, g);
		}

		#endregion
	}
}

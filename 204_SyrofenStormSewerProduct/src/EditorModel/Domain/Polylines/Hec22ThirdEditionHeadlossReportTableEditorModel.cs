/*
 * Builds a results table of the elements whose stop-node structure uses one headloss method, the
 * value HeadlossType returns. SetupDefaultFilter finds catch-basin and manhole stop nodes and
 * keeps those whose HeadlossMethod equals HeadlossType. It then selects the elements stopping at
 * those nodes and stores them as ElementIds and BaseConduitIDs. SortAndFilterElementIdsImpl
 * confines later queries to that stored set, so SetupDefaultFilter must run first.
 * InitializeColumnDefinitions shows either every field registered by InitializeFieldDefinitions or
 * a fixed subset looked up by name.
 */
namespace Syrofen.StormSewerProduct.EditorModel.Domain.Polylines {
  using System;
  using System.Globalization;

  using Syrofen.Domain;
  using Syrofen.Framework.Adapting;
  using Syrofen.Framework.Manager;
  using Syrofen.Framework.Support;
  using Syrofen.Support;
  using Syrofen.Support.Library;
  using Syrofen.Support.Support;

  public class Hec22ThirdEditionHeadlossReportTableEditorModel
     : HeadlossReportTableEditorModelBase {

    #region Fields

    /// <summary>
    /// IDs chosen by SetupDefaultFilter. The field is null until that method first runs, and each
    /// run replaces it rather than appending to it.
    /// </summary>
    private HmIDCollection m_idsBaseConduitIDs;

    #endregion Fields

    #region Constructors

    /// <summary>Initializes a new instance of Hec22ThirdEditionHeadlossReportTableEditorModel.</summary>
    public Hec22ThirdEditionHeadlossReportTableEditorModel( int headlossTableType,
                                                            int elementTypeID,
                                                            IModelingElementManager manager,
                                                            NumericPresentationManager npm,
                                                            DomainElementEventChannel eventChannel,
                                                            UndoManager aundoManager,
                                                            Framework.Application.IDomainProject project )
       : base( headlossTableType,
               "Hec22ThirdEditionHeadlossReportTableEditorModel",
               elementTypeID,
               manager,
               npm,
               eventChannel,
               aundoManager,
               project
             ) {
    }

    #endregion Constructors

    #region Other Methods...

    /// <summary>
    /// Rebuilds the report's default element set from the current topology and headloss settings.
    /// Every path assigns both ElementIds and m_idsBaseConduitIDs, using empty collections when
    /// nothing qualifies.
    /// </summary>
    protected override void SetupDefaultFilter() {
      // Only null contexts are replaced with empty arrays, so any sort or filter already set is
      // kept.
      if (this.SortContext == null) this.SortContext = new TableEditorSortContext[] { };
      if (this.FilterContext == null) this.FilterContext = new TableEditorFilterContext[] { };

      // Stop-node IDs are read from the topology data set's stop-node field on this table's domain
      // element manager.
      IField structureNodeIDField =
         this.DomainElementManager.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");

      // GetUniqueValues yields each stop-node ID once, so a structure that ends several elements
      // is type-checked only once below.
      int[] nodeIds = (int[]) ((IDomainField) structureNodeIDField).GetUniqueValues();
      HmIDCollection uniqueEndNodeIDsForThisModel =
         new HmIDCollection( nodeIds.Length );
      for (int nodeIndex = 0; nodeIndex < nodeIds.Length; nodeIndex++)
      {
        // IDs of zero or less are skipped before the type lookup. For example, unique values {0,
        // 15, 22}, where 15 is a manhole and 22 is some other type, leave only 15.
        if (nodeIds[ nodeIndex ] > 0)
        {
          if (this.Manager.DomainDataSet.DomainElementTypeID(nodeIds[ nodeIndex ]) == (int)DomainElementType.CatchBasinElementManager ||
              this.Manager.DomainDataSet.DomainElementTypeID(nodeIds[ nodeIndex ]) == (int)DomainElementType.ManholeElementManager)
          {
            uniqueEndNodeIDsForThisModel.Add(nodeIds[ nodeIndex ]);
          }
        }
      }
      // When no catch-basin or manhole stop node exists, the else branch clears both collections
      // without querying.
      if (uniqueEndNodeIDsForThisModel.Count > 0)
      {
        IDomainElementManager inletStructureElements =
           this.Manager.DomainDataSet.DomainElementManager((int)DomainElementType.GravitySurfaceStructureElementManager);
        IField structInletHeadlossField =
           inletStructureElements.DomainElementField("HeadlossMethod", "Headloss");
        FilterContextCollection endStructureManholesFilterContext =
           new FilterContextCollection();
        // The structure query is limited to the collected stop nodes and further requires
        // HeadlossMethod to equal HeadlossType, which is 7 in this class.
        endStructureManholesFilterContext.IdsToFilter = uniqueEndNodeIDsForThisModel;
        endStructureManholesFilterContext.Add(structInletHeadlossField,
                                              ComparisonOperator.EqualTo,
                                              this.HeadlossType);
        // The sort passed here only carries the filter's smart-label setting; only the returned ID
        // set is used.
        HmIDCollection inletStructureIDsWithSelectedHeadloss =
           (HmIDCollection) inletStructureElements.SelectElementIDs(
              this.NewSortContextCollection(
                 endStructureManholesFilterContext.UseSmartLabels),
              endStructureManholesFilterContext);

        FilterContextCollection manholesWithConduitsFilterContext =
           new FilterContextCollection();
        // Two or more matches become a raw SQL IN list on the stop-node field. For IDs 12, 40 and
        // 57, the loop appends "12," and "40,", and the last ID goes on without a comma, giving
        // "<field name> IN ( 12,40,57 )". InvariantCulture keeps the digits free of
        // locale-specific formatting.
        if (inletStructureIDsWithSelectedHeadloss.Count > 1)
        {
          manholesWithConduitsFilterContext.AdditionalFilterSQL = structureNodeIDField.Name + " IN ( ";
          for (int idIndex = 0;
               idIndex < inletStructureIDsWithSelectedHeadloss.Count - 1;
               idIndex++)
          {
            manholesWithConduitsFilterContext.AdditionalFilterSQL +=
               inletStructureIDsWithSelectedHeadloss[ idIndex ].ToString(
                  CultureInfo.InvariantCulture) + ",";
          }
          manholesWithConduitsFilterContext.AdditionalFilterSQL +=
             inletStructureIDsWithSelectedHeadloss[ inletStructureIDsWithSelectedHeadloss.Count - 1 ].
                ToString(CultureInfo.InvariantCulture);
          manholesWithConduitsFilterContext.AdditionalFilterSQL += " )";
          // The field name used inside the SQL text is mapped to its field object, alongside the
          // text itself.
          manholesWithConduitsFilterContext.AdditionalFilterStringToFieldsMap[ structureNodeIDField.Name ] =
             structureNodeIDField;
        }
        else if (inletStructureIDsWithSelectedHeadloss.Count == 1)
        {
          // A single match uses a plain equality filter instead of SQL text. With zero matches
          // this context stays empty and is never used.
          manholesWithConduitsFilterContext.Add(structureNodeIDField,
                                                ComparisonOperator.EqualTo,
                                                inletStructureIDsWithSelectedHeadloss[ inletStructureIDsWithSelectedHeadloss.Count - 1 ]);
        }

        HmIDCollection reportElementIDs =
           new HmIDCollection();
        // The element query runs only when some structure matched; otherwise the report is left
        // empty without a query.
        if (inletStructureIDsWithSelectedHeadloss.Count > 0)
        {
          // This second query runs on the table's own manager and returns its elements whose stop
          // node is one of the matched structures.
          reportElementIDs =
             (HmIDCollection) ((ISelectableManager) this.Manager).SelectElementIDs(
                new SortContextCollection(),
                manholesWithConduitsFilterContext);
        }
        else
        {
          reportElementIDs = new HmIDCollection();
        }
        // The base element list and BaseConduitIDs both receive this result, which bounds every
        // later sort and filter call.
        base.ElementIds = this.m_idsBaseConduitIDs = reportElementIDs;

      } else {
        base.ElementIds = new HmIDCollection();
        this.m_idsBaseConduitIDs = new HmIDCollection();
      }

    }

    /// <summary>
    /// Returns null, not an empty collection, when BaseConduitIDs is empty. It also returns null
    /// when any step throws, because the exception is only traced. If SetupDefaultFilter has not
    /// run, BaseConduitIDs is null, reading Count throws, and the result is again null.
    /// </summary>
    protected override IHmIDDelayedCollection SortAndFilterElementIdsImpl(
       SortContextCollection sortContexts,
       FilterContextCollection filterContexts) {
      IHmIDDelayedCollection elementIDs = null;
      try {
        if (this.BaseConduitIDs.Count > 0)
        {
          // IdsToFilter is set on the caller's own context object. The restriction therefore stays
          // on that object after the call and replaces any IDs the caller had put there.
          filterContexts.IdsToFilter = this.BaseConduitIDs;

          elementIDs = ((ISelectableManager)this.Manager).SelectElementIDs(sortContexts, filterContexts);

          // This loop runs after the selection above, so it cannot change this query's result,
          // only later reads of the affected fields.
          if (this.FilterContext != null && this.FilterContext.Length > 0)
          {
            for (int filterIndex = 0; filterIndex < this.FilterContext.Length; filterIndex++)
            {
              TableEditorFilterContext filterContext = this.FilterContext[ filterIndex ];
              // Query-based filters are skipped; only column filters are examined.
              if (filterContext.IsQueryBased == false)
              {
                // FieldIDToFieldMap is keyed by field-definition name. A filter column with no
                // entry yields null, and the type test below then fails without throwing.
                IField fieldToFilter = (IField) this.FieldIDToFieldMap[ filterContext.ColumnDefinition.FieldDefinition.Name ];
                object filterGoal = filterContext.Value;
                // A unitized field used by a column filter is switched so that its working unit
                // equals its storage unit.
                if (fieldToFilter is IUnitizedField)
                {
                  (fieldToFilter as IUnitizedField).WorkingUnitIndex = (fieldToFilter as IUnitizedField).StorageUnitIndex;
                }
              }
            }
          }
        }
      } catch (Exception ex) {
        TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "SortAndFilterEelementIdsImpl", ex);
      }
      return elementIDs;
    }

    /// <summary>
    /// Result fields are registered in a fixed order, and with HeadlossTableType 0 that order
    /// becomes the column order. Each ReadOnly assignment indexes FieldDefinitions.Count - 1, so it
    /// must directly follow the Add it refers to.
    /// </summary>
    protected override void InitializeFieldDefinitions() {
      IField field = null;

      field = this.DomainElementManager.ResultField(
                     "GVFHec22PipeResults_DownstreamStructure","GVFEngine","GVFHec22PipeResults");
      // The downstream structure is a choice among gravity surface structures, labelled with the
      // project's element identifier format. The explicit name given here is the one
      // InitializeColumnDefinitions looks up.
      FieldDefinitions.Add(
         ChoiceFieldDefinitionFactory.New(
            "GVFHec22PipeResults_DownstreamStructure",
            this,
            field,
            this.Manager.DomainDataSet.DomainElementManager((int)DomainElementType.GravitySurfaceStructureElementManager),
            0,
            Project.Options.ElementIdentifierFormat));
      ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count-1]).ReadOnly = true;
      
      field = this.DomainElementManager.ResultField(
                     "DownStructBenching","GVFEngine","GVFHec22PipeResults");
      // The cast to IEnumeratedField throws if this result field is of another kind.
      FieldDefinitions.Add(
         ChoiceFieldDefinitionFactory.New(
            field.Name,
            this,
            (IEnumeratedField) field,
            true));

      // Label comes from the modeling element manager rather than the result fields and is marked
      // read-only straight after being added.
      field = this.Manager.ModelingElementField("Label");
      FieldDefinitions.Add(
         new DomainFieldDefinition(
            this,
            field,
            field.Name,
            0.0));
      ((FieldDefinitionBase)FieldDefinitions[ FieldDefinitions.Count - 1 ]).ReadOnly = true;
      
      field = this.DomainElementManager.ResultField(
                     "GVFHec22PipeResults_DeflectionAngle","GVFEngine","GVFHec22PipeResults");
      // Each unitized field takes its numeric formatter from the presentation manager, keyed by
      // the field type's formatter name.
      FieldDefinitions.Add(
        new UnitizedDomainFieldDefinition(
           this,
           field,
           field.Name,
           0.0,
           this.NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

      field = this.DomainElementManager.ResultField(
                     "GVFHec22PipeResults_EquivalentDiameter","GVFEngine","GVFHec22PipeResults");
      FieldDefinitions.Add(
        new UnitizedDomainFieldDefinition(
           this,
           field,
           field.Name,
           0.0,
           this.NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

      field = this.DomainElementManager.ResultField(
                     "BasicFlowResults_Flow","GVFEngine","BasicFlowResults");
      FieldDefinitions.Add(
        new UnitizedDomainFieldDefinition(
           this,
           field,
           field.Name,
           0.0,
           this.NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));
      
      field = this.DomainElementManager.ResultField(
                     "GVFHec22PipeResults_DownstreamConduit","GVFEngine","GVFHec22PipeResults");
      // This follows the same pattern as the downstream structure, but the choices come from the
      // conduit manager.
      FieldDefinitions.Add(
         ChoiceFieldDefinitionFactory.New(
            "GVFHec22PipeResults_DownstreamConduit",
            this,
            field,
            this.Manager.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager),
            0,
            Project.Options.ElementIdentifierFormat));
      ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count-1]).ReadOnly = true;
      
      field = this.DomainElementManager.ResultField(
                     "GVFHec22PipeResults_DownConduitDepth","GVFEngine","GVFHec22PipeResults");
      FieldDefinitions.Add(
        new UnitizedDomainFieldDefinition(
           this,
           field,
           field.Name,
           0.0,
           this.NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

      // Downstream Structure report variables
      field = this.DomainElementManager.ResultField(
                     "GVFHec22PipeResults_DownStructRendatiaOut","GVFEngine","GVFHec22PipeResults");
      FieldDefinitions.Add(
        new UnitizedDomainFieldDefinition(
           this,
           field,
           field.Name,
           0.0,
           this.NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

      field = this.DomainElementManager.ResultField(
                     "GVFHec22PipeResults_DownStructEglOut","GVFEngine","GVFHec22PipeResults");
      FieldDefinitions.Add(
        new UnitizedDomainFieldDefinition(
           this,
           field,
           field.Name,
           0.0,
           this.NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

      field = this.DomainElementManager.ResultField(
                     "Hec22ThirdEditionLinkResults_ExitLoss","GVFEngine","Hec22ThirdEditionLinkResults");
      FieldDefinitions.Add(
        new UnitizedDomainFieldDefinition(
           this,
           field,
           field.Name,
           0.0,
           this.NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

      field = this.DomainElementManager.ResultField(
                     "Hec22ThirdEditionLinkResults_HasAngledInflow","GVFEngine","Hec22ThirdEditionLinkResults");
      // Boolean result fields get plain definitions. The last argument is false here and true for
      // HasPlungingInflow.
      FieldDefinitions.Add(
        new DomainFieldDefinition(
           this,
           field,
           field.Name,
           false));

      field = this.DomainElementManager.ResultField(
                     "Hec22ThirdEditionLinkResults_AngledInflowEnergyLoss","GVFEngine","Hec22ThirdEditionLinkResults");
      FieldDefinitions.Add(
        new UnitizedDomainFieldDefinition(
           this,
           field,
           field.Name,
           0.0,
           this.NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

      field = this.DomainElementManager.ResultField(
                     "Hec22ThirdEditionNodeResults_TotalAngledInflowEnergyLosses","GVFEngine","Hec22ThirdEditionNodeResults");
      FieldDefinitions.Add(
        new UnitizedDomainFieldDefinition(
           this,
           field,
           field.Name,
           0.0,
           this.NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

      field = this.DomainElementManager.ResultField(
                     "Hec22ThirdEditionLinkResults_HasPlungingInflow","GVFEngine","Hec22ThirdEditionLinkResults");
      FieldDefinitions.Add(
        new DomainFieldDefinition(
           this,
           field,
           field.Name,
           true));

      field = this.DomainElementManager.ResultField(
                     "Hec22ThirdEditionNodeResults_TotalPlungingInflowEnergyLosses","GVFEngine","Hec22ThirdEditionNodeResults");
      FieldDefinitions.Add(
        new UnitizedDomainFieldDefinition(
           this,
           field,
           field.Name,
           0.0,
           this.NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

      field = this.DomainElementManager.ResultField(
                     "Hec22ThirdEditionLinkResults_PlungingInflowEnergyLoss","GVFEngine","Hec22ThirdEditionLinkResults");
      FieldDefinitions.Add(
        new UnitizedDomainFieldDefinition(
           this,
           field,
           field.Name,
           0.0,
           this.NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

      field = this.DomainElementManager.ResultField(
                     "Hec22ThirdEditionNodeResults_BenchingEnergyLoss","GVFEngine","Hec22ThirdEditionNodeResults");
      FieldDefinitions.Add(
        new UnitizedDomainFieldDefinition(
           this,
           field,
           field.Name,
           0.0,
           this.NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

      field = this.DomainElementManager.ResultField(
                     "Hec22ThirdEditionNodeResults_TotalAdditionalStructureEnergyLosses","GVFEngine","Hec22ThirdEditionNodeResults");
      FieldDefinitions.Add(
        new UnitizedDomainFieldDefinition(
           this,
           field,
           field.Name,
           0.0,
           this.NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

      field = this.DomainElementManager.ResultField(
                     "Hec22ThirdEditionNodeResults_EntranceLoss","GVFEngine","Hec22ThirdEditionNodeResults");
      FieldDefinitions.Add(
        new UnitizedDomainFieldDefinition(
           this,
           field,
           field.Name,
           0.0,
           this.NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

      field = this.DomainElementManager.ResultField(
                     "Hec22ThirdEditionNodeResults_TotalStructureEnergyLosses","GVFEngine","Hec22ThirdEditionNodeResults");
      FieldDefinitions.Add(
        new UnitizedDomainFieldDefinition(
           this,
           field,
           field.Name,
           0.0,
           this.NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

      field = this.DomainElementManager.ResultField(
                     "GVFHec22PipeResults_DownStructRendatiaIn","GVFEngine","GVFHec22PipeResults");
      FieldDefinitions.Add(
        new UnitizedDomainFieldDefinition(
           this,
           field,
           field.Name,
           0.0,
           this.NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

      field = this.DomainElementManager.ResultField(
                     "GVFHec22PipeResults_DownStructEglIn","GVFEngine","GVFHec22PipeResults");
      FieldDefinitions.Add(
        new UnitizedDomainFieldDefinition(
           this,
           field,
           field.Name,
           0.0,
           this.NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

    }

    protected override void InitializeColumnDefinitions() {
      // Clearing first makes repeated calls rebuild the columns instead of duplicating them.
      ColumnDefinitions.Clear();
      // Type 0 shows all 23 field definitions in registration order. Any other value shows the 14
      // listed below and omits DownStructBenching, deflection angle, equivalent diameter, flow,
      // downstream conduit depth, both boolean inflow flags, and the per-link angled and plunging
      // losses.
      if( this.HeadlossTableType == 0)
      {
        for (int defIndex = 0; defIndex < FieldDefinitions.Count; defIndex++)
        {
          // Each column wraps one field definition with the same second argument, 15, that the
          // named columns below use.
          ColumnDefinitions.Add(
          new Syrofen.Framework.Adapting.ColumnDefinition((IFieldDefinition)FieldDefinitions[ defIndex ], 15));
          TraceLibrary.WriteLine(HmTraceLevel.Debug, this,
                                 "InitializeColumnDefinitions",
                                 ((FieldDefinitionBase)FieldDefinitions[ defIndex ]).Name);
        }
      }
      else
      {
        // FieldDefinitionNamed depends on the names registered in InitializeFieldDefinitions, so
        // renaming a field there must be matched here.
        ColumnDefinitions.Add(
          new Syrofen.Framework.Adapting.ColumnDefinition(
            FieldDefinitionNamed("GVFHec22PipeResults_DownstreamStructure"), 15));
        ColumnDefinitions.Add(
          new Syrofen.Framework.Adapting.ColumnDefinition(
            FieldDefinitionNamed("Label"), 15));
        ColumnDefinitions.Add(
          new Syrofen.Framework.Adapting.ColumnDefinition(
            FieldDefinitionNamed("GVFHec22PipeResults_DownstreamConduit"), 15));
        ColumnDefinitions.Add(
          new Syrofen.Framework.Adapting.ColumnDefinition(
            FieldDefinitionNamed("GVFHec22PipeResults_DownStructRendatiaOut"), 15));
        ColumnDefinitions.Add(
          new Syrofen.Framework.Adapting.ColumnDefinition(
            FieldDefinitionNamed("GVFHec22PipeResults_DownStructEglOut"), 15));
        ColumnDefinitions.Add(
          new Syrofen.Framework.Adapting.ColumnDefinition(
            FieldDefinitionNamed("Hec22ThirdEditionLinkResults_ExitLoss"), 15));
        ColumnDefinitions.Add(
          new Syrofen.Framework.Adapting.ColumnDefinition(
            FieldDefinitionNamed("Hec22ThirdEditionNodeResults_TotalAngledInflowEnergyLosses"), 15));
        ColumnDefinitions.Add(
          new Syrofen.Framework.Adapting.ColumnDefinition(
            FieldDefinitionNamed("Hec22ThirdEditionNodeResults_TotalPlungingInflowEnergyLosses"), 15));
        ColumnDefinitions.Add(
          new Syrofen.Framework.Adapting.ColumnDefinition(
            FieldDefinitionNamed("Hec22ThirdEditionNodeResults_BenchingEnergyLoss"), 15));
        ColumnDefinitions.Add(
          new Syrofen.Framework.Adapting.ColumnDefinition(
            FieldDefinitionNamed("Hec22ThirdEditionNodeResults_TotalAdditionalStructureEnergyLosses"), 15));
        ColumnDefinitions.Add(
          new Syrofen.Framework.Adapting.ColumnDefinition(
            FieldDefinitionNamed("Hec22ThirdEditionNodeResults_EntranceLoss"), 15));
        ColumnDefinitions.Add(
          new Syrofen.Framework.Adapting.ColumnDefinition(
            FieldDefinitionNamed("Hec22ThirdEditionNodeResults_TotalStructureEnergyLosses"), 15));
        ColumnDefinitions.Add(
          new Syrofen.Framework.Adapting.ColumnDefinition(
            FieldDefinitionNamed("GVFHec22PipeResults_DownStructRendatiaIn"), 15));
        ColumnDefinitions.Add(
          new Syrofen.Framework.Adapting.ColumnDefinition(
            FieldDefinitionNamed("GVFHec22PipeResults_DownStructEglIn"), 15));
      }
    }


    protected override void InitializeElementIds() {
      // The report starts with no rows; its rows come only from SetupDefaultFilter.
      ElementIds = new HmIDCollection();
    }

    #endregion

    #region Properties...

    protected override int HeadlossType {
      get {
        // This value is compared with each structure's HeadlossMethod field in SetupDefaultFilter.
        return 7;
      }
    }

    protected HmIDCollection BaseConduitIDs {
      get {
        // The value is null until SetupDefaultFilter runs, and SortAndFilterElementIdsImpl relies
        // on it being set.
        return this.m_idsBaseConduitIDs;
      }
    }

    #endregion

  }
}

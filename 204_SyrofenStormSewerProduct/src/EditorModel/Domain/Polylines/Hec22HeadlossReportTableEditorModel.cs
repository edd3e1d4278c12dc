/*
 * Builds a read-only results table listing conduits whose stop node is an element of type 1 or 2
 * with a headloss method equal to HeadlossType. SetupDefaultFilter finds the matching stop nodes,
 * selects the conduits that end on them, and stores that set both as the table's ElementIds and as
 * BaseConduitIDs. SortAndFilterElementIdsImpl later confines every sort or filter select to that
 * base set. InitializeFieldDefinitions registers the result fields. InitializeColumnDefinitions
 * then shows either all of them or a fixed subset, looking columns up by the names given at
 * definition time. Until SetupDefaultFilter runs, BaseConduitIDs is null and InitializeElementIds
 * leaves the table empty.
 */
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Domain.Polylines {

  /// <summary>
  /// Supplies the structure filter, field list and column layout to
  /// HeadlossReportTableEditorModelBase. The base class is given HeadlossType, fixed at 1 here.
  /// </summary>
  public class Hec22HeadlossReportTableEditorModel : HeadlossReportTableEditorModelBase {

    #region Constructors

    /// <summary>
    /// Forwards every argument to the base unchanged, adding the fixed name string
    /// "Hec22HeadlossReportTableEditorModel" as the second base argument.
    /// </summary>
    public Hec22HeadlossReportTableEditorModel(int headlossTableType,
                                               int elementTypeID,
                                               Syrofen.Domain.IModelingElementManager manager,
                                               Syrofen.Framework.Manager.NumericPresentationManager npm,
                                               Syrofen.Framework.Support.DomainElementEventChannel eventChannel,
                                               Syrofen.Framework.Support.UndoManager aundoManager,
                                               Syrofen.Framework.Application.IDomainProject project)
      : base(headlossTableType, "Hec22HeadlossReportTableEditorModel", elementTypeID, manager,
         npm, eventChannel, aundoManager, project) {
    }

    #endregion Constructors

    #region Protected Methods

    /// <summary>
    /// Works in two selects. The first keeps stop nodes from the structure manager whose
    /// HeadlossMethod equals HeadlossType. The second keeps elements of this table's Manager whose
    /// stop node is among them. Both ElementIds and m_idsBaseConduitIDs are overwritten on every
    /// path, and are empty when nothing matches.
    /// </summary>
    protected override void SetupDefaultFilter() {

      //Initialize any missing SortContext and/or FilterContext.
      if(SortContext == null) {
        // Empty arrays rather than null let later code, such as the FilterContext.Length check in
        // SortAndFilterElementIdsImpl, read the length without a null test.
        SortContext = new Syrofen.Framework.Adapting.TableEditorSortContext[0];
      }

      if(FilterContext == null) {
        // Left untouched when already set, so any existing filter context survives a re-run of
        // this method.
        FilterContext = new Syrofen.Framework.Adapting.TableEditorFilterContext[0];
      }

      // The stop node field comes from the topology group, so its values are node IDs, one per
      // element that has a stop node.
      Syrofen.Domain.IDomainField fieldStopNodeID =
         (Syrofen.Domain.IDomainField) DomainElementManager.DomainElementField("HMITopologyStopNodeID",
                                                                            "HMIDataSetTopology");

      // GetUniqueValues gives each stop node ID once. For example, three conduits ending at node 7
      // contribute a single 7.
      int[] uniqueEndNodes = (int[]) fieldStopNodeID.GetUniqueValues();
      // Capacity is the unique count, the most IDs the loop below can add.
      HmIDCollection endNodeIds = new HmIDCollection(uniqueEndNodes.Length);

      for(int i = 0; i < uniqueEndNodes.Length; i++) {
        // Only positive IDs are looked up; zero or negative values are skipped before the type
        // check.
        if(uniqueEndNodes[i] > 0) {
          // A node is kept when its domain element type ID is 2 or 1. The lookup may run twice for
          // the same ID when the first test fails.
          if(Manager.DomainDataSet.DomainElementTypeID(
             uniqueEndNodes[i]) == 2 || 
             Manager.DomainDataSet.DomainElementTypeID(uniqueEndNodes[i]) == 
                  1) {
            // endNodeIds now holds the candidate stop nodes, before the headloss method test.
            endNodeIds.Add(uniqueEndNodes[i]);
          }
        }
      }
      // With no candidate nodes, neither select runs and both ID sets are reset to empty in the
      // else branch.
      if(endNodeIds.Count > 0) {
        //Perform the end node filtering in code figuring out
        // which conduits ID's are head loss method aggregate pipe.
        Syrofen.Domain.IDomainElementManager hgm =
          Manager.DomainDataSet.DomainElementManager((int)Syrofen.Domain.DomainElementType.GravitySurfaceStructureElementManager);
        // HeadlossMethod in the Headloss group is read on the gravity surface structure manager,
        // so the method is a property of the node, not of the conduit.
        Syrofen.Support.Support.IField milm = hgm.DomainElementField("HeadlossMethod", "Headloss");

        // Setup with IDs of all aggregate pipes that end on a valid type, 
        Syrofen.Support.Support.FilterContextCollection fc = new Syrofen.Support.Support.FilterContextCollection();
        // IdsToFilter restricts the structure select to the candidate nodes found above, so only
        // those are tested against the headloss method.
        fc.IdsToFilter = endNodeIds;
        // Compares against HeadlossType, which returns 1 in this class.
        fc.Add(milm, Syrofen.Support.Support.ComparisonOperator.EqualTo, HeadlossType);

        // do the select and get an id collection of all GHE's with a specified headloss method.
        HmIDCollection idsfromGME = ((Syrofen.Domain.ISelectableManager)(object)hgm).SelectElementIDs(
         NewSortContextCollection(fc.UseSmartLabels), fc) as HmIDCollection;

        // build an query that includes just these. 
        Syrofen.Support.Support.FilterContextCollection fc2 = new Syrofen.Support.Support.FilterContextCollection();
        // Two or more nodes become an SQL IN clause. A single node uses a plain equality filter,
        // and none leaves fc2 with no conditions.
        if(idsfromGME.Count > 1) {
          // Starts the clause with the stop node field's own Name, so the text follows whatever
          // that field reports.
          fc2.AdditionalFilterSQL = fieldStopNodeID.Name + " IN ( ";
          // Appends every ID except the last, each followed by a comma. For IDs 12, 40 and 7, this
          // yields "<Name> IN ( 12,40," so far.
          for(int i = 0; i < idsfromGME.Count - 1; i++) {
            // InvariantCulture formats each ID as plain digits whatever the user's locale, so the
            // SQL text parses the same everywhere.
            fc2.AdditionalFilterSQL = fc2.AdditionalFilterSQL +
               idsfromGME[i].ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
          }
          // The last ID is appended without a trailing comma: the example becomes "<Name> IN (
          // 12,40,7".
          fc2.AdditionalFilterSQL += idsfromGME[idsfromGME.Count - 1].ToString(
                                                   System.Globalization.CultureInfo.InvariantCulture);
          // Closing the list completes "<Name> IN ( 12,40,7 )".
          fc2.AdditionalFilterSQL += " )";
          // Registers the field under the same name used in the SQL text, pairing the raw clause
          // with its field object.
          fc2.AdditionalFilterStringToFieldsMap[fieldStopNodeID.Name] = fieldStopNodeID;
        } else if(idsfromGME.Count == 1) {
          // For exactly one node, for example ID 7, the filter becomes stop node ID equal to 7,
          // with no SQL text.
          fc2.Add(fieldStopNodeID, Syrofen.Support.Support.ComparisonOperator.EqualTo,
                      idsfromGME[idsfromGME.Count - 1]);
        }

        // Starts as an empty collection, so assigning it below never stores null when no node
        // matched.
        HmIDCollection elementIDs = new HmIDCollection();
        // The select runs only when some node passed the headloss test. Otherwise fc2 has no
        // conditions and the result stays empty.
        if(idsfromGME.Count > 0) {
          //Do the select to get the ID's for all elements we are filtering on.
          elementIDs = ((Syrofen.Domain.ISelectableManager)Manager).SelectElementIDs(
                  new Syrofen.Support.Support.SortContextCollection(), fc2) as HmIDCollection;
        } else
          elementIDs = new HmIDCollection();

        // The same collection instance is assigned to both ElementIds and the base set, so the
        // initial table shows exactly the base conduits.
        ElementIds = elementIDs;
        // This base set is what SortAndFilterElementIdsImpl later restricts every select to.
        m_idsBaseConduitIDs = elementIDs;
      } else {
        ElementIds = new HmIDCollection();
        m_idsBaseConduitIDs = new HmIDCollection();
      }
    }

    /// <summary>
    /// Returns the IDs from Manager's select, restricted to BaseConduitIDs. It returns null when
    /// the base set is empty, and also when any step throws, including when BaseConduitIDs is still
    /// null.
    /// </summary>
    protected override Syrofen.Domain.IHmIDDelayedCollection SortAndFilterElementIdsImpl(
       Syrofen.Support.Support.SortContextCollection sortContexts,
       Syrofen.Support.Support.FilterContextCollection filterContexts) {
      // Null is the result for both the empty base set and the exception paths, so callers must
      // handle a null return.
      Syrofen.Domain.IHmIDDelayedCollection elementIds = null;

      // Any exception in the select or the loop below is caught, traced, and turned into a null
      // result rather than propagated.
      try {
        if(BaseConduitIDs.Count > 0) {
          // Sets IdsToFilter on the caller's own filterContexts object, so the restriction stays
          // on it after the call.
          filterContexts.IdsToFilter = BaseConduitIDs;
          // Sorting and filtering from the arguments are applied within the base conduit set only.
          elementIds = ((Syrofen.Domain.ISelectableManager)Manager).SelectElementIDs(sortContexts, filterContexts);
          // Runs after the select, so the unit switch below does not affect the IDs just returned.
          if(FilterContext != null && FilterContext.Length > 0) {
            for(int i = 0; i < FilterContext.Length; i++) {
              Syrofen.Framework.Adapting.TableEditorFilterContext filter = FilterContext[i];
              // Query-based filters are skipped; only value filters on a column have their field
              // adjusted.
              if(!filter.IsQueryBased) {
                // The field is found through the column's field definition name. A missing key or
                // a null entry throws and falls into the catch.
                Syrofen.Support.Support.IField filterField =
                   (Syrofen.Support.Support.IField) FieldIDToFieldMap[filter.ColumnDefinition.FieldDefinition.Name];
                object filterValue = filter.Value;
                // Unitized fields have their working unit set to their storage unit, so their
                // values are read in storage units from then on.
                if(filterField is Syrofen.Domain.IUnitizedField) {
                  (filterField as Syrofen.Domain.IUnitizedField).WorkingUnitIndex =
                    (filterField as Syrofen.Domain.IUnitizedField).StorageUnitIndex;
                }
              } // end if(!filter.IsQueryBased)
            }
          }
        }
      } catch(System.Exception exc) {
        // Traces at Release level with this object and a method-name string, then execution falls
        // through to return null.
        Syrofen.Support.Library.TraceLibrary.WriteLine(Syrofen.Support.Library.HmTraceLevel.Release, this,
                                 "SortAndFilterEelementIdsImpl", exc);
      }
      return elementIds;
    }

    /// <summary>
    /// The order of addition matters. Each ReadOnly line casts the entry at Count - 1, so it must
    /// directly follow the Add it targets.
    /// </summary>
    protected override void InitializeFieldDefinitions() {
      Syrofen.Support.Support.IField et = null;

      #region clear

      // Every result field except the flow field below comes from the GVFHec22PipeResults group of
      // the GVFEngine results.
      et = DomainElementManager.ResultField("GVFHec22PipeResults_DownstreamStructure", "GVFEngine",
                                  "GVFHec22PipeResults");
      // A choice field over the gravity surface structure manager, shown with the project's
      // element identifier format. Its name is given explicitly so InitializeColumnDefinitions can
      // find it.
      this.FieldDefinitions.Add(Syrofen.Framework.Adapting.ChoiceFieldDefinitionFactory.New("GVFHec22PipeResults_DownstreamStructure",
        this, et,
        Manager.DomainDataSet.DomainElementManager((int)Syrofen.Domain.DomainElementType.GravitySurfaceStructureElementManager),
        0, Project.Options.ElementIdentifierFormat));

      (this.FieldDefinitions[this.FieldDefinitions.Count - 1] as Syrofen.Framework.Adapting.FieldDefinitionBase).ReadOnly = true;
      
      et = DomainElementManager.ResultField("GVFHec22PipeResults_DownStructEquivDiameter", "GVFEngine",
                                  "GVFHec22PipeResults");
      // Unitized numeric fields default to 0.0 and take their formatter from the field type's
      // NumericFormatterName.
      this.FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, et, et.Name, 0.0, 
        this.NumericPresentationManager[((Syrofen.Domain.IDomainField) et).FieldType.NumericFormatterName]));
      
      et = DomainElementManager.ResultField("DownStructBenching", "GVFEngine",
                                  "GVFHec22PipeResults");
      // Enumerated results use the enumeration overload of the factory, so the field's own choices
      // are shown.
      this.FieldDefinitions.Add(Syrofen.Framework.Adapting.ChoiceFieldDefinitionFactory.New(
        et.Name, this, et as Syrofen.Domain.IEnumeratedField));
      
      et = DomainElementManager.ResultField("GVFHec22PipeResults_DownConduitDepth", "GVFEngine",
                                  "GVFHec22PipeResults");
      this.FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, et, et.Name, 0.0,
        this.NumericPresentationManager[(et as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
      
      et = DomainElementManager.ResultField("GVFHec22PipeResults_StructurePlungingDepth",
                                                                         "GVFEngine", "GVFHec22PipeResults");
      this.FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, et, et.Name, 0.0,
        this.NumericPresentationManager[(et as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
      
      et = DomainElementManager.ResultField("GVFHec22PipeResults_DownstreamConduit", "GVFEngine",
                                  "GVFHec22PipeResults");
      // Like the downstream structure field, but the choices come from the conduit element
      // manager.
      this.FieldDefinitions.Add(Syrofen.Framework.Adapting.ChoiceFieldDefinitionFactory.New(
        "GVFHec22PipeResults_DownstreamConduit", this, et,
        Manager.DomainDataSet.DomainElementManager((int)Syrofen.Domain.DomainElementType.ConduitElementManager), 0,
        Project.Options.ElementIdentifierFormat));
 
      (this.FieldDefinitions[this.FieldDefinitions.Count - 1] as Syrofen.Framework.Adapting.FieldDefinitionBase).ReadOnly = true;
      
      // Built the same way as the benching field, from the field's enumeration.
      et = DomainElementManager.ResultField("DownConduitFlowType", "GVFEngine",
                                  "GVFHec22PipeResults");
      this.FieldDefinitions.Add(Syrofen.Framework.Adapting.ChoiceFieldDefinitionFactory.New(
        et.Name, this, et as Syrofen.Domain.IEnumeratedField));
    
      et = DomainElementManager.ResultField("GVFHec22PipeResults_DownConduitEquivalentDiameter", "GVFEngine",
                                  "GVFHec22PipeResults");
      this.FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, et, et.Name, 0.0,
        this.NumericPresentationManager[(et as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
      
      et = DomainElementManager.ResultField("GVFHec22PipeResults_DownConduitRise", "GVFEngine",
                                  "GVFHec22PipeResults");
      this.FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, et, et.Name, 0.0,
        this.NumericPresentationManager[(et as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
      
      et = DomainElementManager.ResultField("GVFHec22PipeResults_DownConduitFlow", "GVFEngine",
                                  "GVFHec22PipeResults");
      this.FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, et, et.Name, 0.0,
        this.NumericPresentationManager[(et as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
      
      et = DomainElementManager.ResultField("GVFHec22PipeResults_DownConduitVelocity", "GVFEngine",
                                  "GVFHec22PipeResults");
      this.FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, et, et.Name, 0.0,
        this.NumericPresentationManager[(et as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
      
      et = DomainElementManager.ResultField("GVFHec22PipeResults_DownConduitVelocityHead", "GVFEngine",
                                  "GVFHec22PipeResults");
      this.FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, et, et.Name, 0.0,
        this.NumericPresentationManager[(et as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
      
      // RENDATIA and EGL leaving the downstream structure. The matching values entering it are
      // defined at the end of this method.
      et = DomainElementManager.ResultField("GVFHec22PipeResults_DownStructRendatiaOut", "GVFEngine",
                                  "GVFHec22PipeResults");
      this.FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, et, et.Name, 0.0,
        this.NumericPresentationManager[(et as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
      
      et = DomainElementManager.ResultField("GVFHec22PipeResults_DownStructEglOut", "GVFEngine",
                                  "GVFHec22PipeResults");
      this.FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, et, et.Name, 0.0,
        this.NumericPresentationManager[(et as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));

      // Label is a modeling element field, not a result field, and uses the plain text field
      // definition with an empty default.
      et = DomainElementManager.ModelingElementField("Label");
      this.FieldDefinitions.Add(new Syrofen.Framework.Adapting.DomainFieldDefinition(
        this, et, et.Name, string.Empty));
      (FieldDefinitions[FieldDefinitions.Count - 1] as Syrofen.Framework.Adapting.FieldDefinitionBase).ReadOnly = true;
      
      et = DomainElementManager.ResultField("GVFHec22PipeResults_EquivalentDiameter", "GVFEngine",
                                  "GVFHec22PipeResults");
      this.FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, et, et.Name, 0.0,
        this.NumericPresentationManager[(et as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
      
      // This is the only field taken from the BasicFlowResults group, not from the
      // GVFHec22PipeResults group.
      et = DomainElementManager.ResultField("BasicFlowResults_Flow", "GVFEngine",
                                  "BasicFlowResults");
      this.FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, et, et.Name, 0.0,
        this.NumericPresentationManager[(et as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
      
      et = DomainElementManager.ResultField("GVFHec22PipeResults_DeflectionAngle", "GVFEngine",
                                  "GVFHec22PipeResults");
      this.FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, et, et.Name, 0.0,
        this.NumericPresentationManager[(et as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
      
      et = DomainElementManager.ResultField("GVFHec22PipeResults_InitialHeadlossCoefficient", "GVFEngine",
                                  "GVFHec22PipeResults");
      this.FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, et, et.Name, 0.0,
        this.NumericPresentationManager[(et as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
      
      et = DomainElementManager.ResultField("GVFHec22PipeResults_UsesDiameterCorrection", "GVFEngine",
                                  "GVFHec22PipeResults");
      // The Uses... flags use the plain, non-unitized definition and are marked read-only, like
      // the other non-numeric fields.
      this.FieldDefinitions.Add(new Syrofen.Framework.Adapting.DomainFieldDefinition(
        this, et, et.Name, string.Empty));
      (FieldDefinitions[FieldDefinitions.Count - 1] as Syrofen.Framework.Adapting.FieldDefinitionBase).ReadOnly = true;
      
      et = DomainElementManager.ResultField("GVFHec22PipeResults_DiameterCorrectionFactor", "GVFEngine",
                                  "GVFHec22PipeResults");
      this.FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, et, et.Name, 0.0,
        this.NumericPresentationManager[(et as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
      
      et = DomainElementManager.ResultField("GVFHec22PipeResults_UsesFlowDepthCorrection", "GVFEngine",
                                  "GVFHec22PipeResults");
      this.FieldDefinitions.Add(new Syrofen.Framework.Adapting.DomainFieldDefinition(
        this, et, et.Name, string.Empty));
      (FieldDefinitions[FieldDefinitions.Count - 1] as Syrofen.Framework.Adapting.FieldDefinitionBase).ReadOnly = true;
      
      et = DomainElementManager.ResultField("GVFHec22PipeResults_FlowDepthCorrectionFactor", "GVFEngine",
                                  "GVFHec22PipeResults");
      this.FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, et, et.Name, 0.0,
        this.NumericPresentationManager[(et as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
      
      et = DomainElementManager.ResultField("GVFHec22PipeResults_UsesRelativeFlowCorrectionFactor", "GVFEngine",
                                  "GVFHec22PipeResults");
      this.FieldDefinitions.Add(new Syrofen.Framework.Adapting.DomainFieldDefinition(
        this, et, et.Name, string.Empty));
      (FieldDefinitions[FieldDefinitions.Count - 1] as Syrofen.Framework.Adapting.FieldDefinitionBase).ReadOnly = true;
      
      et = DomainElementManager.ResultField("GVFHec22PipeResults_RelativeFlowCorrectionFactor", "GVFEngine",
                                  "GVFHec22PipeResults");
      this.FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, et, et.Name, 0.0,
        this.NumericPresentationManager[(et as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
      
      et = DomainElementManager.ResultField("GVFHec22PipeResults_UsesPlungingCorrectionFactor", "GVFEngine",
                                  "GVFHec22PipeResults");
      this.FieldDefinitions.Add(new Syrofen.Framework.Adapting.DomainFieldDefinition(
        this, et, et.Name, string.Empty));
      (FieldDefinitions[FieldDefinitions.Count - 1] as Syrofen.Framework.Adapting.FieldDefinitionBase).ReadOnly = true;
      
      et = DomainElementManager.ResultField("GVFHec22PipeResults_PlungingFlowCorrectionFactor", "GVFEngine",
                                  "GVFHec22PipeResults");
      this.FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, et, et.Name, 0.0,
        this.NumericPresentationManager[(et as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
      
      et = DomainElementManager.ResultField("GVFHec22PipeResults_BenchingCorrectionFactor", "GVFEngine",
                                  "GVFHec22PipeResults");
      this.FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, et, et.Name, 0.0,
        this.NumericPresentationManager[(et as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
      
      et = DomainElementManager.ResultField("GVFHec22PipeResults_AdjustedHeadlossCoefficient", "GVFEngine",
                                  "GVFHec22PipeResults");
      this.FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, et, et.Name, 0.0,
        this.NumericPresentationManager[(et as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
      
      // Holds the conduit-specific headloss. The RENDATIA and EGL entering the structure follow it.
      et = DomainElementManager.ResultField("GVFHec22PipeResults_ConduitSpecificHec22Headloss", "GVFEngine",
                                  "GVFHec22PipeResults");
      this.FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, et, et.Name,
           0.0, this.NumericPresentationManager[(et as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
      
      et = DomainElementManager.ResultField("GVFHec22PipeResults_DownStructRendatiaIn", "GVFEngine",
                                  "GVFHec22PipeResults");
      this.FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, et, et.Name, 0.0,
        this.NumericPresentationManager[(et as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
      
      et = DomainElementManager.ResultField("GVFHec22PipeResults_DownStructEglIn", "GVFEngine",
                                  "GVFHec22PipeResults");
      this.FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, et, et.Name, 0.0,
        this.NumericPresentationManager[(et as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
      #endregion
    }

    /// <summary>
    /// Rebuilds the columns from scratch each call. Every column is 15 wide.
    /// </summary>
    protected override void InitializeColumnDefinitions() {
      ColumnDefinitions.Clear();

      // Table type 0 shows every field definition in the order InitializeFieldDefinitions added
      // them. Any other value shows the 16 named columns below.
      if(HeadlossTableType == 0) {
        for(int i = 0; i < FieldDefinitions.Count; i++) {
          ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(
            FieldDefinitions[i] as Syrofen.Framework.Adapting.IFieldDefinition, 15));
          // Each field name is traced at Release level as its column is added.
          Syrofen.Support.Library.TraceLibrary.WriteLine(Syrofen.Support.Library.HmTraceLevel.Release, this,
            "InitializeColumnDefinitions", (FieldDefinitions[i] as Syrofen.Framework.Adapting.FieldDefinitionBase).Name);
        }
      } else {
        // FieldDefinitionNamed depends on names set in InitializeFieldDefinitions, so those
        // definitions must exist before this runs.
        ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(
         FieldDefinitionNamed("GVFHec22PipeResults_DownstreamStructure"), 15));
        ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(
         FieldDefinitionNamed("GVFHec22PipeResults_DownstreamConduit"), 15));
        ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(
         FieldDefinitionNamed("GVFHec22PipeResults_DownStructRendatiaOut"), 15));
        ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(
         FieldDefinitionNamed("GVFHec22PipeResults_DownStructEglOut"), 15));
        ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(
         FieldDefinitionNamed("Label"), 15));
        ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(
         FieldDefinitionNamed("GVFHec22PipeResults_DeflectionAngle"), 15));
        ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(
         FieldDefinitionNamed("GVFHec22PipeResults_InitialHeadlossCoefficient"), 15));
        ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(
         FieldDefinitionNamed("GVFHec22PipeResults_DiameterCorrectionFactor"), 15));
        ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(
         FieldDefinitionNamed("GVFHec22PipeResults_FlowDepthCorrectionFactor"), 15));
        ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(
         FieldDefinitionNamed("GVFHec22PipeResults_RelativeFlowCorrectionFactor"), 15));
        ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(
         FieldDefinitionNamed("GVFHec22PipeResults_PlungingFlowCorrectionFactor"), 15));
        ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(
         FieldDefinitionNamed("GVFHec22PipeResults_BenchingCorrectionFactor"), 15));
        ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(
         FieldDefinitionNamed("GVFHec22PipeResults_AdjustedHeadlossCoefficient"), 15));
        ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(
         FieldDefinitionNamed("GVFHec22PipeResults_ConduitSpecificHec22Headloss"), 15));
        ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(
         FieldDefinitionNamed("GVFHec22PipeResults_DownStructRendatiaIn"), 15));
        ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(
         FieldDefinitionNamed("GVFHec22PipeResults_DownStructEglIn"), 15));
      }
    }

    /// <summary>
    /// The table starts empty. SetupDefaultFilter supplies the real IDs.
    /// </summary>
    protected override void InitializeElementIds() {
      // Sets to empty, option filter context updates elementIDs.
      ElementIds = new HmIDCollection();
    }

    #endregion Protected Methods

    #region Protected Properties

    /// <summary>
    /// Used as the HeadlossMethod value that stop node structures must equal in SetupDefaultFilter.
    /// </summary>
    protected override int HeadlossType {
      get {
        return 1;
      }
    }
    /// <summary>
    /// Read-only view of the conduit set from the last SetupDefaultFilter run. It is null before
    /// that run.
    /// </summary>
    protected Syrofen.Support.Support.HmIDCollection BaseConduitIDs {
      get {
        return m_idsBaseConduitIDs;
      }
    }

    #endregion Protected Properties

    #region Member Variables

    /// <summary>
    /// Written only by SetupDefaultFilter, which replaces it each time it runs.
    /// </summary>
    private Syrofen.Support.Support.HmIDCollection m_idsBaseConduitIDs = null;

    #endregion Member Variables
  }
}

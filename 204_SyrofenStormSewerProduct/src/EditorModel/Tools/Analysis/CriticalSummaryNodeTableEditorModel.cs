/*
 * Shows critical storm summary results for nodes as a read-only table: each row is a
 * CriticalSummaryElement held by the element manager, and columns are built from that manager's
 * fields. The constructor registers field definitions first and column definitions second, because
 * every column finds its field by name. The visible rows are the ElementIds collection, which
 * UpdateElementIDs fills with list positions for the node ids passed in, so Count follows that
 * filter while UnfilteredCount reports every element. UpdateCriticalStormResults swaps in new
 * results and ApplyStatusColors recolors elements; both, like UpdateElementIDs, raise an
 * ItemsReset change so the view reloads everything.
 */
namespace Syrofen.StormSewerProduct.EditorModel.Tools.Analysis
{
   #region Using Directives
   using System;
   using System.Collections.Generic;
   using System.Collections;
   using System.Linq;

   using Syrofen.Domain;
   using Syrofen.Framework;
   using Syrofen.Framework.Adapting;
   using Syrofen.Framework.Application;
   using Syrofen.Framework.EditorModel;
   using Syrofen.Framework.Manager;
   using Syrofen.Support.Support;
   using Syrofen.Support.Library;
   using Syrofen.Drawing.Domain;

   using Syrofen.StormSewerProduct.Support.Tools.Analysis;
   using Syrofen.StormSewer.EditorModel.Domain;

   #endregion

   public class CriticalSummaryNodeTableEditorModel : SelectableDisconnectedObjectEditorModelBase,
                                               ISelectableDomainTableEditorModel,
                                               INetworkSelectableTableEditorModel,
                                               IDomainElementEditorModel
   {
      #region Data Members

      /// <summary>
      /// Cache behind LabelField; stays null until that property is first read.
      /// </summary>
      private IField m_field;

      #endregion

      #region Contructors
      /// <summary>
      /// Public Contructor
      /// </summary>
      public CriticalSummaryNodeTableEditorModel(string astringName,
                                           IDomainProject project,
                                           IObjectListManager amanager,
                                           NumericPresentationManager anpm)
         : base(astringName, amanager, anpm)
      {
         // Project must be set before the two Initialize calls below, since both return without
         // doing anything while it is null.
         Project = project;

         // The table only displays analysis results, so rows can't be added, edited or removed
         // through it.
         AllowNew = false;
         AllowEdit = false;
         AllowRemove = false;

         // Fields go first because InitializeColumnDefinitions finds each column's field by name
         // through FieldDefinitionNamed.
         InitializeFieldDefinitions();
         InitializeColumnDefinitions();
      }

      #endregion

      #region Fields

      /// <summary>
      /// Looks up the modeling-element Label field on first access and reuses the cached instance
      /// afterwards.
      /// </summary>
      IField LabelField
      {
         get
         {
            if (m_field == null)
            {
               m_field = Project.DomainDataSet.FieldManager.ModelingElementField("Label",
                                                                                default(ModelingElementType),
                                                                                0);
            }

            return m_field;
         }
      }

      CriticalSummaryElementManager CriticalSummaryElementManager
      {
         get
         {
            // Gives null if the element manager is of another type, and the members below that use
            // this property do not check for that.
            return ElementManager as CriticalSummaryElementManager;
         }
      }

      IDomainProject Project { get; set; }

      #endregion

      #region Methods

      /// <summary>
      /// Used to update the selected ids based on the current filter.
      /// </summary>
      public void UpdateElementIDs(HmIDCollection ids)
      {
         // Maps each element's NodeID to its position in the manager's list, e.g. NodeIDs 17, 42,
         // 8 give 17→0, 42→1, 8→2; a repeated NodeID keeps its last position. The ids count is
         // only used as a starting capacity.
         IDictionary<int, int> idxMap = DictionaryLibrary.NewDictionary<int, int>(ids.Count);
         int idx = 0;

         foreach (CriticalSummaryElement element in CriticalSummaryElementManager.Elements())
         {
            idxMap[element.NodeID] = idx++;
         }

         // ElementIds is replaced rather than cleared, and it holds list positions, not node ids:
         // with the map above, ids 42 and 99 give ElementIds = [1].
         ElementIds = new HmIDCollection(ids.Count);
         foreach (int id in ids)
         {
            // An id with no matching element, such as 99 in the example, is written to the verbose
            // trace with its element type name and then skipped, so the result can be shorter than
            // the input.
            if (!idxMap.ContainsKey(id))
            {
               int typeId = Project.DomainDataSet.DomainElementTypeID(id);
               string typeName = StandardDomainElementTypeName.GetStandardDomainElementTypeName(typeId);
               TraceLibrary.WriteLine(HmTraceLevel.Verbose, this, "UpdateElementIDs", ("Id not found:  " + typeName + " - " + id));
               continue;
            }

            ElementIds.Add(idxMap[id]);
         }

         // A reset with an empty item list tells the view to reload all rows, since Count and
         // every row position may have changed.
         OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
      }

      /// <summary>
      /// Maps each node id to its index in the element list.
      /// </summary>
      public IDictionary<int, int> GetElementIdToIndexMap()
      {
         // Same NodeID-to-position mapping as in UpdateElementIDs, built fresh on each call over
         // every element; the filtered Count only sets the starting capacity.
         IDictionary<int, int> idxMap = DictionaryLibrary.NewDictionary<int, int>(Count);
         int idx = 0;

         foreach (CriticalSummaryElement element in CriticalSummaryElementManager.Elements())
         {
            idxMap[element.NodeID] = idx++;
         }

         return idxMap;
      }

      /// <summary>
      /// Gets the ids of the selected nodes, unfiltered by sort / filter contexts.
      /// </summary>
      public HmIDCollection AlternativeSelectedIds()
      {
         // Returns the ElementIds collection as it stands, which after UpdateElementIDs holds list
         // positions rather than node ids.
         return ElementIds;
      }

      /// <summary>
      /// Used to determine if a field definition is selectable.
      /// </summary>
      public override bool IsSelectable(IFieldDefinition fd)
      {
         //The status color column is never selectable
         if (fd.Name == "StatusColor")
         {
            return false;
         }

         return base.IsSelectable(fd);
      }

      /// <summary>
      /// Gets the row label, built from the node id and node label.
      /// </summary>
      public override string GetRowLabelAt(int aindex)
      {
         // NodeID has no column of its own but is still registered as a field, which is what lets
         // the row label read it here.
         IPositioningFieldDefinition pfd1 = FieldDefinitionNamed("NodeID") as IPositioningFieldDefinition;
         IPositioningFieldDefinition pfd2 = FieldDefinitionNamed("NodeLabel") as IPositioningFieldDefinition;
         // Joins the id and the label with a colon and two spaces, e.g. NodeID 12 and label MH-1
         // give "12:  MH-1".
         return (int)pfd1.GetValueAt(aindex) + ":  " + (string)pfd2.GetValueAt(aindex);
      }

      public void ApplyStatusColors(CriticalStormSummaryOptionsElement options)
      {
         // Walks every element in the manager, not only the filtered rows, so hidden rows are
         // recolored as well.
         foreach (CriticalSummaryElement element in CriticalSummaryElementManager.Elements())
         {
            // There is no default branch: a status other than these five leaves the element's
            // color as it was.
            switch (element.CriticalSummaryStatus)
            {
               case CriticalSummaryStatus.Unknown:
                  element.StatusColor = options.CriticalStormStatusUnknownColor;
                  break;
               case CriticalSummaryStatus.OK:
                  element.StatusColor = options.CriticalStormStatusOKColor;
                  break;
               case CriticalSummaryStatus.Surcharged:
                  element.StatusColor = options.CriticalStormStatusSurchargedColor;
                  break;
               case CriticalSummaryStatus.OverflowRisk:
                  element.StatusColor = options.CriticalStormStatusOverflowRiskColor;
                  break;
               case CriticalSummaryStatus.Overflow:
                  element.StatusColor = options.CriticalStormStatusOverflowColor;
                  break;
            }
         }

         // Raised after all colors are set, so the view redraws once rather than once per element.
         OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
      }

      public void UpdateCriticalStormResults(CriticalSummaryElementManager manager)
      {
         var elementManager = ElementManager as CriticalSummaryElementManager;
         // The current list is emptied before copying, so the table ends up holding exactly the
         // passed manager's elements in that manager's order.
         elementManager.Elements().Clear();
         for (int i = 0; i < manager.Count; i++)
         {
            elementManager.Elements().Add(manager.Elements()[i]);
         }

         // ElementIds is not rebuilt here, so the filtered positions from the last
         // UpdateElementIDs are not adjusted to the new list.
         OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
      }

      #endregion

      #region ISelectableTableEditorModel

      #region Properties

      public int ElementId
      {
         get
         {
            // Resolves the element at the current cursor position through ElementIdAt.
            return ElementIdAt(Position);
         }
      }

      public int ElementTypeID
      {
         get
         {
            // A fixed value, the same for every row, not looked up from the elements.
            return 204;
         }
      }

      /// <summary>
      /// Count based on the filtered element ids.
      /// </summary>
      public override int Count
      {
         get
         {
            // Counts only the filtered rows in ElementIds, so the grid shows as many rows as
            // UpdateElementIDs matched.
            return ElementIds.Count;
         }
      }

      /// <summary>
      /// Count of the number of elements unaffected by filters.
      /// </summary>
      public int UnfilteredCount
      {
         get
         {
            // Counts every element in the manager, whatever the filter.
            return ElementManager.Count;
         }
      }

      /// <summary>
      /// Explicit interface implementation that forwards straight to the base selection, so this
      /// interface and the base class read and write the same set.
      /// </summary>
      HmIDCollection ISelectableDomainTableEditorModel.SelectedIds
      {
         get
         {
            return base.SelectedIds;
         }
         set
         {
            base.SelectedIds = value;
         }
      }
      #endregion

      #region Methods

      protected override IHmIDDelayedCollection SortAndFilterElementIdsImpl(SortContextCollection sortContexts,
                                                                            FilterContextCollection filterContexts)
      {
         IHmIDDelayedCollection ids = base.SortAndFilterElementIdsImpl(sortContexts, filterContexts);

         // The base result can be null; it is replaced by an empty collection so callers always
         // get a collection to iterate.
         if (ids == null)
         {
            ids = new GenericDelayedHmIDCollection(0);
         }

         return ids;
      }

      #endregion

      #region Voids

      /// <summary>
      /// Initialize field definitions.
      /// </summary>
      protected override void InitializeFieldDefinitions()
      {
         // Returns without registering anything while Project is unset; the constructor assigns
         // Project before it calls this method.
         if (Project == null)
         {
            return;
         }

         // label
         IField field = CriticalSummaryElementManager.Field("NodeLabel");
         // Text fields default to an empty string and the id field to 0; the unitized fields below
         // default to NaN.
         FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, String.Empty));

         // id
         field = CriticalSummaryElementManager.Field("NodeID");
         FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));

         // element type
         field = CriticalSummaryElementManager.Field("NodeElementTypeLabel");
         // The element type label definition also gets the NodeID field and the domain data set,
         // besides its own field.
         FieldDefinitions.Add(new CriticalSummaryNodeElementTypeLabelFieldDefinition(this,
                                                                                     field,
                                                                                     field.Name,
                                                                                     String.Empty,
                                                                                     CriticalSummaryElementManager.Field("NodeID"),
                                                                                     Project.DomainDataSet));

         // inletpipe label
         field = CriticalSummaryElementManager.Field("PipeLabel");
         FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, String.Empty));

         // scenario label
         field = CriticalSummaryElementManager.Field("ScenarioLabel");
         FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, String.Empty));
         
         // critical storm event
         field = CriticalSummaryElementManager.Field("CriticalEvent");
         FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, String.Empty));

         // first surcharged event
         field = CriticalSummaryElementManager.Field("FirstSurchargedStormEvent");
         FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, String.Empty));

         // first flooded event
         field = CriticalSummaryElementManager.Field("FirstFloodedStormEvent");
         FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, String.Empty));

         // rim elevation
         field = CriticalSummaryElementManager.Field("RimElevation");
         // Numeric fields take their units and formatting from the NumericPresentationManager
         // entry for the field's type category, which requires each of these fields to be an
         // IAttributeDefinition.
         FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, Double.NaN, NumericPresentationManager[((IAttributeDefinition)field).TypeCategory]));

         // required freeboard
         field = CriticalSummaryElementManager.Field("RequiredFreeboard");
         FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, Double.NaN, NumericPresentationManager[((IAttributeDefinition)field).TypeCategory]));

         // freeboard elevation
         field = CriticalSummaryElementManager.Field("FreeboardElevation");
         FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, Double.NaN, NumericPresentationManager[((IAttributeDefinition)field).TypeCategory]));

         // freeboard height
         field = CriticalSummaryElementManager.Field("FreeboardHeight");
         FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, Double.NaN, NumericPresentationManager[((IAttributeDefinition)field).TypeCategory]));

         // surcharged depth
         field = CriticalSummaryElementManager.Field("SurchargedDepth");
         FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, Double.NaN, NumericPresentationManager[((IAttributeDefinition)field).TypeCategory]));

         // flow over capacity
         field = CriticalSummaryElementManager.Field("FlowOverCapacity");
         FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, Double.NaN, NumericPresentationManager[((IAttributeDefinition)field).TypeCategory]));

         // flooded
         field = CriticalSummaryElementManager.Field("FlowFlooded");
         FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, Double.NaN, NumericPresentationManager[((IAttributeDefinition)field).TypeCategory]));

         // flooded volume
         field = CriticalSummaryElementManager.Field("FloodedVolume");
         FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, Double.NaN, NumericPresentationManager[((IAttributeDefinition)field).TypeCategory]));

         // discharge volume
         field = CriticalSummaryElementManager.Field("DischargeVolume");
         FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, Double.NaN, NumericPresentationManager[((IAttributeDefinition)field).TypeCategory]));

         // maximum velocity
         field = CriticalSummaryElementManager.Field("MaximumVelocity");
         FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, Double.NaN, NumericPresentationManager[((IAttributeDefinition)field).TypeCategory]));

         // flow in the inletpipe
         field = CriticalSummaryElementManager.Field("PipeFlow");
         FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, Double.NaN, NumericPresentationManager[((IAttributeDefinition)field).TypeCategory]));

         //critical node summary status
         field = CriticalSummaryElementManager.Field("Status");
         FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, String.Empty));

         // hydraulicGrade
         field = CriticalSummaryElementManager.Field("HydraulicGrade");
         FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, Double.NaN, NumericPresentationManager[((IAttributeDefinition)field).TypeCategory]));

         // soffit
         field = CriticalSummaryElementManager.Field("Soffit");
         FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, Double.NaN, NumericPresentationManager[((IAttributeDefinition)field).TypeCategory]));

         //Status Color
         field = CriticalSummaryElementManager.Field("StatusColor");
         // The status color column shows known color names and defaults to an empty DrawingColor
         // until ApplyStatusColors sets a value.
         var differenceColorFieldDefinition = new DomainColorFieldDefinition(ColorDisplayFormat.KnownColor, this, field, field.Name, new DrawingColor());
         FieldDefinitions.Add(differenceColorFieldDefinition);
      }

      /// <summary>
      /// Initialize column definitions.
      /// </summary>
      protected override void InitializeColumnDefinitions()
      {
         // Like InitializeFieldDefinitions, does nothing while Project is unset, so no column asks
         // for a field that was never registered.
         if (Project == null)
         {
            return;
         }

         //Critical Events Status Color Indicator
         ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("StatusColor"), 5));

         ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("Status"), 15));

         // column for label of node
         ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("NodeLabel"), 15));

         // column for elementtype
         ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("NodeElementTypeLabel"), 15));

         // column for inlet pipe label
         ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("PipeLabel"), 15));

         // scenario label
         ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("ScenarioLabel"), 45));
         
         //critical event
         ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("CriticalEvent"), 15));

         //soffit
         ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("Soffit"), 15));

         //rim elevation
         ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("RimElevation"), 15));

         //required freeboard
         ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("RequiredFreeboard"), 15));

         //freeboard elevation
         ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("FreeboardElevation"), 15));

         //hydraulic gradeline
         ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("HydraulicGrade"), 15));

         // freeboard height
         ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("FreeboardHeight"), 15));

         //first surcharged event
         ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("FirstSurchargedStormEvent"), 15));

         // surcharged depth
         ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("SurchargedDepth"), 15));

         // flow over capacity
         ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("FlowOverCapacity"), 15));

         // flooded
         ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("FlowFlooded"), 15));

         // flooded volume
         ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("FloodedVolume"), 15));

         // first flooded event
         ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("FirstFloodedStormEvent"), 15));

         // discharge volume
         ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("DischargeVolume"), 15));

         // maximum velocity
         ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("MaximumVelocity"), 15));

         // flow
         ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("PipeFlow"), 15));
      }

      #endregion

      #endregion
   }
}

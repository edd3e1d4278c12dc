/*
 * Shows per-node results as a grid with four columns: node, demand, demand type and pattern. The
 * constructor builds field definitions from the element manager's supported fields, then builds
 * columns that find those definitions by name. Without an element manager, the field map and
 * column list stay empty, Count reports zero and DefaultPosition reports -1. The node and pattern
 * cells are choice fields whose entries display their Key and store their Value. The node, demand
 * and demand-type fields are marked read-only.
 */
namespace Syrofen.LoadBuilder.Adapting
{
   using System;
   using System.Collections;

   using Syrofen.Domain;
   using Syrofen.Framework.Adapting;
   using Syrofen.Support.Support;
   using Syrofen.Framework.Manager;
   using Syrofen.LoadBuilder.Domain;
   using Syrofen.LoadBuilder.Support;
   using Syrofen.LoadBuilder.Calculations;

   public class NodeResultManagerTableModel : DisconnectedObjectEditorModelBase, ITableEditorModel
   {
      /// <summary>
      /// Filled by InitializeColumnDefinitions with one entry per shown column, or left empty when
      /// there is no element manager.
      /// </summary>
      private IList m_listColumnDefinitions;
      /// <summary>
      /// Maps each supported field's name to its IField and is read through FieldList by the
      /// lookups in InitializeFieldDefinitionsImpl.
      /// </summary>
      private IDictionary m_dictionaryFieldList;
      /// <summary>
      /// Handed to DemandTypeLabelField so the stored demand type index can be shown through these
      /// demand types.
      /// </summary>
      private DemandType[] m_demandtypes;
      private InputDataContext m_context;

      /// <summary>
      /// The context and demand types are assigned before field definitions are built, because that
      /// step reads both. Columns come last because they look up field definitions that must
      /// already exist.
      /// </summary>
      public NodeResultManagerTableModel(IObjectListManager amanager, NumericPresentationManager anpm, DemandType[] ademandtypes, InputDataContext acontext) : base("NodeResultManagerTableModel", amanager, anpm)
      {
         m_context = acontext;
         m_demandtypes = ademandtypes;
         InitializeFieldDefinitionsImpl();
         InitializeColumnDefinitions();
      }

      #region ITableEditorModel

      public override int Count
      {
         get
         {
            // With no element manager nothing was built, so the grid has no rows.
            if (m_ielementmanager == null)
            {
               return 0;
            }
            return base.Count;
         }
      }

      public bool SupportsRowReordering
      {
         get { return false; }
      }

      public bool SupportsColumnReordering
      {
         get { return false; }
      }

      public bool SupportsSorting
      {
         get { return false; }
      }

      public IList ColumnDefinitions
      {
         get
         {
            return m_listColumnDefinitions;
         }
      }

      public bool SupportsColumnWidthResizing
      {
         get { return false; }
      }

      public bool SupportsColumnLabelEditing
      {
         get { return false; }
      }

      public bool SupportsRowHeightResizing
      {
         get { return false; }
      }

      /// <summary>
      /// Rows carry no labels; the node column identifies each row instead.
      /// </summary>
      public string GetRowLabelAt(int aindex)
      {
         return string.Empty;
      }

      #endregion

      protected override int DefaultPosition(IDisconnectedElementManager amanager)
      {
         if (amanager == null)
         {
            return -1;
         }
         return base.DefaultPosition(amanager);
      }

      /// <summary>
      /// Does nothing. The constructor builds the definitions through
      /// InitializeFieldDefinitionsImpl once the context and demand types are stored.
      /// </summary>
      protected override void InitializeFieldDefinitions()
      {

      }

      protected void InitializeFieldDefinitionsImpl()
      {
         // The map is created before the null check, so FieldList is an empty dictionary rather
         // than null when there is no element manager.
         m_dictionaryFieldList = new Hashtable(0);
         if (m_ielementmanager == null)
         {
            return;
         }

         // Must run first, because every field lookup below reads FieldList by name.
         InitializeFieldDefinitionsList();

         // node ID
         IField idFoundPipe = (IField)FieldList[NodeResultsManagerFieldNames.NodeID];
         // The node ID cell shows the node's label rather than its number, with GetNodeIDLabel
         // giving the choice for each row.
         FieldDefinitions.Add(new ChoiceFieldDefinition(this, idFoundPipe, idFoundPipe.Name));
         ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
         ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
         ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate
            = new ChoicesDelegate(GetNodeIDLabel);
         ((IBindingFieldDefinition)this.FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

         // demand
         IField idDemand = (IField)FieldList[NodeResultsManagerFieldNames.Demand];
         // Demand is shown as a plain read-only field.
         FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, idDemand));
         ((IBindingFieldDefinition)this.FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

         // demand type
         IField fieldDemandTypeLabel = (IField)FieldList[NodeResultsManagerFieldNames.DemandTypeIndex];
         // Wraps the stored index field so the cell is shown through m_demandtypes instead of as a
         // bare number.
         IField fieldForDemandTypeDisplay = new DemandTypeLabelField(fieldDemandTypeLabel, m_demandtypes);
         FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, fieldForDemandTypeDisplay));
         ((IBindingFieldDefinition)this.FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

         // pattern
         IField fieldPatternId = (IField)FieldList[NodeResultsManagerFieldNames.PatternID];

         ISupportElementManager aisupportelementmanager = null;
         // Uses the Idaho pattern manager when the active data set type supports it, and otherwise
         // falls back to the standard pattern manager.
         if(Context.ActiveDomainDataSet.DomainDataSetType().SupportElementTypeExists((int)SupportElementType.IdahoPatternElementManager))
         {
            aisupportelementmanager = Context.ActiveDomainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager);
         }
         else
         {
            // could be Standard Pattern which has no FdHmPattern
            aisupportelementmanager = Context.ActiveDomainDataSet.SupportElementManager((int)SupportElementType.PatternElementManager);
         }

         // Adds a FixedPattern entry with value 0, so a pattern ID of 0 is listed under that label
         // alongside the manager's patterns.
         ModelingElementManagerWrapper model = new ModelingElementManagerWrapper(aisupportelementmanager, true, new DictionaryEntryEx(TextManager.Current["FixedPattern"], 0), ElementIdentifierFormat.LabelOnly);
         model.CacheList = true;

         FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(DemandTypeManagerFieldNames.PatternID, this, fieldPatternId, model.NewChoicesDelegate(), true));
         ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
         ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";

	   }

      /// <summary>
      /// Builds a one-entry choice list for row id. When the stored ID is positive and exists in
      /// the active data set, a wrapper limited to that single ID returns its choice through the
      /// element type's Label field. Otherwise the list holds one None entry carrying the raw ID;
      /// for example, ID 0 yields (None, 0).
      /// </summary>
      private IList GetNodeIDLabel(IFieldDefinition fd, int id)
      {
         var node_id = (int)((FieldDefinition)fd).GetValueAt(id);
         IList choices = new ArrayList();

         if (node_id > 0 && Context.ActiveDomainDataSet.Exists(node_id))
         {
            int elem_type = Context.ActiveDomainDataSet.DomainElementTypeID(node_id);
            IModelingElementManager elem_manager = Context.ActiveDomainDataSet.DomainElementManager(elem_type);
            var label_field = elem_manager.ModelingElementField("Label");
            var model = new ModelingElementManagerWrapper(
               new HmIDCollection(new int[] { node_id }),
               elem_manager, true, null, ElementIdentifierFormat.LabelOnly);
            return model.GetChoices(fd, id, label_field);

         }
         else
         {
            choices.Add(new DictionaryEntryEx(TextManager.Current["hfm.None"], node_id));
         }
         return choices;
      }
      
      private void InitializeFieldDefinitionsList()
      {
         FieldCollection fields = m_ielementmanager.SupportedFields();
         m_dictionaryFieldList = new Hashtable(fields.Count);
         foreach (IField field in fields)
         {
            // A later field with a duplicate name overwrites the earlier one in the map.
            m_dictionaryFieldList[field.Name] = field;
         }
      }

      private void InitializeColumnDefinitions()
      {
         // Created before the null check, so ColumnDefinitions is an empty list rather than null
         // when there is no element manager.
         m_listColumnDefinitions = new ArrayList(4);
         if (m_ielementmanager == null)
         {
            return;
         }
         // Adds four columns of width 15, each found by the name its field definition was
         // registered under.
         ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed(NodeResultsManagerFieldNames.NodeID), 15));
         ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed(NodeResultsManagerFieldNames.Demand), 15));
         ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed(NodeResultsManagerFieldNames.DemandTypeIndexLabel), 15));
         ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed(NodeResultsManagerFieldNames.PatternID), 15));
      }

      private IDictionary FieldList
      {
         get { return m_dictionaryFieldList; }
      }

      private InputDataContext Context
      {
         get { return m_context; }
      }
   }
}

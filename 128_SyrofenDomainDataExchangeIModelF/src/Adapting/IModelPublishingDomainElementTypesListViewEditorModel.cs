/*
 * Adapts publishing element-type entries into a checkbox list view in which each row pairs a
 * domain element type with a flex table. The flex table comes from a predefined, project or shared
 * flex table manager. The constructor stores the managers and then builds field definitions, which
 * the column definitions look up by name. Row indexes are mapped through ElementIds to manager
 * elements, and the row display values (filter text, menu-style table path) are derived from the
 * row's chosen flex table. Name-and-path lookups search the three table managers and record the
 * kind of the last name match in TableType. Check-state changes are announced through ItemsChanged
 * events.
 */
using System;
using System.Collections;
using System.Globalization;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Domain.DataExchange.IModel.Forms.Support;
using Syrofen.Domain.DataExchange.IModel.Forms.Application;

namespace Syrofen.Domain.DataExchange.IModel.Forms.Adapting
{
   /// <summary>
   /// List view editor model whose rows are element-type entries of the publishing element type
   /// manager; checkboxes are the only editable row state, and all layout edits are switched off.
   /// </summary>
   public class IModelPublishingDomainElementTypesListViewEditorModel: SelectableDisconnectedElementEditorModelBase, IListViewEditorModel
   {
      #region Fields...
      /// <summary>
      /// Created on first read of ColumnDefinitions, so InitializeColumnDefinitions can clear it
      /// even before anything was added.
      /// </summary>
      private IList m_columnDefinitions;
      private IProjectManager m_projectManager;
      private IElementListManager m_manager;
      private FlexTableManager m_projectFlexTableManager;
      private FlexTableManager m_predefinedFlexTableManager;
      private FlexTableManager m_sharedFlexTableManager;
      private IDomainDataSet m_domainDataSet;
      /// <summary>
      /// Written by the CheckifPredefined, CheckifProject and CheckifShared lookups through
      /// TableType whenever a table label matches, even when the path check then fails.
      /// </summary>
      private FlexTableType m_type;
      #endregion
   
      #region Constructors...
      public IModelPublishingDomainElementTypesListViewEditorModel(IModelPublishingElementTypeManager iModelPublishingElementTypeManager,
         NumericPresentationManager numericPresentationManager,
         IProjectManager projectManager,
         IDomainDataSet domainDataSet, FlexTableManager sharedFlexTableManager, FlexTableManager projectFlexTableManager, FlexTableManager predefinedFlexTableManager)
         : base(typeof(IModelPublishingDomainElementTypesListViewEditorModel).Name, iModelPublishingElementTypeManager, numericPresentationManager)
      {
         m_projectManager = projectManager;
         m_manager = iModelPublishingElementTypeManager;
         m_projectFlexTableManager = projectFlexTableManager;
         m_predefinedFlexTableManager = predefinedFlexTableManager;
         m_sharedFlexTableManager = sharedFlexTableManager;
         m_domainDataSet = domainDataSet;
         // Field definitions must exist first: InitializeColumnDefinitions finds its fields by
         // name and adds no columns when FieldDefinitions is empty.
         InitializeFieldDefinitions();
         InitializeColumnDefinitions();
      }
      #endregion

      #region Methods...
      /// <summary>
      /// Uses a soft cast, so a row at Position that is not a publishing element-type entry yields
      /// null instead of throwing.
      /// </summary>
      public IModelPublishingElementTypeManagerElement CurrentDomainElementTypeIAt()
      {
         return ElementAt(Position) as IModelPublishingElementTypeManagerElement;
      }

      /// <summary>
      /// An empty filter shows "none", marks the row as not filtered and returns early.
      /// </summary>
      public void SetFilterFieldValue(IModelPublishingElementTypeManagerElement element)
      {
         // Only the filter text is used; an empty string from the table means it has no filter.
         string filterString = GetSelectedTableFilter((Syrofen.Framework.Manager.FlexTableManagerElement)element.FlexTableManagerElement);
         if (filterString == string.Empty)
         {
            element.SelectedTableFilter = TextManager.Current["none"];
            element.IsFiltered = TextManager.Current["FilterFalse"];
            return;
         }
         // A non-empty filter is shown as its own text, and the row is marked filtered.
         element.SelectedTableFilter = filterString;
         element.IsFiltered = TextManager.Current["FilterTrue"];
      }

      /// <summary>
      /// Puts the row into the "all properties" state: no table path, no filter and localized
      /// "none" placeholders, matching the first entry offered by GetAvailableProperties.
      /// </summary>
      public void HandleAllPropertiesSelection(IModelPublishingElementTypeManagerElement element)
      {
         element.IsFiltered = TextManager.Current["FilterFalse"];
         element.TablePath = string.Empty;
         element.SelectedTableFilter = TextManager.Current["none"];
         element.SelectedTablePath = TextManager.Current["none"];
         element.SelectedTable = TextManager.Current["allProperties"];
      }

      public void SetSelectedTablePathFieldValue(IModelPublishingElementTypeManagerElement element)
      {
         // The kind is decided by which manager holds the element, and it drives the heading that
         // GetSelectedTablePath puts in front of the path.
         FlexTableType flexTableType = GetFlexTableType((Syrofen.Framework.Manager.FlexTableManagerElement)element.FlexTableManagerElement);
         string pathMenuString = GetSelectedTablePath((Syrofen.Framework.Manager.FlexTableManagerElement)element.FlexTableManagerElement, flexTableType);

         // The path keeps '|' as its separator in TablePath and shows '/' to the user, e.g.
         // "Project|A|B" is displayed as "Project/A/B".
         element.SelectedTablePath = pathMenuString.Replace("|", "/");
         element.FlexTableType = flexTableType;
         element.TablePath = pathMenuString;
      }

      #region IListViewEditorModel...
      /// <summary>
      /// Reads the check state stored on the row's element; ElementAt casts, so rows must be
      /// publishing element-type entries.
      /// </summary>
      public bool GetCheckedAt(int aposition)
      {
         return ((IModelPublishingElementTypeManagerElement)ElementAt(aposition)).IsSelected;
      }

      /// <summary>
      /// Image 0 marks an element type that the current project's availability monitor reports as
      /// available in its domain data set, and image 1 marks any other; the current project must be
      /// a DomainProjectBase or the cast throws.
      /// </summary>
      public int GetIndexOfImageAt(int position)
      {
         int id = (int)((IPositioningFieldDefinition)FieldDefinitionNamed(
            "IModelPublishingElementTypeField")).GetValueAt(position);
         DomainProjectBase project = (DomainProjectBase)ProjectManager.CurrentProject;

         if (project.DomainElementAvailabilityMonitor.IsAvailable(project.DomainDataSet, id))
         {
            return 0;
         }
         return 1;
      }

      /// <summary>
      /// Stores the state on the element without raising ItemsChanged; ClearSelection and SelectAll
      /// raise one event after their loops. Always reports success.
      /// </summary>
      public bool SetCheckedAt(int aposition, bool aboolchecked)
      {
         ((IModelPublishingElementTypeManagerElement)ElementAt(aposition)).IsSelected = aboolchecked;
         return true;
      }

      public bool SetRowLabelAt(int position, String label)
      {
         ((IPositioningFieldDefinition)FieldDefinitionNamed("ElementType")).SetValueAt(position, label);
         // The new label is committed at once, not batched with other edits.
         Commit();
         return true;
      }

      /// <summary>
      /// Builds the choice list for one element type as Key/Value pairs: label as Key, table
      /// element as Value. The localized "all properties" entry comes first, with the same text as
      /// both Key and Value, followed by matching predefined, project and shared tables in that
      /// order. For example, one predefined and one project table of the given type give three
      /// entries.
      /// </summary>
      public IList GetAvailableProperties(int elementTypeId)
      {
         ArrayList list = new ArrayList();
         ElementListManagerElementCollection collection = PreDefinedFlexTableManager.BaseElements();
         list.Add(new DictionaryEntryEx(TextManager.Current["allProperties"], TextManager.Current["allProperties"]));
         foreach (IElementListManagerElement element in collection)
         {
            FlexTableManagerElement flexTableManagerElement = (FlexTableManagerElement)element;
            // Predefined base elements are cast directly, so a non-flex-table entry there throws;
            // the project and shared loops below use a soft cast and skip such entries.
            if (flexTableManagerElement.GetTableType() == elementTypeId)
            {
               list.Add(new DictionaryEntryEx(flexTableManagerElement.Label, flexTableManagerElement));
            }
         }
         collection = ProjectFlexTableManager.Elements();
         for (int i = 0; i < collection.Count; i++)
         {
            FlexTableManagerElement element = collection[i] as FlexTableManagerElement;
            if (element != null && element.GetTableType() == elementTypeId)
            {
               list.Add(new DictionaryEntryEx(element.Label, element));
            }
         }
         collection = SharedFlextableManager.Elements();
         for (int i = 0; i < collection.Count; i++)
         {
            FlexTableManagerElement element = collection[i] as FlexTableManagerElement;
            if (element != null && element.GetTableType() == elementTypeId)
            {
               list.Add(new DictionaryEntryEx(element.Label, element));
            }
         }
         return list;
      }
      /// <summary>
      /// Asks the table for all of its filter parts and returns only the filter string, discarding
      /// the ID list, operators, contexts, values and the attached-only flag.
      /// </summary>
      public String GetSelectedTableFilter(FlexTableManagerElement selectedTableElement)
      {
         HmIDCollection list = new HmIDCollection();
         ComparisonOperator[] arrComparisonOperators;
         string[] arrContexts;
         string[] arrValues;
         bool doAttachedOnlyContains = false;
         string filterString = string.Empty;

         selectedTableElement.GetFilterContexts(out list, out arrComparisonOperators,
            out arrContexts, out arrValues,
            out doAttachedOnlyContains, out filterString);

         return filterString;
      }

      /// <summary>
      /// Builds a '|'-separated menu path: a heading for the table kind, then the folders from
      /// outermost to innermost, without the table's own label. For table T in folder B inside
      /// folder A of a project, the loop yields "A|B|", the heading makes it "Project|A|B|", and
      /// the trim gives "Project|A|B" (heading text localized).
      /// </summary>
      public String GetSelectedTablePath(FlexTableManagerElement selectedTableElement, FlexTableType type)
      {
         //use TableType to select appropriate menu heading 
         //i.e. Tables
         //     Tables/Predefined
         //     Tables/Project

         IElementListManagerElement parentFlexTable = selectedTableElement.Parent;
         string pathMenuString = string.Empty;
         while (parentFlexTable != null)
         {
            // Prepending while walking up the tree puts the outermost folder first.
            pathMenuString = parentFlexTable.Label + "|" + pathMenuString;
            // Every ancestor reached through this loop must be a FlexTableManagerFolder, or the
            // cast throws.
            parentFlexTable = ((FlexTableManagerFolder)parentFlexTable).Parent;
         }

         string tableTypeString = string.Empty;
         // Any other type, such as Default, leaves the heading empty, so the result then starts
         // with '|'.
         switch (type)
         {
            case FlexTableType.Predefined:
               tableTypeString = TextManager.Current["IModelPublishingTablesPreDefined"];
               break;
            case FlexTableType.Project:
               tableTypeString = TextManager.Current["IModelPublishingTablesProject"];
               break;
            case FlexTableType.Shared:
               tableTypeString = TextManager.Current["IModelPublishingTablesShared"];
               break;
         }
         pathMenuString = tableTypeString + "|" + pathMenuString;
         // Drops the trailing '|' left by the loop, or the one after the heading when there are
         // no parent folders.
         pathMenuString = pathMenuString.Remove(pathMenuString.Length - 1, 1);
         return pathMenuString;
      }

      /// <summary>
      /// With allFields false this lists the labels of the table's selected columns, skipping
      /// columns with no field or a NullField. With allFields true it lists the labels of every
      /// supported and result field of the domain element type. Returns an empty list when nothing
      /// is found.
      /// </summary>
      public IList GetSelectedTableProperties(FlexTableManagerElement selectedTableElement, bool allFields, int domainElementTypeID)
      {
         ArrayList list = new ArrayList();

         if (allFields == false)
         {
            FlexTableColumnDefinitionCollection definitions = selectedTableElement.GetSelectedFields();
            if (definitions != null)
            {
               foreach (FlexTableColumnDefinition columnDefinition in definitions)
               {
                  if ((columnDefinition.Field != null) && (!(columnDefinition.Field is NullField)))
                  {
                     list.Add(columnDefinition.Label);
                  }
               }
            }
         }
         else
         {
            FieldCollection col = GetDomainElementFields(domainElementTypeID);
            if (col != null)
            {
               foreach (IField field in col)
               {
                  list.Add(field.Label);
               }
            }
         }

         return list;
      }

      /// <summary>
      /// Applies the same branches and filtering as GetSelectedTableProperties but collects the
      /// fields instead of their labels. Returns an empty collection when nothing is found.
      /// </summary>
      public FieldCollection GetSelectedTableFields(FlexTableManagerElement selectedTableElement, bool allFields, int domainElementTypeID)
      {
         FieldCollection fields = new FieldCollection();

         if (allFields == false)
         {
            FlexTableColumnDefinitionCollection definitions = selectedTableElement.GetSelectedFields();
            if (definitions != null)
            {
               foreach (FlexTableColumnDefinition columnDefinition in definitions)
               {
                  if ((columnDefinition.Field != null) && (!(columnDefinition.Field is NullField)))
                  {
                     fields.Add(columnDefinition.Field);
                  }
               }
            }
         }
         else
         {
            FieldCollection col = GetDomainElementFields(domainElementTypeID);
            if (col != null)
            {
               foreach (IField field in col)
               {
                  fields.Add(field);
               }
            }
         }

         return fields;
      }
      #endregion
      #endregion
   /// <summary>
   /// An ItemsReset with no indexes tells the view to reload every row.
   /// </summary>
   public void Refresh()
   {
      OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset,new ArrayList()));
   }

   
   public void  ClearSelection()
   {
      // Every row is unchecked and its index recorded, and then a single ItemsModified event
      // covers all of them. With no rows, the event is raised with an empty list.
      IList changedIndexes = new ArrayList(Count);
      for (int i=0;i< Count;i++)
      {
	    SetCheckedAt(i,false);
        changedIndexes.Add(i);
      }
      OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified,changedIndexes));
   }

   public void  SelectAll()
   {
      // Same pattern as ClearSelection, checking every row and raising one ItemsModified event
      // afterwards.
      IList changedIndexes = new ArrayList(Count);
      for (int i=0;i< Count;i++)
      {
       SetCheckedAt(i,true);
       changedIndexes.Add(i);
      }
      OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified,changedIndexes));
   }

   public FlexTableManagerElement GetSelectedFlextableManagerElement(string tableName)
   {
     // Searches all three managers in Default order with an empty path.
     return GetSelectedFlextableManagerElement(tableName,FlexTableType.Default, string.Empty);
   }

   public FlexTableManagerElement GetSelectedFlextableManagerElement(string tableName, FlexTableType tableType)
   {
     return GetSelectedFlextableManagerElement(tableName, tableType, string.Empty);
   }

   /// <summary>
   /// Looks up a table by label and '|'-separated path within the manager for tableType. Default
   /// tries predefined, then project, then shared, and the first hit wins. A type not named in the
   /// switch returns null. As a side effect, TableType ends up as the kind of the last label match.
   /// </summary>
   public FlexTableManagerElement GetSelectedFlextableManagerElement(string tableName, FlexTableType tableType, string tablePath)
   {
     FlexTableManagerElement flextableManagerElement = null;

     switch (tableType)
     {
       case FlexTableType.Predefined:
         flextableManagerElement = CheckifPredefined(tableName, tablePath);
         break;
       case FlexTableType.Project:
         flextableManagerElement = CheckifProject(tableName, tablePath);
         break;
       case FlexTableType.Shared:
         flextableManagerElement = CheckifShared(tableName, tablePath);
         break;
       case FlexTableType.Default:
         flextableManagerElement = CheckifPredefined(tableName, tablePath);
         if (flextableManagerElement == null)
         {
           flextableManagerElement = CheckifProject(tableName, tablePath);
           if (flextableManagerElement == null)
           {
             flextableManagerElement = CheckifShared(tableName, tablePath);
           }
         }
         break;
     }

     return flextableManagerElement;

   }

   /// <summary>
   /// Predefined base elements are checked first, then shared elements; anything in neither,
   /// including an element held by no manager, is treated as a project table.
   /// </summary>
   private FlexTableType GetFlexTableType(FlexTableManagerElement flexTableManagerElement)
   {
     if (PreDefinedFlexTableManager.BaseElements().Contains(flexTableManagerElement))
     {
      return FlexTableType.Predefined;
     }
    if (SharedFlextableManager.Elements().Contains(flexTableManagerElement))
    {
      return FlexTableType.Shared;
    }
    return FlexTableType.Project;
   }

    /// <summary>
    /// Combines the supported fields and the supported result fields of the element type's manager.
    /// Returns null when the data set has no manager for that ID, which both callers check.
    /// </summary>
    private FieldCollection GetDomainElementFields(int domainElementTypeID)
      {
         IDomainElementManager elemMgr = m_domainDataSet.DomainElementManager(domainElementTypeID);
         if (elemMgr != null)
         {
            FieldCollection fields = elemMgr.SupportedFields();
            fields.AddRange(elemMgr.SupportedResultFields());
            return fields;
         }
         return null;
      }

    /// <summary>
    /// Ignores its arguments, so the selected path and filter cells are always read-only.
    /// </summary>
    private bool GetReadOnly(IFieldDefinition fd, int position)
      {
         return true;
      }


    /// <summary>
    /// Serves as the choices delegate of the flex table choice field, so each row is offered only
    /// tables of its own domain element type.
    /// </summary>
    private IList GetFlexTableList(IFieldDefinition fd, int position)
      {
         //Return a list of flextables (appropriate to the domain element value) that the user can select from
         //for use by the IModelPublishingSelectedTableField (based on the domain element type from the Element field).
         IModelPublishingElementTypeManagerElement element = (IModelPublishingElementTypeManagerElement)ElementAt(position);
      
         return GetAvailableProperties(element.DomainElementTypeID);
      }



      /// <summary>
      /// Labels are compared with ==, so case and culture matter here, while CheckTablePath
      /// compares case-insensitively.
      /// </summary>
      private FlexTableManagerElement CheckifPredefined(string tableName, string tablePath)
      {
         //Check within predefined tables for the table that matches our selction.
         foreach (IElementListManagerElement e in PreDefinedFlexTableManager.BaseElements())
         {
            FlexTableManagerElement ft = (FlexTableManagerElement)e;
            if (ft.Label == tableName)
            {
              // Set before the path check, so TableType changes even when this candidate is
              // rejected.
              TableType = FlexTableType.Predefined;
              if(CheckTablePath(ft, tablePath))
              {
                return ft;
              }
            }
         }
         return null;
      }

      private FlexTableManagerElement CheckifProject(string tableName, string tablePath)
      {
         //See if it's a project level table.
         ElementListManagerElementCollection projectTables = ProjectFlexTableManager.Elements();
         for (int i = 0; i < projectTables.Count; i++)
         {
            FlexTableManagerElement ft = projectTables[i] as FlexTableManagerElement;
            if (ft != null)
            {
               if (ft.Label == tableName)
               {
                 // As in CheckifPredefined, TableType records the label match regardless of the
                 // path outcome.
                 TableType = FlexTableType.Project;
                 if(CheckTablePath(ft, tablePath))
                 {
                   return ft;
                 }
               }
            }
         }
         return null;
      }

      private FlexTableManagerElement CheckifShared(string tableName, string tablePath)
    {
      //See if it's a shared resource level table.
      ElementListManagerElementCollection sharedTables = SharedFlextableManager.Elements();
      for (int i = 0; i < sharedTables.Count; i++)
      {
        FlexTableManagerElement ft = sharedTables[i] as FlexTableManagerElement;
        if (ft != null)
        {
          if (ft.Label == tableName)
          {
            // Set on label match before the path check, as in the other two lookups.
            TableType = FlexTableType.Shared;
            if(CheckTablePath(ft, tablePath))
            {
              return ft;
            }
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Matches the path from its end: the last segment against the table label, then each earlier
    /// segment against the next folder ancestor, all case-insensitive. For "A|B|T" with T inside B
    /// inside A, the index moves 2, 1, 0 and ends at -1, so the match succeeds.
    /// </summary>
    private bool CheckTablePath(FlexTableManagerElement flexTable, string tablePath)
    {
      char[] separator = {'|'};
      string[] pathArray = tablePath.Split(separator);

      int i = pathArray.Length - 1;

      if(flexTable != null)
      {
        if(string.Compare(flexTable.Label, pathArray[i--], true, CultureInfo.InvariantCulture) != 0)
        {
          return false;
        }
      }
      // If the path has fewer segments than the table has folder ancestors, the match fails.
      for(FlexTableManagerFolder parent = flexTable.Parent as FlexTableManagerFolder; parent != null; parent = parent.Parent as FlexTableManagerFolder)
      {
        // The i < 0 test stops the comparison when the path runs out of segments before the
        // ancestors do, instead of indexing before the array.
        if(i < 0 || string.Compare(parent.Label, pathArray[i--], true, CultureInfo.InvariantCulture) != 0)
        {
          return false;
        }
      }
      // Leaves room for exactly one unmatched leading segment. "Project|A|B|T" still matches with
      // i ending at 0, but two extra leading segments fail.
      if(i > 0)
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Row indexes are positions in ElementIds, not manager IDs, so each row is translated to its
    /// element ID before the manager lookup.
    /// </summary>
    protected override object ElementAt(int aiIndex)
    {
      return (IModelPublishingElementTypeManagerElement)m_manager.ElementAt(ElementIds[aiIndex]);
    }

    private IProjectManager ProjectManager
    {
      get
      {
        return m_projectManager;
      }
    }

    private FlexTableManager ProjectFlexTableManager
    {
      get
      {
        return m_projectFlexTableManager;
      }
    }

    private FlexTableManager SharedFlextableManager
    {
      get
      {
        return m_sharedFlexTableManager;
      }
    }


    private FlexTableManager PreDefinedFlexTableManager
    {
      get
      {
        return m_predefinedFlexTableManager;
      }
    }

    /// <summary>
    /// Returns null, not an empty list, when there is no element manager or no rows.
    /// </summary>
    public IList Elements
    {
      get
      {
        if ((ElementManager != null) && (Count > 0))
        {
          return ((IModelPublishingElementTypeManager)m_manager).Elements();
        }
        else
        {
          return null;
        }
      }
    }

    public override IList ColumnDefinitions
    {
      get
      {
        if (m_columnDefinitions == null)
        {
          m_columnDefinitions = new ArrayList();
        }
        return m_columnDefinitions;
      }
    }

    /// <summary>
    /// The row label is the element type's label from the data set type, looked up by the ID held
    /// in the element-type field; it is not read from the row element.
    /// </summary>
    public override String GetRowLabelAt(int position)
    {
      int id = (int)((IPositioningFieldDefinition)FieldDefinitionNamed
        ("IModelPublishingElementTypeField")).GetValueAt(position);

      return m_domainDataSet.DomainDataSetType().DomainElementType(id).Label;
    }

    public override bool SupportsColumnLabelEditing
    {
      get
      {
        return false;
      }
    }

    public override bool SupportsColumnReordering
    {
      get
      {
        return false;
      }
    }


    public override bool SupportsColumnWidthResizing
    {
      get
      {
        return false;
      }
    }

    public override bool SupportsRowHeightResizing
    {
      get
      {
        return false;
      }
    }

    public override bool SupportsRowReordering
    {
      get
      {
        return false;
      }
    }

    public override bool SupportsSorting
    {
      get { return false; }
    }

    /// <summary>
    /// Paired with GetCheckedAt and SetCheckedAt, which store the check state on each row's
    /// element.
    /// </summary>
    public bool SupportsCheckBoxes
    {
      get { return true; }
    }

    public bool SupportsRowLabelEditing
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Shared state written by the Checkif lookups; read it only after a
    /// GetSelectedFlextableManagerElement call.
    /// </summary>
    public FlexTableType TableType
    {
      get
      {
        return m_type;
      }
      set
      {
        m_type = value;
      }
    }

    protected override void InitializeFieldDefinitions()
    {
      // Without a project manager no field definitions are added, and InitializeColumnDefinitions
      // then adds no columns.
      if (ProjectManager != null)
      {
         IModelPublishingElementTypeField typeField = new IModelPublishingElementTypeField(m_manager);
         IModelPublishingSelectedTableLabelField selectedTableField = new IModelPublishingSelectedTableLabelField(m_manager);
         IModelPublishingTablePathField tablePathField = new IModelPublishingTablePathField(m_manager);
         IModelPublishingIsFilteredField isFilteredField = new IModelPublishingIsFilteredField(m_manager);
         IModelPublishingFlexTableManagerElementField flexTableField = new IModelPublishingFlexTableManagerElementField(m_manager);
         IModelPublishingSelectedTablePathField selectedTablePathField = new IModelPublishingSelectedTablePathField(m_manager);
         IModelPublishingSelectedTableFilterField selectedTableFilterField = new IModelPublishingSelectedTableFilterField(m_manager);

         FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, typeField));
         FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, selectedTableField));
         FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, tablePathField));
         FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, isFilteredField));

         // The setters that follow address FieldDefinitions[Count - 1], so they must run directly
         // after this Add. The choice is pick-only, shows each entry's Key, stores its Value, and
         // gets its choices per row from GetFlexTableList.
         FieldDefinitions.Add(new ChoiceFieldDefinition(this, flexTableField, flexTableField.Name));
         ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
         ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
         ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
         ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = GetFlexTableList;

         // The selected path and filter fields get GetReadOnly, so users see them but cannot edit
         // them.
         FieldDefinition fd = FieldDefinition.NewFieldDefinition(this, selectedTablePathField);
         fd.ReadOnlyDelegate = GetReadOnly;
         FieldDefinitions.Add(fd);

         fd = FieldDefinition.NewFieldDefinition(this, selectedTableFilterField);
         fd.ReadOnlyDelegate = GetReadOnly;
         FieldDefinitions.Add(fd);
      }
    }

    protected override void InitializeColumnDefinitions()
    {
      // Four of the seven field definitions become columns; the flex table choice, selected path
      // and selected filter fields are defined but get no column here.
      ColumnDefinitions.Clear();
      if (FieldDefinitions.Count > 0)
      {
         ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed
          ("IModelPublishingElementTypeField"), 10));
         ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed
          ("IModelPublishingSelectedTableLabelField"), 13));
         ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed
          ("IModelPublishingIsFilteredField"), 10));
         ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed
          ("IModelPublishingTablePathField"), 13));
      }
    
    }

/// <summary>
/// Starts on the first row when the manager has elements, returns NO_POSITION when it is empty, and
/// returns -1 when there is no manager.
/// </summary>
protected override int DefaultPosition(IDisconnectedElementManager manager)
{
  if ((manager != null))
  {
    if(manager.Count != 0)
    {
      return 0;
    }
    else
    {
      return NO_POSITION;
    }
  }
  else
  {
    return -1;
  }
}
  }
}

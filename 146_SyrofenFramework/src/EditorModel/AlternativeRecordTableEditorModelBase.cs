/*
 * Wraps an inner table editor model so that it shows the records of one domain element type inside
 * one alternative. The constructor points the inner model at the alternative and caches its record
 * for the type. InitializeEditorModel builds the columns once: first IsLocal, ElementID and Label,
 * then the alternative's own fields grouped by category. Batch, selection, sort and filter calls
 * are forwarded to the inner model, and sort and filter contexts are stamped with this
 * alternative's ID. ToggleIsLocalRecordStatus flips whether the current row holds local data and
 * then commits.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;


namespace Syrofen.Framework.EditorModel
{
   public abstract class AlternativeRecordTableEditorModelBase : TableEditorModelWrapperBase, ISelectableDomainTableEditorModel, IFlexGridTableEditorModel, IBatchEditorModel
   {
      #region private

      IAlternative alternative;

      IDomainElementType domainElementType;

      IAlternativeRecord alternativeRecord;

      bool initialized = false;

      #endregion

      /// <summary>
      /// Row headers combine the element ID, formatted with the invariant culture, and the
      /// element's Label value through a localized text key. RowHeaderColumnWidthInCharacters
      /// widens the header to make room for this.
      /// </summary>
      public override string GetRowLabelAt(int aindex)
      {
         // this is overloaded to change the label and make it more user friendly. 
         int elementID = this.ElementIdAt(aindex);
         IField labelField = this.Manager.ModelingElementField("Label");

         return TextManager.Current["hfe.AlternativeRecordTableRowLabelAtElementIDValue", elementID.ToString(CultureInfo.InvariantCulture), labelField.GetValue(elementID).ToString()]; 
      }

      public virtual HmIDCollection SelectedIds
      {
         get { return ((ISelectableDomainTableEditorModel)this.TableEditorModel).SelectedIds; }
         set { ((ISelectableDomainTableEditorModel)this.TableEditorModel).SelectedIds = value; }
      }

      /// <summary>
      /// Overrides the width to be to allow for the long values in the row header cell.
      /// </summary>
      public int RowHeaderColumnWidthInCharacters
      {
         get { return 15; }
      }

      /// <summary>
      /// Batches only reach the inner model when it implements IBatchEditorModel; otherwise
      /// BeginBatch and EndBatch do nothing.
      /// </summary>
      public void BeginBatch(ItemChangeType itemChangeType, string label)
      {
         // ************************************************************
         // Purpose: Starts an undo batch
         // ************************************************************

         var undoableEditorModel = TableEditorModel as IBatchEditorModel;
         undoableEditorModel?.BeginBatch(itemChangeType, label);
      }

      public void EndBatch()
      {
         // ************************************************************
         // Purpose: Ends an undo batch
         // ************************************************************
      
         var undoableEditorModel = TableEditorModel as IBatchEditorModel;
         undoableEditorModel?.EndBatch();
      }

      /// <summary>
      /// The inner model must implement IAlternativeTableEditorModel, or the cast below throws. The
      /// alternative record for the element type is fetched once here and reused by the IsLocal
      /// column.
      /// </summary>
      public AlternativeRecordTableEditorModelBase(ITableEditorModel tableEditorModel, IAlternative alternative, IDomainElementType domainElementType, IModelingElementManager manager,
                                                    NumericPresentationManager numericPresentationManager, UndoManager undoManager,
                                                    DomainElementEventChannel domainEventChannel, IDomainProject project)
         : base(tableEditorModel, manager, numericPresentationManager, undoManager, domainEventChannel, project)
      {
         this.alternative = alternative;
         this.domainElementType = domainElementType;

         ((IAlternativeTableEditorModel)TableEditorModel).SetActiveAlternativeID(alternative.AlternativeType().Name, alternative.Id);
         alternativeRecord = this.Alternative.AlternativeRecord(domainElementType.Id);
      }

      /// <summary>
      /// Guards against building the field and column lists twice; the flag is set before the build
      /// starts, so even a failed build is not retried.
      /// </summary>
      public void InitializeEditorModel()
      {
         if (!initialized)
         {
            initialized = true;
            InitializeFieldDefinitionsImpl();
         }
      }

      #region ISelectableTableEditorModel Members
      public override bool IsSelectable(IFieldDefinition fd)
      {
         return true;
      }


      /// <summary>
      /// Allows system to directly toggle a field's local editModified status.
      /// </summary>
      /// <param name="isLocalFdef">The is local FD</param>
      public void ToggleIsLocalRecordStatus(IPositioningFieldDefinition isLocalFdef)
      {
         // The current IsLocal value at Position decides the direction of the toggle.
         bool isLocalRecord = (bool)isLocalFdef.GetValueAt(this.Position);

         // Only when the row is switching from local to not local are the alternative-record
         // columns marked as locally edited, through CaptureLocalAternativeValuesAsEdits, before
         // the flag changes.
         if (isLocalRecord)
         {
            CaptureLocalAternativeValuesAsEdits();
         }

         isLocalFdef.SetValueAt(this.Position, !isLocalRecord);

         // The commit pushes the new IsLocal value and any edit-status changes through the model
         // in one step.
         this.Commit();
      }

      #endregion

      #region ITableEditorModel

      public int AlternativeTypeId
      {
         get
         {
            return this.Alternative.AlternativeTypeID;
         }
      }

      public int AlternativeId
      {
         get
         {
            return this.Alternative.Id;
         }
      }

      public override string Label
      {
         get
         {
            return TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(this.DomainElementType.Id)];
         }
      }

      public override TableEditorSortContext[] SortContext
      {
         get
         {
            return base.SortContext;
         }
         set
         {
            // The base receives the contexts first, and each one then gets this alternative's ID,
            // so sorting reads values from this alternative.
            base.SortContext = value;

            for (int i = 0; i < value.Length; i++)
            {
               value[i].AlternativeID = this.Alternative.Id;
            }
         }
      }

      public override TableEditorFilterContext[] FilterContext
      {
         get
         {
            return base.FilterContext;
         }
         set
         {
            // Filters are stamped with the alternative ID in the same way as sort contexts.
            base.FilterContext = value;

            for (int i = 0; i < value.Length; i++)
            {
               value[i].AlternativeID = this.Alternative.Id;
            }
         }
      }

      public override bool SupportsSorting
      {
         get
         {
            return true;
         }
      }

      #endregion

      #region Properties
      protected IAlternative Alternative
      {
         get { return alternative; }
      }

      protected IDomainElementType DomainElementType
      {
         get { return domainElementType; }
      }

      protected IAlternativeRecord AlternativeRecord
      {
         get { return alternativeRecord; }
      }

      #endregion

      #region Private Methods

      private void CaptureLocalAternativeValuesAsEdits()
      {
         foreach (ColumnDefinition column in this.ColumnDefinitions)
         {
            if (column.FieldDefinition is IDomainAlternativeRecordEditFieldDefinition)
            {
               ((IDomainAlternativeRecordEditFieldDefinition)column.FieldDefinition).MakeLocalEditStatusModified();
            }
         }
      }

      #endregion

      #region Protected Methods

      protected virtual void InitializeFieldDefinitionsImpl()
      {
         FieldCollection fields = null;

         // The product filter is saved because it is cleared on the shared data set type below.
         string productFilter = this.Alternative.Manager.DomainDataSet.DomainDataSetType().ActiveProductFilter;

         // With the product filter cleared, AlternativeFields returns the full field set. The
         // finally block puts the saved filter back even if the lookup throws, so other users of
         // the shared data set are not left unfiltered.
         try
         {
            // capStrEd can not modify product filter applied in global ds
            this.Alternative.Manager.DomainDataSet.DomainDataSetType().ActiveProductFilter = null;

            fields = Alternative.AlternativeFields(DomainElementType.Id);
         }
         finally
         {
            this.Alternative.Manager.DomainDataSet.DomainDataSetType().ActiveProductFilter = productFilter;
         }

         // The standard columns are added before the category fields, so they appear first.
         InitializeStandardAlternativeFieldDefinitions();

         // don't include attribute fields - these are added to the demand alt table model if the type is demand.
         // intialize the fields.
         InitializeFieldsAndColumns(fields);
      }

      /// <summary>
      /// Groups field names by category, keeping first-seen order within each category, and then
      /// sorts the categories by name. For example, fields A (Physical), B (Cost) and C (Physical)
      /// give the column order B, A, C.
      /// </summary>
      protected void InitializeFieldsAndColumns(FieldCollection fields)
      {
         Hashtable categoryToFieldsMap = new Hashtable();
         ArrayList categories = new ArrayList();
         ArrayList arrayListsOfFieldsInCategories = new ArrayList();

         // Iterate through all fields, and create a list of fields
         // in category.
         for (int i = 0; i < fields.Count; i++)
         {
            IField field = fields[i];

            if (!categoryToFieldsMap.Contains(field.Category))
            {
               categories.Add(field.Category);
               IList fieldsInCategory = new ArrayList();
               arrayListsOfFieldsInCategories.Add(fieldsInCategory);
               categoryToFieldsMap[field.Category] = fieldsInCategory;
            }

            ((IList)categoryToFieldsMap[field.Category]).Add(field.Name);
         }

         // sort the fields in each category.
         string[] categoriesArray = (string[])categories.ToArray(typeof(string));
         IList[] arrayListsOfFieldsInCategoriesArray = (IList[])arrayListsOfFieldsInCategories.ToArray(typeof(IList));

         Array.Sort(categoriesArray, arrayListsOfFieldsInCategoriesArray);

         // Iterate through each category, and add the corresponding field definition to FieldDefinitions
         for (int i = 0; i < categoriesArray.Length; i++)
         {
            IList fieldnamesInCategory = arrayListsOfFieldsInCategoriesArray[i];

            for (int j = 0; j < fieldnamesInCategory.Count; j++)
            {
               // A field becomes a column only if a prepared ColumnDefinition exists under its
               // name; fields without one are skipped and traced at debug level.
               ColumnDefinition fd = (ColumnDefinition)ColumnDefinitionsDictionary[(string)fieldnamesInCategory[j]];

               if (fd != null)
               {
                  // Checking by name avoids a duplicate definition when the field was already
                  // added, for example by the standard columns.
                  if (FieldDefinitionNamed(fd.FieldDefinition.Name) == null)
                  {
                     FieldDefinitions.Add(fd.FieldDefinition);
                  }

                  // Fields whose names end in "Count" keep a field definition but get no visible
                  // column.
                  if (!fd.FieldDefinition.Name.EndsWith("Count"))
                  {
                     ColumnDefinitions.Add(fd);
                  }
               }
               else
               {
                  TraceLibrary.WriteLine(HmTraceLevel.Debug, string.Format("FieldDefinition not found: {0}", fieldnamesInCategory[j]));
               }
            }
         }
      }

      protected void InitializeStandardAlternativeFieldDefinitions()
      {
         // Unit Tests don't always want to adjust field definitions, since they
         // require customization on the FieldDefinition end.

         InitializeStandardAlternativeFieldDefinitions(true);
      }

      /// <summary>
      /// Initializes the standard alternative field. For Maintaining UnitTest compatibility
      /// </summary>
      /// <param name="addFieldDefinitions">if set to <c>true</c> [add field definitions].</param>
      protected void InitializeStandardAlternativeFieldDefinitions(bool addFieldDefinitions)
      {
         // The IsLocal field is registered in the inner model's field map by ID, so the inner
         // model can resolve it along with the alternative's other fields.
         IField isLocalField = Alternative.AlternativeField("IsLocal", DomainElementType.Id);

         ((SelectableDomainElementTableEditorModelBase)TableEditorModel).InitializeFieldMap(alternative);

         ((SelectableDomainElementTableEditorModelBase)this.TableEditorModel).FieldIDToFieldMap[isLocalField.Id] = isLocalField;

         // The final flag is true when the alternative's ParentID is 0. The field definition reads
         // and writes the record's local status through the cached AlternativeRecord.
         IFieldDefinition isLocal = new DataInheritanceFieldDefinition(this, this.AlternativeRecord, this.Alternative.ParentID == 0,(IAlternativeField)isLocalField);

         // With addFieldDefinitions false, only columns are added, and they reuse definitions
         // already present under the names IsLocal, ElementID and Label. Widths are 8, 10 and 15
         // characters in both branches.
         if (addFieldDefinitions)
         {
            this.FieldDefinitions.Add(isLocal);
            this.ColumnDefinitions.Add(new ColumnDefinition(isLocal, 8));

            ((SelectableDomainElementTableEditorModelBase)TableEditorModel).SupportedFields[isLocal.Name] = ((DataInheritanceFieldDefinition)isLocal).IsLocal;
         }
         else
         {
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("IsLocal"), 8));
         }

         IFieldDefinition elementID = FieldDefinition.NewFieldDefinition(this.Manager.ModelingElementField("ElementID"), this);

         if (addFieldDefinitions)
         {
            this.FieldDefinitions.Add(elementID);
            this.ColumnDefinitions.Add(new ColumnDefinition(elementID, 10));
         }
         else
         {
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ElementID"), 10));
         }
         
         // for when we wanted to refer back to the element itself for the name.
         IFieldDefinition Label = FieldDefinition.NewFieldDefinition(this.Manager.ModelingElementField("Label"), this);
         ((FieldDefinitionBase)Label).ReadOnly = true;
         if (addFieldDefinitions)
         {
            this.FieldDefinitions.Add(Label);
            this.ColumnDefinitions.Add(new ColumnDefinition(Label, 15));
         }
         else
         {
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 15));
         }
      }

      #endregion
   }
}

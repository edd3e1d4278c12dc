/*
 * Presents the functions of a MathFunctionElementManager as a one-column list that shows each
 * function's label. It also keeps field definitions for the label, method name, description and
 * parameter count, which callers can read by name. Rows cannot be added, removed, checked or
 * relabeled, and column width is the only thing users can resize.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.UserDataExtensions.Domain;

namespace Syrofen.UserDataExtensions.EditorModel
{
   /// <summary>
   /// List view editor model used for MathFunctions.
   /// </summary>
   public class MathFunctionListViewEditorModel : DisconnectedObjectEditorModelBase, IListViewEditorModel
   {
      /// <summary>
      /// Collection or column views. Does not support column changes so the contents of this collection will never change.
      /// </summary>
      private IList m_listColumnDefinitions;

      public MathFunctionListViewEditorModel(string astringName, IObjectListManager amanager) :
         base(astringName, amanager, null)
      {
         AllowNew = false;
         AllowEdit = true;
         AllowRemove = false; //Only connected editor models support removal
         // This needs the label field definition from InitializeFieldDefinitions to already exist,
         // because the column is looked up by that field's name.
         InitializeColumnDefinitions();
      }

      #region IListViewEditorModel Members

      /// <summary>
      /// These members meet the list view contract: the check state is always false, the image
      /// index is always 0, and both setters refuse changes by returning false.
      /// </summary>
      public bool GetCheckedAt(int aposition)
      {
         return false;
      }

      public int GetIndexOfImageAt(int aposition)
      {
         return 0;
      }

      public bool SetCheckedAt(int aposition, bool aboolchecked)
      {
         return false;
      }

      public bool SetRowLabelAt(int aposition, string alabel)
      {
         return false;
      }

      /// <summary>
      /// Gets the function label of the row at the given index.
      /// </summary>
      /// <param name="aindex"></param>
      public string GetRowLabelAt(int aindex)
      {
         // The as cast yields null for anything that is not a MathFunctionElement, so every row
         // must be one or the next line throws.
         MathFunctionElement available = ElementAt(aindex) as MathFunctionElement;
         return available.FunctionLabel;         
      }

      public bool SupportsCheckBoxes
      {
         get { return false; }
      }

      public bool SupportsRowLabelEditing
      {
         get { return false; }
      }

      /// <summary>
      /// Gets an IList of column definitions.
      /// </summary>
      /// <value>The column definitions.</value>
      public IList ColumnDefinitions
      {
         get
         {
            if (m_listColumnDefinitions == null)
            {
               // The list is created on first access, with room for the single label column.
               m_listColumnDefinitions = new ArrayList(1);
            }
            return m_listColumnDefinitions;
         }
      }

      public bool SupportsColumnLabelEditing
      {
         get { return false; }
      }

      public bool SupportsColumnReordering
      {
         get { return false; }
      }

      public bool SupportsColumnWidthResizing
      {
         get { return true; }
      }

      public bool SupportsRowHeightResizing
      {
         get { return false; }
      }

      public bool SupportsRowReordering
      {
         get 
         {
            return false;
         }
      }

      public bool SupportsSorting
      {
         get { return false; }
      }

      #endregion


      protected override void InitializeFieldDefinitions()
      {
         // The cast and the Field lookups assume a MathFunctionElementManager and known field
         // names; a null from either makes the following Name access throw.
         MathFunctionElementManager elementManager = ElementManager as MathFunctionElementManager;
         IField fieldModel = elementManager.Field(FieldNames.MathFunctionFunctionLabelFieldName);
         FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, fieldModel, fieldModel.Name));
         
         fieldModel = elementManager.Field(FieldNames.MathFunctionMethodNameFieldName);
         FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, fieldModel, fieldModel.Name));
         
         // FormulaFieldEditorFormModel.FunctionDescriptionAt reads this description definition by
         // name to get a row's description.
         fieldModel = elementManager.Field(FieldNames.MathFunctionDescriptionFieldName);
         FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, fieldModel, fieldModel.Name));

         fieldModel = elementManager.Field(FieldNames.MathFunctionParameterCountFieldName);
         FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, fieldModel, fieldModel.Name));
      }

      private void InitializeColumnDefinitions()
      {
         // The only column shows the function label at width 12. The method name, description and
         // parameter count remain field definitions without columns.
         ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(FieldNames.MathFunctionFunctionLabelFieldName),
                     12));

      }
   }
}

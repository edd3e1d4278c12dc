using System.Collections;
using System.Collections.Generic;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.UserDataExtensions.Domain;
using Syrofen.Support.Units;

namespace Syrofen.UserDataExtensions.EditorModel
{
   /// <summary>
   /// List view editor model used for units
   /// </summary>
   public class UnitListViewEditorModel : DisconnectedObjectEditorModelBase, IListViewEditorModel
   {
      /// <summary>
      /// Collection or column views. Does not support column changes so the contents of this collection will never change.
      /// </summary>
      private IList m_listColumnDefinitions;

      public UnitListViewEditorModel(string astringName, IObjectListManager amanager) : 
         base(astringName, amanager, null)
      {
         AllowNew = false;
         AllowEdit = true;
         AllowRemove = false; //Only connected editor models support removal
         InitializeColumnDefinitions();
      }

      #region IListViewEditorModel Members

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
      /// Gets the unit label of the row at the given index.
      /// </summary>
      /// <param name="aindex"></param>
      public string GetRowLabelAt(int aindex)
      {
         // A direct cast, so a non-UnitElement row throws an InvalidCastException.
         UnitElement available = (UnitElement)ElementAt(aindex);
         return available.UnitLabel;         
      }

      /// <summary>
      /// Gets the current dimension being used to grab the available units.
      /// </summary>
      /// <value>The active dimension.</value>
      public Dimension ActiveDimension
      {
         get
         {
            // Valid only when the model was built with a UnitElementManager; any other manager
            // makes this a NullReferenceException.
            return (ElementManager as UnitElementManager).ActiveDimension;
         }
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
               // Created lazily so the constructor's InitializeColumnDefinitions call can fill it.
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

      public bool SupportsCheckBoxes
      {
         get { return false; }
      }

      public bool SupportsRowLabelEditing
      {
         get { return false; }
      }

      #endregion



      /// <summary>
      /// Initializes the field definitions for the unit label and unit name.
      /// </summary>
      protected override void InitializeFieldDefinitions()
      {
         UnitElementManager elementManager = ElementManager as UnitElementManager;
         // These names must match those registered by UnitElementManager.InitializeFields, because
         // Field returns null otherwise.
         IField fieldModel = elementManager.Field(FieldNames.UnitLabelFieldName);
         FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, fieldModel,
            fieldModel.Name));   // displayed name

         fieldModel = elementManager.Field(FieldNames.UnitNameFieldName);
         FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, fieldModel,
            fieldModel.Name));   // displayed name

      }

      private void InitializeColumnDefinitions()
      {
         //Only one column to add right now
         ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(FieldNames.UnitLabelFieldName),
                     10));

      }

   }
}

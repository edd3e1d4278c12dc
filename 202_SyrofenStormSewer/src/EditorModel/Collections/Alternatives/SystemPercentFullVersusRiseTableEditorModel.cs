/*
 * Describes a two-column editable table pairing rise with percent full, built the same way as the
 * cover table. Field definitions come from the collection manager, and columns are added only once
 * both definitions exist. Sorting rebuilds every row from an ordered list of ids, keyed on rise.
 */
using System;
using System.ComponentModel;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.StormSewer.EditorModel.Collections.Alternatives
{
    public class SystemPercentFullVersusRiseTableEditorModel : SelectableCollectionElementTableEditorModelBase
    {
      public SystemPercentFullVersusRiseTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm) 
        : base(aicflm, stringName, anpm)
      {
      }

      #region Overrides

      public override bool AllowNew
      {
        get { return true; }
      }

      public override bool AllowEdit
      {
        get { return true; }
      }

      public override bool AllowRemove
      {
        get { return true; }
      }

      #endregion

      protected override void InitializeFieldDefinitions()
      {
        IField field = null;

        // With no supported fields reported, no definitions are created and
        // InitializeColumnDefinitions then adds nothing.
        if (CollectionFieldListManager.SupportedFields().Count > 0)
        {
          field = CollectionFieldListManager.Field("SystemPercentFullVersusRiseTable_Rise");
          // Formatting comes from the numeric formatter named by the field's type.
          FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
            this,
            field,
            field.Name,
            ((IEditField)(field)).DefaultValue,
            NumericPresentationManager[((IDomainField)(field)).FieldType.NumericFormatterName]));

          field = CollectionFieldListManager.Field("SystemPercentFullVersusRiseTable_PercentFull");
          FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
            this,
            field,
            field.Name,
            ((IEditField)(field)).DefaultValue,
            NumericPresentationManager[((IDomainField)(field)).FieldType.NumericFormatterName]));
        }
      }

      protected override void InitializeColumnDefinitions()
      {
        // Both lookups by name need the two definitions above to be present, hence the count
        // check.
        if(FieldDefinitions.Count == 2)
        {
          ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SystemPercentFullVersusRiseTable_Rise"), 15));
          ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SystemPercentFullVersusRiseTable_PercentFull"), 15));
        }
      }

      protected override ICollectionFieldListManager ApplySort(ICollectionFieldListManager acollectionmanager, HmIDCollection ahmidcollection)
      {
        // Rise and percent full are read into parallel lists first; the rows are cleared
        // afterwards, so reading later would find nothing.
        DoubleCollection dblcollRise = new DoubleCollection(ahmidcollection.Count);
        DoubleCollection dblcollPercentFull = new DoubleCollection(ahmidcollection.Count);
        IEditField rise = (IEditField)(acollectionmanager.Field("SystemPercentFullVersusRiseTable_Rise"));
        IEditField percentFull = (IEditField)(acollectionmanager.Field("SystemPercentFullVersusRiseTable_PercentFull"));

        for (int i = 0; i < ahmidcollection.Count; i++)
        {
          dblcollRise.Add(((IUnitizedField)rise).GetDoubleValue(ahmidcollection[i]));
          dblcollPercentFull.Add(((IUnitizedField)percentFull).GetDoubleValue(ahmidcollection[i]));
        }

        // Deleting index 0 until Count reaches zero removes every row.
        while (acollectionmanager.Count > 0)
        {
          acollectionmanager.Delete(0);
        }

        // Rows are re-added in ahmidcollection order, so list position i supplies both values of
        // the new row; with ids [4, 1, 9] the new first row carries row 4's rise and percent full.
        for (int i = 0; i < ahmidcollection.Count; i++)
        {
          int ilIndex = acollectionmanager.Add();
          rise.SetValue(ilIndex, dblcollRise[i]);
          percentFull.SetValue(ilIndex, dblcollPercentFull[i]);
        }
        return acollectionmanager;
      }

      /// <summary>
      /// Rise is the field handed to the base as the sort key.
      /// </summary>
      protected override IField GetFieldToSort(ICollectionFieldListManager acollectionmanager)
      {
        return acollectionmanager.Field("SystemPercentFullVersusRiseTable_Rise");
      }
    }
}

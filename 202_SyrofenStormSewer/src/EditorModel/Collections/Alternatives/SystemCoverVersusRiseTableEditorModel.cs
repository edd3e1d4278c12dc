/*
 * Describes a three-column editable table of rise against minimum and maximum cover, and rebuilds
 * its rows in a given order when sorted. InitializeFieldDefinitions builds one unitized definition
 * per field from the collection manager. InitializeColumnDefinitions turns those definitions into
 * columns, but only when all three exist. ApplySort rewrites the underlying collection from a list
 * of row ids, and GetFieldToSort names rise as the sort key.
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
    public class SystemCoverVersusRiseTableEditorModel : SelectableCollectionElementTableEditorModelBase
    {
      public SystemCoverVersusRiseTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm) 
        : base(aicflm, stringName, anpm)
      {
      }

      #region Overrides

      /// <summary>
      /// New, edit and remove are all enabled, so users may add and delete rows freely.
      /// </summary>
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

        // When the manager reports no supported fields, no definitions are added, which in turn
        // leaves the column list empty.
        if (CollectionFieldListManager.SupportedFields().Count > 0)
        {
          field = CollectionFieldListManager.Field("SystemCoverVersusRiseTable_Rise");
          // Each definition takes the field's default value and the numeric formatter named by its
          // field type, so display units and precision come from the domain field.
          FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
            this,
            field,
            field.Name,
            ((IEditField)(field)).DefaultValue,
            NumericPresentationManager[((IDomainField)(field)).FieldType.NumericFormatterName]));

          field = CollectionFieldListManager.Field("SystemCoverVersusRiseTable_MinimumCover");
          FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
            this,
            field,
            field.Name,
            ((IEditField)(field)).DefaultValue,
            NumericPresentationManager[((IDomainField)(field)).FieldType.NumericFormatterName]));

          field = CollectionFieldListManager.Field("SystemCoverVersusRiseTable_MaximumCover");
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
        // Columns are added only when all three definitions were built, because
        // FieldDefinitionNamed looks them up by the same keys used above.
        if(FieldDefinitions.Count == 3)
        {
          ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SystemCoverVersusRiseTable_Rise"), 15));
          ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SystemCoverVersusRiseTable_MinimumCover"), 15));
          ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SystemCoverVersusRiseTable_MaximumCover"), 15));
        }
      }

      protected override ICollectionFieldListManager ApplySort(ICollectionFieldListManager acollectionmanager, HmIDCollection ahmidcollection)
      {
        // Values are copied out into three parallel lists before any row is deleted, since the ids
        // in ahmidcollection can no longer be read once the collection is cleared.
        DoubleCollection dblcollRise = new DoubleCollection(ahmidcollection.Count);
        DoubleCollection dblcollMinCover = new DoubleCollection(ahmidcollection.Count);
        DoubleCollection dblcollMaxCover = new DoubleCollection(ahmidcollection.Count);
        IEditField rise = (IEditField)(acollectionmanager.Field("SystemCoverVersusRiseTable_Rise"));
        IEditField minCover = (IEditField)(acollectionmanager.Field("SystemCoverVersusRiseTable_MinimumCover"));
        IEditField maxCover = (IEditField)(acollectionmanager.Field("SystemCoverVersusRiseTable_MaximumCover"));

        // Position i in each list holds the values of the i-th id, so the order of ahmidcollection
        // becomes the new row order; for ids [7, 3], row 7's values are written first.
        for (int i = 0; i < ahmidcollection.Count; i++)
        {
          dblcollRise.Add(((IUnitizedField)rise).GetDoubleValue(ahmidcollection[i]));
          dblcollMinCover.Add(((IUnitizedField)minCover).GetDoubleValue(ahmidcollection[i]));
          dblcollMaxCover.Add(((IUnitizedField)maxCover).GetDoubleValue(ahmidcollection[i]));
        }

        // Always deleting index 0 empties the collection regardless of how indices shift after
        // each removal.
        while (acollectionmanager.Count > 0)
        {
          acollectionmanager.Delete(0);
        }

        for (int i = 0; i < ahmidcollection.Count; i++)
        {
          // Add returns the new row's index, which each SetValue uses to write the saved values
          // back.
          int ilIndex = acollectionmanager.Add();
          rise.SetValue(ilIndex, dblcollRise[i]);
          minCover.SetValue(ilIndex, dblcollMinCover[i]);
          maxCover.SetValue(ilIndex, dblcollMaxCover[i]);
        }
        return acollectionmanager;
      }

      protected override IField GetFieldToSort(ICollectionFieldListManager acollectionmanager)
      {
        return acollectionmanager.Field("SystemCoverVersusRiseTable_Rise");
      }

    }
}

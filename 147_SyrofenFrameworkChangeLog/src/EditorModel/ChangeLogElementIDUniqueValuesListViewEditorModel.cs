/*
 * Subclass of the unique-values list that labels each row by element ID. The first field's value
 * at the row is used as the ID. A missing value falls back to the base null or blank label.
 * Otherwise the ID is paired with the element's Label, or with a deleted marker when the data set
 * no longer has that element.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.ChangeLog.Manager;
using Syrofen.Framework.Manager;

namespace Syrofen.Framework.ChangeLog.EditorModel
{
  public class ChangeLogElementIDUniqueValuesListViewEditorModel : UniqueValuesListViewEditorModel
  {
    #region Constructor

    public ChangeLogElementIDUniqueValuesListViewEditorModel(IDataTableManager amanager, IChangeLogUniqueValuesElement changeLogUniquesValueElement, IDomainDataSet domainDataSet)
      : base(amanager, changeLogUniquesValueElement)
    {
      DomainDataSet = domainDataSet;
      // The Label field is resolved once here and reused for every row. DomainDataSet must already
      // be assigned when this line runs.
      LabelField = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.All, 0);
    }

    #endregion

    #region Methods

    public override String GetRowLabelAt(Int32 aindex)
    {
      IPositioningFieldDefinition lpdf = FieldDefinitions[0] as IPositioningFieldDefinition;
      Object o = lpdf.GetValueAt(aindex);

      if (o == null || o == DBNull.Value)
      {
        return base.GetRowLabelAt(aindex);
      }

      // The unboxing cast expects the first field to hold Int32 values. Any other boxed type
      // throws InvalidCastException.
      Int32 lintID = (Int32)o;
      if (((IDomainDataSetGISIDLinks)DomainDataSet).IsElementAvailable(lintID))
      {
        String lstrLabel = (String)LabelField.GetValue(lintID);
        return TextManager.Current["ElementIDLabel", new[] { lintID.ToString(), lstrLabel }];
      }
      // An ID whose element is unavailable keeps its number, but the localized deleted text
      // replaces the label.
      return TextManager.Current["ElementIDLabel", new[] { lintID.ToString(), TextManager.Current["deletedLabel"] }];
    }

    #endregion

    #region Properties

    IDomainDataSet DomainDataSet { get; set; }

    IField LabelField { get; set; }

    #endregion
  }
}

using System.Data;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
  /// <summary>
  /// The implementation for the <see cref="NestedCollectionFieldBase"/> for in-memory data edits.
  /// </summary>
  internal sealed class ModelingElementNestedCollectionField : NestedCollectionFieldBase
  {
    #region Construction
    /// <summary>
    /// Initializes a new field.
    /// </summary>
    /// <param name="domainDataSet">The attached domain data set.</param>
    /// <param name="fieldType">The template or attribute information for which this manager 
    /// is coordinating information.</param>
    /// <param name="countField">The count field.</param>
    /// <param name="dataView">The data view.</param>
    /// <param name="collectionFieldListManager">The collection field list manager.</param>
    /// <param name="parentDataView">The parent data view.</param>
    public ModelingElementNestedCollectionField(IDomainDataSet domainDataSet, IFieldType fieldType, IField countField, 
      DataView dataView, ICollectionFieldListManager collectionFieldListManager, DataView parentDataView)
      : base(domainDataSet, fieldType, countField,
      dataView, collectionFieldListManager, parentDataView)
    {}
    #endregion

    /// <summary>
    /// Returns a new ICollectionFieldListManager for use by the embedded nested fields.
    /// </summary>
    /// <param name="itemID">The ID of the item being managed.</param>
    protected override ICollectionFieldListManager NewCollectionFieldListManager(int itemID)
    {
      // The nested manager shares the main table but is filtered to one item, so its rows are only
      // that item's children.
      return new ModelingElementCollectionFieldListManager(DomainDataSet, FieldType, MainDataTable, itemID);
    }
  }
}

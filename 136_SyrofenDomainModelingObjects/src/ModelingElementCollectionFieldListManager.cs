using System;
using System.Data;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
	/// <summary>
	/// This is the implementation for a simple memory-based manager that defers the creation 
	/// of the fields to a module-level concrete implementation.
	/// </summary>
	/// <remarks>
	/// This class derives from <see cref="InMemoryCollectionFieldListManagerBase"/>.
	/// </remarks>
  public class ModelingElementCollectionFieldListManager : InMemoryCollectionFieldListManagerBase
  {
    #region Construction

    /// <summary>
    /// Creates an empty field list manager.
    /// </summary>
    /// <param name="domainDataSet">The domain data set.</param>
    /// <param name="collectionFieldType">Type of the collection field.</param>
    /// <param name="dataTable">The data table.</param>
    public ModelingElementCollectionFieldListManager (IDomainDataSet domainDataSet,
                                                     IFieldType collectionFieldType, DataTable dataTable)
      : this (domainDataSet, collectionFieldType, dataTable, NullFilterID)
    {
    }

		/// <summary>
		/// Initializes a new field list managed by the client of this class.
		/// </summary>
		/// <param name="domainDataSet">The attached domain data set.</param>
		/// <param name="collectionFieldType">The template or attribute information for which this
		/// manager is coordinating information.</param>
		/// <param name="dataTable">The data table.</param>
		/// <param name="itemID">The item ID to be filtered.</param>
    public ModelingElementCollectionFieldListManager (IDomainDataSet domainDataSet,
                                                     IFieldType collectionFieldType, DataTable dataTable, int itemID)
      : base (domainDataSet, collectionFieldType, dataTable, itemID)
    {
    }
    #endregion

    /// <summary>
    /// Creates a new collection field for the given field type.
    /// </summary>
		/// <param name="fieldType">The field type to base the new class on.</param>
		/// <returns>A new collection field.</returns>
    protected override IField NewField(IFieldType fieldType)
    {
      // Each data type gets a field class that reads its column through the same filtered view.
      switch (fieldType.FieldDataType())
      {
        case FieldDataType.Real:
          return new GenericCollectionUnitizedField(DomainDataSet, fieldType,
            DataColumn(fieldType), DataView, this);

        case FieldDataType.Referenced:
          return new GenericCollectionReferenceField(DomainDataSet, fieldType, 
            DataColumn(fieldType), DataView, this);

        // A nested collection needs a field named as the field plus "Count"; if there is none, the
        // lookup of that field comes back empty.
        case FieldDataType.Collection:
          // Create a nested collection where the lookup column is actually the DefaultView
          // of the same data table.
          return new ModelingElementNestedCollectionField(DomainDataSet, fieldType,
            Field(fieldType.Name + "Count"), DataColumn(fieldType).Table.DefaultView,
            this, DataView);
				case FieldDataType.Enumerated:
					return new GenericCollectionEnumeratedField(DomainDataSet, fieldType, DataColumn(fieldType),
						DataView, this);
        default:
          return new GenericCollectionField(DomainDataSet, fieldType, DataColumn(fieldType),
            DataView, this);
      }
    }
  }
}

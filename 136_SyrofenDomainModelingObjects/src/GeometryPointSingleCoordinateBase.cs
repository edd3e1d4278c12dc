/*
 * Exposes one coordinate of each element's geometry point, X or Y, as a double field. The
 * constructor picks the axis from the field name, builds the underlying point field through the
 * abstract factory, and sets the working unit to the storage unit. Unit properties and single
 * values are read through that point field. GetValues builds a dictionary of all element IDs of
 * the element type and data set, and the statistics are computed over that dictionary.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects
{
  public abstract class GeometryPointSingleCoordinateBase : DomainElementReadOnlyFieldBase, IUnitizedField, IField, IFieldStatistics
  {
    /// <summary>
    /// The initializer is always overwritten by the constructor.
    /// </summary>
    private bool useXCoordinate = true;
    public GeometryPointSingleCoordinateBase(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
      : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
    {
      // Only the exact name "HMIGeometryXCoordinate" selects X; any other name, including a
      // different case, selects Y.
      useXCoordinate = Name == "HMIGeometryXCoordinate";
      // The override runs before the derived constructor body, so it must not rely on state that
      // the derived constructor sets.
      geometryPointField = NewGeometryPointField();
      // This must follow the previous line, because both unit properties go through the point
      // field, which would still be null.
      WorkingUnitIndex = StorageUnitIndex;
    }

    protected abstract GeometryPointFieldBase NewGeometryPointField();

    protected GeometryPointFieldBase GeometryPointField
    {
      get
      {
        return geometryPointField;
      }
    }
    private GeometryPointFieldBase geometryPointField;

    #region IUnitizedFieldMethods

    public UnitConversionManager.UnitIndex StorageUnitIndex
    {
      get { return GeometryPointField.StorageUnitIndex; }
    }

    public UnitConversionManager.UnitIndex WorkingUnitIndex
    {
      get
      {
        return GeometryPointField.WorkingUnitIndex;
      }
      set
      {
        GeometryPointField.WorkingUnitIndex = value;
      }
    }

    #endregion //#region IUnitizedFieldMethods 

    public double GetDoubleValue(int elementID)
    {
      // The unboxing cast succeeds only if GetValue boxed an exact double.
      return (double)GetValue(elementID);
    }

    double[] IFieldStatistics.GetStatistics(StatisticType[] statTypes)
    {
      // All elements are passed as a single dictionary, so each statistic covers every element in
      // the data set.
      return StatisticsLibrary.GetStatisticValues(new System.Collections.IDictionary[] { GetValues() }, statTypes);
    }

    public override object GetValue(int id)
    {
      Syrofen.Support.Support.GeometryPoint p = GeometryPointField.GetPoint(id);
      // The whole point is fetched, and only the coordinate chosen in the constructor is returned.
      return useXCoordinate ? p.X : p.Y;
    }

    public override IDictionary GetValues()
    {
      // Empty sort and filter contexts ask for every element ID, in the broker's order.
      HmIDCollection idCollection = AlternativeRecordDataBroker.Connection.DomainElementManagerDataBroker(DomainElementType.Id).ElementIDs(DomainDataSet.Id, new SortContextCollection(), new FilterContextCollection());
      // The typed Real dictionary is sized to the ID count, and each ID gets its coordinate
      // through GetDoubleValue.
      IHmIDToDoubleDictionary lookup = (IHmIDToDoubleDictionary)TypeLibrary.NewTypedDictionaryFor(FieldDataType.Real, idCollection.Count);
      for (int i = 0; i < idCollection.Count; ++i)
      {
        int elementID = idCollection[i];
        lookup[elementID] = GetDoubleValue(elementID);
      }

      return lookup;
    }
  }
}

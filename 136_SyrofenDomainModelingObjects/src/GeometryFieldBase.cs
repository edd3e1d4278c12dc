/*
 * Base for geometry fields of domain elements that also keeps a bounding box per alternative up to
 * date. Subclasses call UpdateBoundingBox with the points they store; it reads the current box,
 * grows it to cover the points and writes it back only when it grew.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects
{
  public abstract class GeometryFieldBase : DomainElementFieldBase, IUnitizedField, IGeometryField
  {
    #region private members

    private UnitConversionManager.UnitIndex workingUnitIndex;
    private IField boundingBoxField;

    #endregion

    #region Properties

    /// <summary>
    /// Setting this to false makes UpdateBoundingBox do nothing.
    /// </summary>
    public bool ShouldUpdateBoundingBox { get; set; } = true;

    #endregion

    #region IUnitizedField Members

    public UnitConversionManager.UnitIndex StorageUnitIndex
    {
      get { return FieldType.StorageUnit(); }
    }

    public UnitConversionManager.UnitIndex WorkingUnitIndex
    {
      get { return workingUnitIndex; }
      set { workingUnitIndex = value; }
    }

    #endregion

    #region IField Members

    /// <summary>
    /// A geometry is not read as a single double; this throws NotSupportedException.
    /// </summary>
    public double GetDoubleValue(int elementID)
    {
      throw new System.NotSupportedException();
    }

    #endregion

    public GeometryFieldBase(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
      : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
    {
      workingUnitIndex = StorageUnitIndex;
    }

    protected void UpdateBoundingBox(GeometryPoint[] points)
    {
      // Null points leave the box untouched; an empty array runs no loop and writes nothing.
      if (ShouldUpdateBoundingBox && (null != points))
      {
        int alternativeID = AlternativeID();
        // Index 0 holds the minimum corner and index 1 the maximum, so the stored box needs at
        // least two points. Example: box (0,0)-(10,10) with point (12,-3) sets box[1].X to 12 and
        // box[0].Y to -3, then saves.
        GeometryPoint[] boundingBox = GetBoundingBox(alternativeID);
        
        //boundingBox must be modifed if not all modeling element points are contained within it.
        bool modified = false;
        for (int i = 0; i < points.Length; i++)
        {
          if (points[i].X < boundingBox[0].X)
          {
            boundingBox[0].X = points[i].X;
            modified = true;
          }

          if (points[i].X > boundingBox[1].X)
          {
            boundingBox[1].X = points[i].X;
            modified = true;
          }

          if (points[i].Y < boundingBox[0].Y)
          {
            boundingBox[0].Y = points[i].Y;
            modified = true;
          }

          if (points[i].Y > boundingBox[1].Y)
          {
            boundingBox[1].Y = points[i].Y;
            modified = true;
          }
        }

        //Bounding box has changed, so save it to the field for this alternative.
        if (modified)
        {
          SetBoundingBox(alternativeID, boundingBox);
        }
      }
    }

    private GeometryPoint[] GetBoundingBox(int alternativeID)
    {
      return (GeometryPoint[])BoundingBoxField.GetValue(alternativeID);
    }

    private void SetBoundingBox(int alternativeID, GeometryPoint[] box)
    {
      // Serializes the points to bytes and stores them through the system alternative record
      // broker of this alternative type, under the bounding box field id.
      byte[] arrayBytes = GeometryLibraryEx.WritePoints(box);
      AlternativeRecordDataBroker.Connection.SystemAlternativeRecordDataBroker(AlternativeType.Id).SetValue(alternativeID, BoundingBoxField.Id, arrayBytes);
    }

    protected abstract wkbGeometryType GeometryType { get; }

    private IField BoundingBoxField
    {
      get
      {
        if (boundingBoxField == null)
        {
          // Looked up by name under this field's alternative type on first use, then reused.
          boundingBoxField = DomainDataSet.FieldManager.SystemRecordField("HMIGeometryBoundingBox", AlternativeType.Id);
        }

        return boundingBoxField;
      }
    }
  }
}

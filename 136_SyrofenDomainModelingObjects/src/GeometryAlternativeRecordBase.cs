/*
 * Base for geometry alternative records; GeometryField finds the field named "HMIGeometry" for the
 * record's domain element type through its alternative, and subclasses may override that lookup.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
  public abstract class GeometryAlternativeRecordBase : AlternativeRecordBase
  {
    public GeometryAlternativeRecordBase(IAlternative alternative, IAlternativeRecordDataBroker dataBroker, int domainElementTypeID)
      : base(alternative, dataBroker, domainElementTypeID)
    {
    }

    protected virtual IField GeometryField()
    {
      return Alternative.AlternativeField("HMIGeometry", DomainElementTypeID);
    }
  }
}

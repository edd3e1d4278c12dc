/*
 * Manages geometry alternatives: each modeling element it creates is a GeometryAlternative sharing
 * this manager's data broker.
 */
using System;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
  public class GeometryAlternativeManager : AlternativeManagerBase
  {
    public GeometryAlternativeManager(IDomainDataSet domainDataSet, int alternativeTypeID, IAlternativeManagerDataBroker dataBroker)
      : base(domainDataSet, alternativeTypeID, dataBroker)
    {
    }

    protected override IModelingElement NewModelingElement(int id)
    {
      // The id comes from the base class; the new alternative keeps a reference back to this
      // manager.
      return new GeometryAlternative(id, this, AlternativeManagerDataBroker);
    }

    protected override ISystemAlternativeRecord NewSystemAlternativeRecord(int alternativeTypeID)
    {
      throw new NotImplementedException();
    }
  }
}

/*
 * Two sealed data brokers hand a data connection and a type identifier straight to their base
 * classes, adding only a fixed prototype flag on the domain element broker.
 */
using System;

using Syrofen.Support.OOP.Data;
using Syrofen.Domain.DaoInterop;

namespace Syrofen.Domain.DataObjects.Dao
{
  internal sealed class DaoGenericCalculationOptionsManagerDataBroker : DaoCalculationOptionsManagerDataBrokerBase
  {
    /// <summary>
    /// The engine type ID is passed on unchanged, with no checks here.
    /// </summary>
    public DaoGenericCalculationOptionsManagerDataBroker(IDaoDataConnection dataConnection, int numericalEngineTypeID)
      : base(dataConnection, numericalEngineTypeID)
    {
    }
  }

  internal sealed class DaoGenericDomainElementManagerDataBroker : DaoDomainElementManagerDataBrokerBase
  {
    public DaoGenericDomainElementManagerDataBroker(IDaoDataConnection dataConnection, int domainElementTypeID)
      : base(dataConnection, domainElementTypeID)
    {
    }

    /// <summary>
    /// Always false for every instance, whatever domain element type ID it was built with.
    /// </summary>
    protected override Boolean PrototypeValue => false;
  }
}

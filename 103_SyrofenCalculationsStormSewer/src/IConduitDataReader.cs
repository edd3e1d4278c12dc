/*
 * Conduit reader that adds three things to the IElementDataReader load contract: the conduit
 * validator, the friction method and a catalog conduit reader.
 */
using System;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.StormSewer
{
    public interface IConduitDataReader : IElementDataReader, IDisposable
    {
        IConduitValidation ConduitValidater
        {
            get;
        }

        HmFrictionMethodEnum FrictionMethod
        {
            get;
        }

        ICatalogConduitDataReader CatalogConduitDataReader
        {
            get;
        }
    }
}

/*
 * Supplies a sub-schema policy that approves every request, handing the data set and exchange
 * straight to the base constructor.
 */
using System.Collections.Generic;
using System.Collections;
using Syrofen.Framework;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.DataExchange
{
    public class GenericShouldCreateSubSchema :  ShouldCreateSubSchemaBase
    {
        public GenericShouldCreateSubSchema(IDomainDataSet ds, DataExchangeBase dataExchange)
            : base(ds, dataExchange)
        { }

        public override bool ShouldCreateSubSchema(IDictionary subSchemaAttributes)
        {
            // Attributes are never read, so creation is approved even for a null or empty
            // dictionary.
            return true;
        }
    }
}

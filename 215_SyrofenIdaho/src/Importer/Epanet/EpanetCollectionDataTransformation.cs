/*
 * Makes sure the collection base always gets a list: a missing EPANET collection value becomes an
 * empty list before the base converts it.
 */
using System.Collections;
using Syrofen.Framework;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Idaho.Importer.Epanet
{
	public class EpanetCollectionDataTransformation : CollectionDataTransformationBase
	{
        public EpanetCollectionDataTransformation( IField field, IDictionary fieldAttributes, DataExchangeBase importer ) : base( field, fieldAttributes, importer ){}


        protected override object TransformValueImpl( DataTransformationContext context , object sourceValue )
        {   
            // A non-null value that is not an IList makes this cast throw InvalidCastException.
            IList list = (IList)sourceValue;
            
            if( list == null )
                list = new ArrayList();

            return base.TransformValueImpl( context, list );
        }
    }
}

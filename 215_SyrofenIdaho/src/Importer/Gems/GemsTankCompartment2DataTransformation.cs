/*
 * Converts the second tank compartment's values through the inherited GEMS unitized
 * transformation, adding no logic.
 */
using System.Collections;
using Syrofen.Framework;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Idaho.Importer.Gems
{
	public class GemsTankCompartment2DataTransformation : Syrofen.Domain.DataExchange.Gems.GemsUnitizedDataTransformation
	{
        public GemsTankCompartment2DataTransformation( IField field, IDictionary fieldAttributes, DataExchangeBase importer ) : base( field, fieldAttributes, importer )	{}
	}
}

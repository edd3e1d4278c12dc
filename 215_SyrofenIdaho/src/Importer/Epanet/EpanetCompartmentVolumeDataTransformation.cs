/*
 * Reads a compartment volume through the inherited unitized transformation, which parses the
 * file's number and converts it into the field's storage unit.
 */
using System.Collections;
using Syrofen.Framework;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Idaho.Importer.Epanet
{
	/// <summary>
	/// Summary description for EpanetCompartmentVolumeDataTransformation.
	/// </summary>
	public class EpanetCompartmentVolumeDataTransformation : EpanetUnitizedDataTransformation
	{
        public EpanetCompartmentVolumeDataTransformation( IField field, IDictionary fieldAttributes, DataExchangeBase importer ) : base( field, fieldAttributes, importer ){}
	}
}

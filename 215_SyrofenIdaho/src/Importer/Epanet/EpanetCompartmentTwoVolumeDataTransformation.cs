/*
 * Converts the second tank compartment's volume with no logic of its own. The inherited unitized
 * transformation parses the file's number and converts it from the file's unit to the field's
 * storage unit.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Idaho.Importer.Epanet
{
	/// <summary>
	/// Summary description for EpanetCompartmentTwoVolumeDataTransformation.
	/// </summary>
	public class EpanetCompartmentTwoVolumeDataTransformation : EpanetUnitizedDataTransformation
	{
        public EpanetCompartmentTwoVolumeDataTransformation( IField field, IDictionary fieldAttributes, DataExchangeBase importer ) : base( field, fieldAttributes, importer ){}
	}
}

/*
 * Declares a transformation with no logic of its own; all value handling is inherited from
 * EpanetUnitizedDataTransformation.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Domain.ModelingObjects.Water;


namespace Syrofen.Idaho.Importer.Epanet
{
/// <summary>Summary description for EpanetLevelToElevationDataTransformation.</summary>
public class EpanetLevelToElevationDataTransformation : EpanetUnitizedDataTransformation
{
#region constructor
	/// <summary>
	/// Passes everything to the base and sets no source unit itself.
	/// </summary>
	public EpanetLevelToElevationDataTransformation( Support.Support.IField field, System.Collections.IDictionary fieldAttributes,
		 DataExchangeBase importer )
		 :base(field,fieldAttributes,importer)
	{}
	#endregion
}
}

/*
 * Adds nothing to the base data transformation; it only passes its field, attributes and importer
 * to the base constructor.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Idaho.Importer.Gems
{
	/// <summary>
	/// Converts GemsFormat into GPV Type
	/// </summary>
	public class GemsGpvHeadlossCurveDataTransformation : DataTransformationBase
	{
		public GemsGpvHeadlossCurveDataTransformation( IField field, IDictionary fieldAttributes, DataExchangeBase importer ) : base( field, fieldAttributes, importer )	{}
	}
}

using System.Collections;
using Syrofen.Framework;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace  Syrofen.Idaho.Importer.Epanet
{
	/// <summary>
	/// Summary description for EpanetIntegerDataTransformation.
	/// </summary>
	public class EpanetIntegerDataTransformation : DataTransformationBase
	{
		/// <summary>
		/// Adds no conversion of its own beyond the base transformation.
		/// </summary>
		public EpanetIntegerDataTransformation(IField field, IDictionary fieldAttributes, DataExchangeBase importer) : base(field, fieldAttributes, importer )
		{}
	}
}

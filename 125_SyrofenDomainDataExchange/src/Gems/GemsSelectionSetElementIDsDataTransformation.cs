using System.Collections;

using Syrofen.Support.Support;

namespace Syrofen.Domain.DataExchange.Gems
{
	/// <summary>
	/// Passes construction straight to the base class and adds no transformation logic of its own.
	/// </summary>
	public class GemsSelectionSetElementIDsDataTransformation : DataTransformationBase
	{
		public GemsSelectionSetElementIDsDataTransformation(IField field, 
			IDictionary fieldAttributes, DataExchangeBase importer) : 
			base(field, fieldAttributes, importer) {}
	}
}

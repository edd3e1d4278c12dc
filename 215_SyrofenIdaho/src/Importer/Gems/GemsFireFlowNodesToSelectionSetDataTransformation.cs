using System.Collections;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.Importer.Gems
{
	/// <summary>
	/// Import the Junction nodes defined in the selection set.  If its not a junction node, its not added 
	/// to the collection.  Thus, collection will only have the X Nodes, first importing the non X then the X.
	/// </summary>
	public class GemsFireFlowNodesToSelectionSetDataTransformation: DataTransformationBase
	{
		/// <summary>
		/// Adds no conversion of its own beyond the base transformation.
		/// </summary>
		public GemsFireFlowNodesToSelectionSetDataTransformation(IField field, IDictionary fieldAttributes, DataExchangeBase importer) : base( field, fieldAttributes, importer )
		{
		}
	}	
}

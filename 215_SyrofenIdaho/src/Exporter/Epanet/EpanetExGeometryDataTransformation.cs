#region Imports
using System.Collections;

using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;

using Syrofen.Framework;
using Syrofen.Support.Support;
using Syrofen.Support.Utilities;
using Syrofen.Support.Diagnostics;
using Syrofen.Support.Diagnostics.Logging;
using Syrofen.Framework.Logging;
#endregion

namespace Syrofen.Idaho.Exporter.Epanet
{
	/// <summary>
	/// Converts geometry to and from among various units.
	/// </summary>
	public sealed class EpanetExGeometryDataTransformation : EpanetExUnitizedDataTransformation
	{

		#region Constructors
		/// <param name="field"></param>
		/// <param name="fieldAttributes"></param>
        /// <param name="dataExchange"></param>
		public EpanetExGeometryDataTransformation(IField field, 
			IDictionary fieldAttributes, DataExchangeBase dataExchange) 
			: base(field,fieldAttributes, dataExchange)
		{
		}
		#endregion
	}//End class
}//End namespace

#region Imports
using System.Collections;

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
	/// Summary description for EpanetExPatternTimeStepDataTransformation.
	/// </summary>
	public class EpanetExPatternTimeStepDataTransformation : DataTransformationBase
	{
		#region Constructors
		/// <summary>
		/// Adds no behaviour; all transformation comes from DataTransformationBase.
		/// </summary>
		public EpanetExPatternTimeStepDataTransformation(IField field, 
			IDictionary fieldAttributes, DataExchangeBase dataExchange) 
			: base(field, fieldAttributes, dataExchange)
		{

		}
		#endregion
	}
}

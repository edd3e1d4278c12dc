/*
 * Adds nothing to DataTransformationBase. Its only code passes its arguments on to the base, so it
 * transforms values exactly as the base class does.
 */
#region Imports
using System.Collections;

using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;

using Syrofen.Framework;
using Syrofen.Support.Support;
#endregion

namespace Syrofen.Idaho.Exporter.Epanet
{
	/// <summary>
	/// Summary description for EpanetExGPVHeadlossCurveDataTransformation.
	/// </summary>
	public sealed class EpanetExGPVHeadlossCurveDataTransformation : DataTransformationBase
	{
		public EpanetExGPVHeadlossCurveDataTransformation(IField field, 
			IDictionary fieldAttributes, DataExchangeBase dataExchange) 
			: base(field, fieldAttributes, dataExchange)
		{

		}
	}
}

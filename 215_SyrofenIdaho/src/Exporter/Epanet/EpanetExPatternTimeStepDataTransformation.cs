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

		/// <summary>
		/// The pattern time step that the patterns were written on (hours:minutes), or nothing
		/// (no TIMES line) when no pattern set one.
		/// </summary>
		protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
		{
			if (EpanetExPatternCurveDataTransformation.PatternTimeStepInHours <= 0.0)
				return null;
			return EpanetExLibrary.FormatTimeInSeconds(EpanetExPatternCurveDataTransformation.PatternTimeStepInHours * 3600.0);
		}
	}
}

#region Imports
using System.Collections;

using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;

using Syrofen.Framework;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
#endregion

namespace Syrofen.Idaho.Exporter.Epanet
{
	/// <summary>
	/// Converts diameter to and from among various units.
	/// </summary>
	public sealed class EpanetExPipeDiameterDataTransformation : EpanetExUnitizedDataTransformation
	{
		#region Constructors

		/// <param name="field"></param>
		/// <param name="fieldAttributes"></param>
		/// <param name="dataExchange"></param>
		public EpanetExPipeDiameterDataTransformation(IField field, 
			IDictionary fieldAttributes, DataExchangeBase dataExchange) 
			: base(field,fieldAttributes, dataExchange)
		{
			// Diameters go out in millimetres for SI output and in inches otherwise, whatever
			// length unit the base class chose.
			if(((EpanetExporterDataTarget)((Domain.DataExchange.Exporter)dataExchange).ExporterDataTarget).AreUnitsSI)
			{
				m_toUnit = Unit.Millimeters;
			}
			else
			{
				m_toUnit = Unit.Inches;
			}
		}
		#endregion
	}//End class
}//End namespace

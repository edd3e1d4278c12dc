using System.Collections;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Idaho.Importer.Epanet
{
	/// <summary>
	/// Summary description for EpanetCalculationTypeDataTransformation.
	/// </summary>
	public class EpanetCalculationTypeDataTransformation : EpanetUnitizedDataTransformation
	{
        /// <summary>
        /// The calculation time is read and stored in hours because the input file gives no unit
        /// for it.
        /// </summary>
        public EpanetCalculationTypeDataTransformation( IField field, IDictionary fieldAttributes, DataExchangeBase importer ) : base( field, fieldAttributes, importer ) 
		{
			//There is no x units defined in the EPANET input file for the CalculationTime 
			//hence assume the value in the file would be in hrs.
		
			m_toUnit = Unit.Hours;
			m_fromUnit = Unit.Hours;
            
			//CalculationTime is an time element, its important to set to true to avoid error on export
			m_isTimeBased = true; 
		}
	}
}

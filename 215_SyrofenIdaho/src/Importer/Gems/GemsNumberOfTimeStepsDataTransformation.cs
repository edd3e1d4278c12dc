using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Idaho.Importer.Gems
{
	/// <summary>
	/// Summary description for GemsNumberOfTimeStepsDataTransformation.
	/// </summary>
	public class GemsNumberOfTimeStepsDataTransformation : DataTransformationBase
	{
		public GemsNumberOfTimeStepsDataTransformation( IField field, IDictionary fieldAttributes, DataExchangeBase importer ) : base( field, fieldAttributes, importer )	{}

		/// <summary>
		/// Since the unit conversion cannot be determined at the column level, convert value here.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="sourceValue"></param>
		/// <returns></returns>
		protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
		{
			GemsImporterDataSource dataSource = (GemsImporterDataSource)m_importer.ImporterDataSource;

			IDictionary tuple = new Hashtable();
			tuple.Add( "sourcetable", "HMIEPSCalculationOptions" );
			tuple.Add( "sourcefield", "HydraulicTimeStep" );
			// The time step is read from the calculation options of the same source element.
			int iTimeStep = Convert.ToInt32(dataSource.GetModelingElementFieldValueFor( context.OldElementID, tuple ));

			int numSteps = Convert.ToInt32(sourceValue);

			Unit destUnit = Unit.FromIndex( ((IUnitizedField)m_field).StorageUnitIndex);
			return destUnit.ConvertFrom( Convert.ToDouble(numSteps * iTimeStep), Unit.Seconds  );
		}
	}
}

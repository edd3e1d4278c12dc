/*
 * Turns a tank level in an EPANET control into an elevation. The control is found by the element's
 * old ID, and its third parameter names the tank. The tank's bottom elevation is added to the
 * level before the inherited unit conversion runs.
 */
using System.Collections;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Idaho.Importer.Epanet
{
	/// <summary>
	/// Summary description for EpanetControlLevelToElevationDataTransformation.
	/// </summary>
	public class EpanetControlLevelToElevationDataTransformation : EpanetUnitizedDataTransformation
	{
		public EpanetControlLevelToElevationDataTransformation( IField field, IDictionary fieldAttributes, DataExchangeBase importer ) : base( field, fieldAttributes, importer )
		{}
		
		// unit conversion handled at data transformation level
		protected override object TransformValueImpl( DataTransformationContext context , object sourceValue )
		{
			EpanetImporterDataSource dataSource = (EpanetImporterDataSource)m_importer.ImporterDataSource;

			ControlsItem controlItem = (ControlsItem)dataSource.GetSectionItem( "CONTROLS", context.OldElementID );
			string nodeLabel = controlItem.Parameters[2];

			int nodeID = dataSource.GetNodeID( nodeLabel );
			TanksItem tankItem = (TanksItem)dataSource.GetNodeSectionItem( nodeID );		
			double d;

			// A level that fails to parse leaves d at 0, so the result is the bare bottom
			// elevation. With a bottom of 100 and "12.5", the base receives 112.5.
			double.TryParse( (string)sourceValue, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out d );
			return base.TransformValueImpl( context, tankItem.BottomElevation + d );
		}
	}
}

/*
 * Supplies a single culvert result, the control type, from a scenario's gravity output reader.
 * Every other field, a closed reader or an invalid conduit yields NaN.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.StormSewer.Domain;

namespace Syrofen.Calculations.Melrevik.Domain
{
	public class GVFCulvertResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
	{
		#region Constructors and Destructor

		/// <summary>
		/// Parameterized constructor.
		/// </summary>
		/// <param name="resultDataConnection">The <see cref="IResultDataConnection"/> that serves this object.</param>
		public GVFCulvertResultsRecordDataBroker( MelrevikResultDataConnection resultDataConnection )
		:
		base( resultDataConnection, "CulvertResults" )
		{
		}

		#endregion

		#region IResultRecordDataBroker Members

		public override object GetValue( int elementID, int scenarioID, string fieldTypeName, int timeStep )
		{
			IGravityOutputReaderWrapper gravityOutputReaderWrapper = ( IGravityOutputReaderWrapper )StormSewerResultDataConnection.GetOutputReaderFor( scenarioID );
			GravityOutputReaderBase outputReader = gravityOutputReaderWrapper.GetOutputReaderFor( scenarioID );

			if ( outputReader.IsOpen() )
			{
				switch ( fieldTypeName )
				{
					case "CulvertControlType":
						if ( outputReader.IsConduitValid( elementID ) )
						{
							// Reads at time step 0 whatever time step was requested, so the
							// control type is the same for every step.
							int controlType = outputReader.GetInt32Result( 0, ElementResultType.Conduit, elementID, fieldTypeName );
							// The reader's -1 is turned into NaN, so callers see no control type
							// instead of a number.
							if ( controlType == -1 ) return double.NaN;
							return controlType;
						}
						break;
				}
			}

			// Reached for any field other than CulvertControlType, a closed reader or an invalid
			// conduit.
			return double.NaN;
		}
		#endregion
	}
}

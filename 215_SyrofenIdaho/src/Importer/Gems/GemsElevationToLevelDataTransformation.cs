/*
 * A unitized Gems data transformation that holds an alternative field for a base elevation;
 * nothing more is declared here.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataExchange.Gems;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.Importer.Gems
{
	//==================================================
	public class GemsElevationToLevelDataTransformation : GemsUnitizedDataTransformation
	{	
		private IAlternativeField m_baseElevationFld;	
	}
}

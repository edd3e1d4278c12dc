using System;
using Syrofen.Support.Support;
using System.Collections.Generic;
using Syrofen.Support.Units;

namespace Syrofen.TerrainExtractor.Data.Store
{
	/// <summary>
	/// Creates terrain sources by type and edits terrain models around inlets.
	/// </summary>
	public interface IDemFactory
	{
		/// <summary>
		/// The args expected depend on demType.
		/// </summary>
		IDemLoadable CreateDem(DemTypes demType, params Object[] args);

		/// <summary>
		/// Copies the DTM and sets ground elevation for inlets.
		/// </summary>
		/// <param name="inletList">The inlet list.</param>
		/// <param name="inletElevations">The inlet elevations.</param>
		/// <param name="dtm">The DTM.</param>
		/// <param name="copyTerrainModel">Option to copy the existing DTM and generate a new one based on the inlet list and inlet elevations.</param>
		/// <param name="retriangulate">Only when the copyTerrainModel is FALSE, we can retriangulate the DTM so that the ground elevations are set for the inlets.</param>
		object CopyDTMAndSetGroundElevationForInlets(IList<IList<GeometryPoint>> inletList, 
																								 IList<IList<Double>> inletElevations, 
																								 Object dtm,
																								 Unit sourceUnit,
																								 bool copyTerrainModel,
																								 bool retriangulate);
	}
}

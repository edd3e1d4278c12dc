/*
 * DEM data loaded from a named layer; LoadFromLayer reports success, and layer and spatial
 * reference names are settable.
 */
using System;
using Syrofen.Support.Units;
using Syrofen.Framework.Application;
using Syrofen.Support.User;

namespace Syrofen.TerrainExtractor.Data.Store
{
	public interface IDemLayerLoadable : IDemData
	{
		String LayerName { get; set;}
		String SpatialReferenceName { get; set;}
		Boolean LoadFromLayer(String layerName);
	}
}

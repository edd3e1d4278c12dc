/*
 * Front end for choosing, loading and querying an elevation source. It reports which spatial
 * reference features the chosen DEMType supports, lists data sources and a default, and browses
 * for DEM and spatial reference files. It creates a loadable DEM from layer selection data and
 * loads it with progress; DataUnload releases it. GetElevationValue samples a point, optionally
 * projecting it, with an out validity flag. SelectionGroup chooses all elements, the current
 * selection or a selection set.
 */
using System.Collections;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.TerrainExtractor.Data.Store;
using Syrofen.ProjectWiseFacade;

namespace Syrofen.TerrainExtractor.Support
{
	public interface ITRexSpatialClient
	{
		bool DEMSupportsSpatialReference { get; }
		bool DEMSupportsBrowsableSpatialReference { get; }
		bool DEMSupportsModelSpatialReference { get; }
		string ModelSpatialReference { get; }
		DemTypes DEMType { get; set; }
		bool AllowSpotElevationsAsElevationSource { get; set; }
		bool HasAllProjectionInfo { get; }
		IApplicationModel ApplicationModel { get; set; }

		ArrayList GetSupportedDataSourceList();
		DataSourceInfo GetDefaultDataSourceInfo();
		IFileProxy DemFileBrowse(DemTypes demType, int parentFormHandle);
		IDemLoadable CreateDEMObject(LayerSelectionData layerData);
		void DataLoad(IDemLoadable data, LayerSelectionData layerData, IDomainProject project, IProgressIndicator progress, int parentFormHandle);
		void DataUnload();
		string SpatialReferenceFileBrowse(SpatialReferenceFor spatialReferenceFor, DemTypes demType, int parentFormHandle, ITRexAnimation animation);
		string GetSpatialReferenceInformation(int parentFormHandle, ref Unit xyUnit, ref Unit zUnit);
		Unit GetModelSpatialReferenceXYUnit(IDomainProject project);
		IList GetElevationFields(int parentFormHandle);
		float GetElevationValue(GeometryPoint geometryPoint, bool doProject, int nodeID, out bool isValidPoint);
	}

	public enum SelectionGroup
	{
    All,
    CurrentSelection
  , SelectionSet
	}
}

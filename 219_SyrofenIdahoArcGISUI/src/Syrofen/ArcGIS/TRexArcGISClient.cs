// The terrain extractor's client inside the GIS host (namespace Syrofen.ArcGIS). Its caller is the
// TRex command, which hands a new one to the core that opens the terrain extractor (211's wizard). On
// 211's ArcGIS client base it offers the host's terrain sources after the core ones; here it answers
// what the base asks of the host: the model's spatial reference (the host map's) and the feature
// classes of the project's geodatabase.
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;
using Syrofen.Framework.Application;
using Syrofen.TerrainExtractor.Support.ArcGIS;

namespace Syrofen.ArcGIS
{
	public class TRexArcGISClient : TRexArcGISClientBase
	{
		/// <summary>The spatial reference of the host's map; null while the host shows none.</summary>
		public override ISpatialReference GetModelSpatialReference(IDomainProject domainProject)
		{
			ApplicationManagerBase manager = ApplicationManagerBase.GetInstance();
			IMap map = manager == null ? null : manager.FocusMap;
			return map == null ? null : map.SpatialReference;
		}

		/// <summary>The element id field of the geodatabase's feature classes (the product's ElementID).</summary>
		public override string GetFeatureClassElementIDFieldname()
		{
			return "ElementID";
		}

		/// <summary>The feature class of the element type in the project's geodatabase; null without a project.</summary>
		public override object GetFeatureClass(int elementType, IDomainProject domainProject)
		{
			ApplicationManagerBase manager = ApplicationManagerBase.GetInstance();
			IArcGISProject project = manager == null ? null : manager.CurrentProject;
			return project == null || project.ArcGISProjectGeodatabase == null ? null : project.ArcGISProjectGeodatabase.GetFeatureClass(elementType);
		}
	}
}

/*
 * Attaches the element selected in the map to the first nearby polyline element that does not
 * already end at it. OnClick takes the point of the first feature in the ArcMap feature selection
 * and fills a spatial cache around that point. It then searches the polyline domains for features
 * that intersect the point, and clears the cache afterwards. For each candidate it reads the start
 * and stop node IDs. It hands the first candidate that ends at neither node to AttachToLink and
 * stops.
 */
using System;
using System.Runtime.InteropServices;

using Syrofen.WaterGEMS;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Water.Forms.Drawing;
using Syrofen.Idaho.Application;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;

namespace Syrofen.Idaho.ArcGIS.UI
{

	[Guid("FACF4FFF-9656-4698-B824-50490F17A8A6")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.AttachCommand")]
	[ComVisible(true)]
    public class AttachCommand : ParentCommandBase
    {

		#region Construction
		
		// --------------------------------------------------------------------
		/// <summary>
		/// Default constructor
		/// </summary>
		public AttachCommand()
		{
			SetCaption( "Attach" );
			m_bEnabled = true;
		}
		#endregion
		#region Properties
		public override bool Public
		{
			get
			{
				//it is only accessible from invisably toolbar
				return false;
			}
		}
        #endregion

		#region Methods
		// --------------------------------------------------------------------
		public override void OnClick()
        {
            IApplication app = (IApplication)m_pMxApplication;
            IMxDocument document = (IMxDocument)app.Document;
            IMap map = document.FocusMap;
            IApplicationManager m_appManger = null;
            IArcGISProjectGeodatabase m_projectGDB = null;

            m_appManger = ApplicationManagerBase.GetInstance();

            // The feature selection is used as an enumerator, and AllFields is set before Next so
            // the returned feature carries all its fields rather than a reduced set.
            IEnumFeature selectedFeatures = (IEnumFeature)map.FeatureSelection;
            IEnumFeatureSetup featureSetup = (IEnumFeatureSetup)selectedFeatures;
            featureSetup.AllFields = true;

            IFeature feature = selectedFeatures.Next();

            IArcGISSelection m_selection = null;
            m_selection = m_appManger.CurrentProject.Selection;

            IGeometry geo = feature.Shape;
            // The cast requires the selected feature's shape to be a point; any other geometry
            // throws InvalidCastException here.
            IPoint pas = (IPoint)geo;
            IArcGISProject project = m_appManger.CurrentProject;
            m_projectGDB = project.ArcGISProjectGeodatabase;
            Syrofen.Domain.IDomainDataSet DDS = project.DomainDataSet;


            // Only polyline domains are searched, so the candidates found below are links.
            int[] domainId = m_projectGDB.GetDomainIdsByGeometry(esriGeometryType.esriGeometryPolyline);

            IArcGISFeature[] arcGisFeatures = null;

            // The try/finally releases the cache built around the point even if the intersection
            // search throws.
            ISpatialCacheManager spatialManager = ArcGISUtil.FillSpatialCacheAroundPoint(project.Workspace, pas);
            try
            {
                arcGisFeatures = ArcGISUtil.FindIntersectingFeatures(project, domainId, pas);
            }
            finally
            {
                ArcGISUtil.ClearSpatialCache(spatialManager);
            }

            // The selected element's type and ID form the source identifier; m_sourceId is also
            // compared with each link's end nodes below.
            int sourceID = (int)m_selection.GetSingleSelectedFeature().ElementTypeId;
            int m_sourceId = (int)m_selection.GetSingleSelectedFeature().ElementId;

            ElementIdentifier sourceInfo = new ElementIdentifier(sourceID, m_sourceId);
            WaterDomainManagerBase domainManager = null;

            domainManager = m_appManger.LayoutController.DomainManager as WaterDomainManagerBase;

            for (int i = 0; i < arcGisFeatures.Length; i++)
            {
                Syrofen.Domain.IDomainElementManager DEM = DDS.DomainElementManager(arcGisFeatures[i].ElementTypeId);
                Syrofen.Support.Support.IField startField = DEM.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
                Syrofen.Support.Support.IField endField = DEM.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");

                int startNodeID = (int)startField.GetValue(arcGisFeatures[i].ElementId);
                int endNodeID = (int)endField.GetValue(arcGisFeatures[i].ElementId);

                // Links already ending at the source are skipped: with source 12, a link from 12
                // to 30 is passed over, while a link from 7 to 30 is attached. If no link
                // qualifies, the method returns without attaching.
                if (m_sourceId != startNodeID && m_sourceId != endNodeID)
                {
                    ElementIdentifier destinationInfo = new ElementIdentifier(arcGisFeatures[i].ElementTypeId, arcGisFeatures[i].ElementId);
                    domainManager.AttachToLink(sourceInfo, destinationInfo, null, domainManager.CurrentProject);
                    return;
                }
            }
        } 
        #endregion
    }
}

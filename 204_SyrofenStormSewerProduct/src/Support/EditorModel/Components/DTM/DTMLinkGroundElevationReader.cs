/*
 * Builds, once at construction, a map from each link element ID to the point list that the DTM
 * setting's GetLinkDistanceFromStartAndGroundElevationPointList returns, and serves those lists
 * through the IDTMSurfaceReader members. The map is built only when the DTM setting reports valid
 * data. Otherwise LinkIDs stays null and every lookup returns null. The build reads each link's
 * stored geometry from the active scenario's geometry alternative and skips pump elements. It
 * passes the XY vertices, two ground elevation fields and the topology start and stop node fields
 * to the DTM setting, which produces the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Support.Support;
using Syrofen.Support.NumericalMethods;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects.Water;

namespace Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM
{
    public class DTMLinkGroundElevationReader : IDTMSurfaceReader
    {
        private IDomainDataSet m_dataSet;
        private DTMSettingElement m_dtm;
        /// <summary>
        /// Keyed by link element ID and filled only by CreateLinkIdGroundElevationPointHashtable;
        /// stays null when the DTM data was invalid at construction.
        /// </summary>
        private IDictionary<int, IList<Point>> m_idGroundPointListMap;
        /// <summary>
        /// Holds the same IDs as the map keys, in the order the geometry reader yielded them.
        /// </summary>
        private IList<int> m_linkIDs;
        private string m_terrainModelLabel;
        private bool m_hasValidDTMData;

        public DTMLinkGroundElevationReader(IDomainDataSet dataSet, DTMSettingElement dtm)
        {
            this.m_dataSet = dataSet;
            this.m_dtm = dtm;
            m_terrainModelLabel = dtm.Label;
            // The build runs here and never again, so later changes to the model or to the DTM
            // setting need a new reader.
            if (dtm.IsDTMDataValid)
            {
                m_hasValidDTMData = true;
                CreateLinkIdGroundElevationPointHashtable();
            }
            else
            {
                m_hasValidDTMData = false;
            }
        }

        #region IDTMSurfaceReader Members

        public bool HasValidDTMData
        {
            get
            {
                return m_hasValidDTMData;
            }
            // Setting the flag neither builds nor clears the map, so setting it to true on a
            // reader built from invalid data still leaves LinkIDs null.
            set
            {
                m_hasValidDTMData = value;
            }
        }

        public IList<int> LinkIDs
        {
            get
            {
                return m_linkIDs; 
            }
        }

        public string TerrainModelLabel
        {
            get
            {
                return m_terrainModelLabel;
            }
        }

        /// <summary>
        /// Returns the stored list reference itself, so a caller that edits it changes what later
        /// calls return. Pumps, unknown IDs and invalid data all give null.
        /// </summary>
        public IList<Point> ReadLinkSurfaceElevations(int linkId)
        {
            if (m_idGroundPointListMap != null && m_idGroundPointListMap.ContainsKey(linkId))
            {
                return m_idGroundPointListMap[linkId];
            }
            return null;
        }

        #endregion

        private void CreateLinkIdGroundElevationPointHashtable()
        {
           if (!(m_dtm != null && m_dtm.IsDTMDataValid) )
            {
                m_hasValidDTMData = false;
                return;
            }

            // The alternative IDs come from the scenario that is active at build time, so the
            // elevations reflect that scenario only.
            IScenario activeScenario = (IScenario)m_dataSet.ScenarioManager.Element(m_dataSet.ScenarioManager.ActiveScenarioID);
            int alternativeID = activeScenario.AlternativeID((int)AlternativeType.PhysicalAlternative);
            // One ground elevation field covers base node elements and the next covers directed
            // node elements; both go to the DTM setting together with the start and stop node
            // fields.
            IField groundElevationFieldForUserDefinedTopologyNodes = m_dataSet.FieldManager.AlternativeField("Physical_GroundElevation", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.BaseNodeElementManager, alternativeID);
            IField groundElevationFieldforGisNodes = m_dataSet.FieldManager.AlternativeField("Physical_GroundElevation", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.BaseDirectedNodeElementManager, alternativeID);
            IField gisStartNodeField = m_dataSet.FieldManager.DomainElementField("HMITopologyStartNodeID", (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.BaseLinkElementManager);
            IField gisStopNodeField = m_dataSet.FieldManager.DomainElementField("HMITopologyStopNodeID", (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.BaseLinkElementManager);
            IAlternative geometryAlternative = (IAlternative)m_dataSet.AlternativeManager("HmiDataSetGeometry").Element(activeScenario.AlternativeID("HmiDataSetGeometry"));

            using (IDisposableEnumerable<IEnumeratorDataAccessor> enumerator = ((IAlternativeRecordEx)geometryAlternative.AlternativeRecord((int)DomainElementType.BaseLinkElementManager)).GetDataReader(new string[] { "HMIGeometry" }, new FilterContextCollection(), new SortContextCollection()))
            {
                // Used only as a capacity hint; because pumps are skipped, the map can end up with
                // fewer entries than this count.
                int size = enumerator.Count();
                m_idGroundPointListMap = new Dictionary<int, IList<Point>>(size);
                m_linkIDs = new List<int>(size);
                foreach (IEnumeratorDataAccessor enumeratorDataAccessor in enumerator)
                {
                    int id = enumeratorDataAccessor.GetElementID();
                    // Pump elements get no entry, so ReadLinkSurfaceElevations returns null for
                    // them.
                    if (this.m_dataSet.DomainElementTypeID(id) != (int)DomainElementType.PumpElementManager)
                    {
                        GeometryPoint[] points = GeometryLibraryEx.ReadPoints(enumeratorDataAccessor.GetBlob(0));

                        // Only X and Y are copied into these structs, so Z keeps its default; a
                        // link with three vertices yields three points with Z equal to 0.
                        GeometryPoint3D[] points3D = new GeometryPoint3D[points.Length];
                        for (int i = 0; i < points.Length; i++)
                        {
                            points3D[i].X = points[i].X;
                            points3D[i].Y = points[i].Y;
                        }

                        IList<Point> list = m_dtm.GetLinkDistanceFromStartAndGroundElevationPointList(points3D, id, m_dataSet, groundElevationFieldForUserDefinedTopologyNodes, groundElevationFieldforGisNodes, gisStartNodeField, gisStopNodeField);

                        // Dictionary.Add throws ArgumentException if the reader yields the same
                        // element ID twice.
                        m_idGroundPointListMap.Add(id, list);
                        m_linkIDs.Add(id);
                        
                    }
                }
            }

            m_hasValidDTMData = true;

        }
    }
}

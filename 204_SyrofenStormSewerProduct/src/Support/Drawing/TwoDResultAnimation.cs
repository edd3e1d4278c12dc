/*
 * Draws one square polygon per node of the base node element set, centred on the node and as wide
 * as the project's mesh resolution. It recolours those polygons from per-node result values to
 * animate two-dimensional results. Node IDs are read lazily from the element manager and also
 * serve as the polygon feature IDs. For each scenario it keeps a colour band setting and the band
 * index last sent for each node, so an incremental update only pushes nodes whose band changed.
 * Initialize2DAnimation resets that state, Show2DModelingResults creates the polygons once, the
 * update methods colour them, and the hide and remove methods take them away.
 */
using Syrofen.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Mapping.Support;
using Syrofen.StormSewerProduct.Application;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Syrofen.StormSewerProduct.Support.Drawing
{
    public class TwoDResultAnimation
    {
        /// <summary>
        /// Taken from the layout controller of the application's parent form model; every polygon
        /// is created, recoloured and removed through it.
        /// </summary>
        private IFeatureManager m_featureManager;
        private IDomainApplicationModel m_applicationModel;
        /// <summary>
        /// Assigned only in the constructor, so this instance keeps working on the project that was
        /// current when it was built.
        /// </summary>
        private IDomainProject m_project;
        /// <summary>
        /// Filled by UpdateDepthColorSetting and GetIDsAndColorsForAnimation;
        /// Update2DDepthAnimationResults builds its own setting instead of reading this map.
        /// </summary>
        private IDictionary<int, TwoDResultColorSetting> m_scenarioIdResultColorSettingMap;
        /// <summary>
        /// A null entry, as left by Initialize2DAnimation, is treated as absent and replaced on the
        /// next incremental update.
        /// </summary>
        private IDictionary<int, IDictionary<int, int>> m_scenarioIdResultColorIndexMap;//scenarioId, (nodeId, colorIndex)
        /// <summary>
        /// Stops Show2DModelingResults from creating a second set of polygons; only
        /// Initialize2DAnimation and Remove2DModelingResults clear it.
        /// </summary>
        private bool m_addedFeaturePolygons;
        private HmIDCollection m_2DModelingNodeIDs;

        #region constructor
        public TwoDResultAnimation(IDomainApplicationModel applicationModel)
        {
            m_applicationModel = applicationModel;
            // The casts require a StormSewerProductApplicationModel whose parent form model is a
            // GraphicalParentFormModelBase; any other type throws InvalidCastException here.
            m_featureManager = ((Syrofen.Drawing.Control.Application.GraphicalParentFormModelBase)((StormSewerProductApplicationModel)applicationModel).ParentFormModel).LayoutController.FeatureManager;
            m_project = (IDomainProject)applicationModel.ProjectManager.CurrentProject;
            m_scenarioIdResultColorSettingMap = new Dictionary<int, TwoDResultColorSetting>();
            m_scenarioIdResultColorIndexMap = new Dictionary<int, IDictionary<int, int>>();
        }
        #endregion

        #region 2d model function
        public void Show2DModelingResults()
        {
            if (!m_addedFeaturePolygons)
            {
                int scenario = m_project.DomainDataSet.ScenarioManager.ActiveScenarioID;
                double meshRes = ((StormSewerProductProject)m_project).MeshGenerationOptions.MeshResolutionFt;
                string meshResultsCurrentField = ((StormSewerProductProject)m_project).MeshGenerationOptions.MeshResultsCurrentField;
                // Coordinates are read from this geometry field in feet, the same unit as
                // MeshResolutionFt, so the square's size and its centre share one unit.
                IField manholeXField = m_project.DomainDataSet.FieldManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry", "Manhole");
                ((IUnitizedField)manholeXField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                IDictionary nodeXDic = manholeXField.GetValues();
                foreach (int nodeId in TwoDNodeIds)
                {
                    GeometryPoint nodeCoor = (GeometryPoint)nodeXDic[nodeId];

                    //create square by mesh res
                    GeometryPoint[] point1 = new GeometryPoint[5];
                    // Corners go lower left, upper left, upper right, lower right, and the fifth
                    // point repeats the first to close the ring. Example: a node at (100, 200)
                    // with resolution 10 gives (95, 195), (95, 205), (105, 205), (105, 195), (95,
                    // 195).
                    point1[0] = new GeometryPoint(nodeCoor.X - meshRes / 2, nodeCoor.Y - meshRes / 2);
                    point1[1] = new GeometryPoint(nodeCoor.X - meshRes / 2, nodeCoor.Y + meshRes / 2);
                    point1[2] = new GeometryPoint(nodeCoor.X + meshRes / 2, nodeCoor.Y + meshRes / 2);
                    point1[3] = new GeometryPoint(nodeCoor.X + meshRes / 2, nodeCoor.Y - meshRes / 2);
                    point1[4] = new GeometryPoint(nodeCoor.X - meshRes / 2, nodeCoor.Y - meshRes / 2);
                    GeometryPoint[][] points = new GeometryPoint[1][] { point1 };
                    m_featureManager.CreatePolygonFeature(m_project, scenario, 
                        (int)Syrofen.Domain.DomainElementType.GenericFace, nodeId, points, true);
                }

                m_addedFeaturePolygons = true;
                IScenario scenarioObj = (IScenario)m_project.DomainDataSet.ScenarioManager.Element(scenario);
                // Re-announces the active scenario's current time step on the scenario event
                // channel once the polygons exist.
                m_applicationModel.ScenarioEventChannel.NotifyTimeStepChanged(this, scenario, scenarioObj.ActiveTimeStep);
            }
        }

        /// <summary>
        /// Removes with true as the last argument, unlike Remove2DModelingResults, and leaves the
        /// added flag and colour maps as they are. Show2DModelingResults therefore does not rebuild
        /// the polygons until Remove or Initialize has run.
        /// </summary>
        public void Hide2DModelingResults()
        {
            m_featureManager.RemoveFeatures(m_project, (int)Syrofen.Domain.DomainElementType.GenericFace, TwoDNodeIds, true);
            m_featureManager.NotifyFeaturesChanged(m_project);
        }

        /// <summary>
        /// Also clears the active scenario's band indexes, so the next incremental update sends a
        /// colour for every node.
        /// </summary>
        public void Remove2DModelingResults()
        {
            m_featureManager.RemoveFeatures(m_project, (int)Syrofen.Domain.DomainElementType.GenericFace, TwoDNodeIds, false);
            m_featureManager.NotifyFeaturesChanged(m_project);
            m_addedFeaturePolygons = false;
            int scenario = m_project.DomainDataSet.ScenarioManager.ActiveScenarioID;
            ClearIdResultColorIndexMap(scenario);
        }

        /// <summary>
        /// Always builds from the depth colours and bounds, replacing any setting cached for the
        /// scenario.
        /// </summary>
        public void UpdateDepthColorSetting(int scenarioId)
        {
            TwoDResultColorSetting newColorSetting = new TwoDResultColorSetting(m_project,
                ((StormSewerProductProject) m_project).MeshGenerationOptions.Colors,
             ((StormSewerProductProject) m_project).MeshGenerationOptions.Depths);
            m_scenarioIdResultColorSettingMap[scenarioId] =newColorSetting;
        }

        /// <summary>
        /// Builds a fresh colour setting on every call: depth colours and bounds when the current
        /// result field is BasicDepthResults_Depth, velocity colours and values for any other
        /// field.
        /// </summary>
        public void Update2DDepthAnimationResults(int scenarioId,IDictionary depthDic)
        {
            TwoDResultColorSetting cs;
            if (((StormSewerProductProject) m_project).MeshGenerationOptions.MeshResultsCurrentField == @"BasicDepthResults_Depth")
            {
                cs = new TwoDResultColorSetting(m_project,
           ((StormSewerProductProject)m_project).MeshGenerationOptions.Colors,
        ((StormSewerProductProject)m_project).MeshGenerationOptions.Depths);
            }
            else
            {
                cs = new TwoDResultColorSetting(m_project,
           ((StormSewerProductProject)m_project).MeshGenerationOptions.Colors_Velocity,
        ((StormSewerProductProject)m_project).MeshGenerationOptions.Values_Velocity);
            }
            // When that file is absent the incremental path below runs; when it exists, every node
            // is recoloured on each call and no band indexes are kept.
            if (!System.IO.File.Exists(@"c:\temp\notsavecolorindex.txt"))
            {       
                IDictionary<int, int> idToColorMap;
                if (m_scenarioIdResultColorIndexMap.ContainsKey(scenarioId) && m_scenarioIdResultColorIndexMap[scenarioId] != null)
                {
                    idToColorMap = m_scenarioIdResultColorIndexMap[scenarioId];
                }
                else
                {
                    idToColorMap = new Dictionary<int, int>(TwoDNodeIds.Count);
                    m_scenarioIdResultColorIndexMap[scenarioId] = idToColorMap;
                }
                
                HmIDCollection idsToUpdate = new HmIDCollection();
                HmIDCollection colorsToUpdate = new HmIDCollection(); ;
                for (int i = 0; i < TwoDNodeIds.Count; i++)
                {
                    int id = TwoDNodeIds[i];
                    double value;
                    // depthDic must hold a boxed double for every node ID; a missing or non-double
                    // entry makes this cast throw.
                    value = (double)depthDic[id];

                    int colorIndex;
                    int currentColor = GetColorForDepth(cs, value, out colorIndex);
                    // A node is sent when it has no recorded band or its band changed. Example: a
                    // node recorded at index 2 whose new value still falls in band 2 is skipped; a
                    // move to band 3 records 3 and sends the new colour.
                    if (!idToColorMap.ContainsKey(id))
                    {
                        idToColorMap[id] = colorIndex;
                        idsToUpdate.Add(id);
                        colorsToUpdate.Add(currentColor);
                    }
                    else
                    {
                        int oldIndex = idToColorMap[id];
                        if (colorIndex != oldIndex)
                        {
                            idToColorMap[id] = colorIndex;
                            idsToUpdate.Add(id);
                            colorsToUpdate.Add(currentColor);
                        }
                    }
                }

                // Only the changed IDs and their colours go to the feature manager, in matching
                // order; the change notification is raised even when nothing changed.
                m_featureManager.UpdateFeaturesColor(m_project, scenarioId, -1, (int)Syrofen.Domain.DomainElementType.GenericFace, idsToUpdate, colorsToUpdate.ToArray());
                m_featureManager.NotifyFeaturesChanged(m_project);
            }
            else//old test function, depreciated
            {
                int[] colors = new int[TwoDNodeIds.Count];
                for (int i = 0; i < TwoDNodeIds.Count; i++)
                {
                    int id = TwoDNodeIds[i];
                    double value;
                    value = (double)depthDic[id] ;
                    int colorIndex;
                    int color = GetColorForDepth(cs, value, out colorIndex);
                    colors[i] = color;
                }
                m_featureManager.UpdateFeaturesColor(m_project, scenarioId, -1, (int)Syrofen.Domain.DomainElementType.GenericFace, TwoDNodeIds, colors);
                m_featureManager.NotifyFeaturesChanged(m_project);
            }
            

        }

        /// <summary>
        /// Computes a colour per node without touching the polygons; colors[i] belongs to
        /// idsToUpdate[i], which is the TwoDNodeIds collection. The scenario's cached setting is
        /// used, or a depth-band setting is built and cached, so velocity colours are not used
        /// here.
        /// </summary>
        public void GetIDsAndColorsForAnimation(int scenarioId, IDictionary depthDic, out HmIDCollection idsToUpdate, out int[] colors  )
        {
            idsToUpdate = TwoDNodeIds;
            colors = null;
            TwoDResultColorSetting cs;
            if (m_scenarioIdResultColorSettingMap.ContainsKey(scenarioId) && m_scenarioIdResultColorSettingMap[scenarioId] != null)
            {
                cs = m_scenarioIdResultColorSettingMap[scenarioId];
            }
            else
            {
                cs = new TwoDResultColorSetting(m_project,
                     ((StormSewerProductProject) m_project).MeshGenerationOptions.Colors,
                     ((StormSewerProductProject) m_project).MeshGenerationOptions.Depths);
                m_scenarioIdResultColorSettingMap[scenarioId] = cs;
            }
            colors = new int[TwoDNodeIds.Count];
            for (int i = 0; i < TwoDNodeIds.Count; i++)
            {
                int id = TwoDNodeIds[i];
                double value;
                value = (double)depthDic[id];

                int colorIndex;
                int currentColor = GetColorForDepth(cs, value, out colorIndex);
                colors[i] = currentColor;
            }
        }

        public void Initialize2DAnimation(int scenarioId)
        {
            // Entries are set to null rather than removed; the update and lookup methods treat
            // null as absent and rebuild them.
            m_scenarioIdResultColorSettingMap[scenarioId] = null;
            m_scenarioIdResultColorIndexMap[scenarioId] = null;
            m_addedFeaturePolygons = false;
            // Re-reads the node IDs so that nodes added or deleted since the last run are included
            // in the polygons and colour arrays.
            Generate2DNodeIds();
        }

        /// <summary>
        /// Empties the scenario's map in place and keeps the entry, so the next incremental update
        /// resends every node's colour; an unknown or null entry is left alone.
        /// </summary>
        public void ClearIdResultColorIndexMap(int scenarioId)
        {
            if (m_scenarioIdResultColorIndexMap.ContainsKey(scenarioId))
            {
                IDictionary<int, int> m = m_scenarioIdResultColorIndexMap[scenarioId];
                if (m != null)
                {
                    m.Clear();
                }
            }
            
        }
        #endregion

        #region private function
        /// <summary>
        /// Reads the IDs on first use; after that the same collection is returned until
        /// Initialize2DAnimation regenerates it.
        /// </summary>
        public HmIDCollection TwoDNodeIds
        {
            get
            {
                if (m_2DModelingNodeIDs == null)
                {
                    Generate2DNodeIds();
                }
                return m_2DModelingNodeIDs;
            }
        }

        private double CalculateMeshResolution()
        {
            return 0;
        }

        private void Generate2DNodeIds()
        {
            IDomainElementManager manager = m_project.DomainDataSet.DomainElementManager((int)DomainElementType.BaseNodeElementManager);
            m_2DModelingNodeIDs = manager.ElementIDs();
        }

        /// <summary>
        /// Depths under 0.001 return colour -1 with index -1. Otherwise the result is the first band
        /// whose bound is above the depth. Example: bounds {0.5, 1, 2} with depth 0.7 give index 1.
        /// Depths at or above every bound take the last colour, so Colors must not be empty.
        /// </summary>
        private int GetColorForDepth(TwoDResultColorSetting cs, double depth, out int index)
        {
            if (depth < 0.001)
            {
                index = -1;
                return -1;
            }
            for (int i = 0; i < cs.Depths.Length; i++)
            {

                if (depth < cs.Depths[i])
                {
                    index = i;
                    return cs.Colors[i];
                }
            }
            index = cs.Colors.Length - 1;
            return cs.Colors[cs.Colors.Length - 1];

        }
        #endregion
    }
}

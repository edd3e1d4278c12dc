/*
 * Extends the node-move undoable action so moved nodes can take their ground elevation from the
 * active terrain model, and so that moving a single catch basin can re-run catchment delineation.
 * The constructor records each node's ground elevation, in feet, before the move. Do and Redo run
 * the base move and then UpdateNodeGroundElevation, which samples the terrain at each node's new
 * point. Undo runs the base undo, writes the recorded elevations back and undoes the composite
 * catchment action. Setting IsRunningTest makes DtmSetting replace the active terrain model for
 * both the sampling and the catchment update.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Drawing.Domain;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Support.Actions.Drawing;
using Syrofen.StormSewerProduct.Support.EditorModel.Components;
using Syrofen.Support.Units;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;
using Syrofen.StormSewerProduct.Support.Actions;
using Syrofen.StormSewerProduct.Support.DTM;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Windows.Forms.Application;

namespace Syrofen.StormSewerProduct.Drawing
{
    public class StormSewerUndoableDomainElementMoveNodeAction : UndoableDomainElementMoveNodeAction
    {
        /// <summary>
        /// Ground elevation in feet per element id before the move; filled in the constructor only
        /// when updates are supported, and read back by Undo and by the catchment update.
        /// </summary>
        private IDictionary<int, double> m_nodeGroundElevationDic;
        /// <summary>
        /// Collects the catchment updates made by Do or Redo so that Undo can reverse them; stays
        /// null until a catchment update runs.
        /// </summary>
        private CompositeUndoableAction compositeCatchmentUpdateAction;

        #region Fields
        /// <summary>
        /// Both values are passed unchanged to the catchment finder helper.
        /// </summary>
        double MinimumLowPointDepth = 0.1;
        double PolylineCheckTolerance = 2;

        /// <summary>
        /// Terrain model used instead of the active one while IsRunningTest is set; may be null.
        /// </summary>
        DTMSettingElement m_dtmSetting = null;
        bool m_isRunningTest = false;
        #endregion
        #region Constructor
        public StormSewerUndoableDomainElementMoveNodeAction(int elementTypeID, HmIDCollection elementIds, IDomainElementManager manager, DomainElementEventChannel channel, IDomainProject project, GeometryPoint offset)
            : base(elementTypeID, elementIds, manager, channel, project, offset)
        {
            m_nodeGroundElevationDic = new Dictionary<int, double>(elementIds.Count);
            // Starts false, so Undo skips restoring elevations unless the checks below pass.
            GroundElevationFieldSupported = false;

            if (((StormSewerProductApplicationModel)Project.ProjectManager.ApplicationModel).SupportUpdateNodeGroundElevation)
            {
                IDomainElementType nodeType = project.DomainDataSet.DomainDataSetType().DomainElementType(elementTypeID);
                if (nodeType.SupportsFieldType(GroundElevationField.Id, true))
                {
                    GroundElevationFieldSupported = true;
                    for (int i = 0; i < elementIds.Count; ++i)
                    {
                        int elementId = elementIds[i];
                        object groundElevValue = GroundElevationField.GetValue(elementId);
                        // A null value is recorded as 0.0, so Undo writes 0.0 back for a node that
                        // had no ground elevation.
                        double groundElev = (groundElevValue == null ? 0.0 : (double)groundElevValue);
                        m_nodeGroundElevationDic.Add(elementId, groundElev);
                    }
                }
            }
        }

        #endregion Constructor

        #region Properties
        /// <summary>
        /// Every read sets the field's working unit to feet, so values read and written through
        /// this property are in feet.
        /// </summary>
        private IField GroundElevationField
        {
            get
            {
                IField @field = m_manager.DomainElementField("Physical_GroundElevation", "Physical");
                ((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

                return @field;
            }
        }

        private IField UpdateGroundElevationUsingTerrainModelField
        {
            get
            {
                return m_manager.DomainElementField("Physical_UpdateGroundElevationFromTerrainModel", "Physical");
            }
        }
        #endregion

        #region Methods
        protected override void DoActionBasic()
        {
            base.DoActionBasic();

            // Called after the base move, so the points it samples are the ones the base action
            // left in the geometry field.
            UpdateNodeGroundElevation();
        }

        protected override void UndoActionBasic()
        {
            base.UndoActionBasic();

            IDomainElementType nodeType = Project.DomainDataSet.DomainDataSetType().DomainElementType(m_elementTypeID);
            // Restores only when the type has the field, updates are supported, and the
            // constructor recorded elevations; otherwise the dictionary is empty and the indexer
            // would throw.
            if (nodeType.SupportsFieldType(GroundElevationField.Id, true)
                && ((StormSewerProductApplicationModel)Project.ProjectManager.ApplicationModel).SupportUpdateNodeGroundElevation)
            {
                if (GroundElevationFieldSupported)
                {
                    for (int i = 0; i < m_elementIds.Count; ++i)
                    {
                        int elementId = m_elementIds[i];
                        ((IEditField)GroundElevationField).SetValue(elementId, m_nodeGroundElevationDic[elementId]);
                    }
                }
            }

            // Catchment changes are reversed after the node elevations have been restored.
            if (compositeCatchmentUpdateAction != null)
            {
                compositeCatchmentUpdateAction.UndoAction();
            }
        }

        protected override void RedoActionBasic()
        {
            base.RedoActionBasic();

            UpdateNodeGroundElevation();
        }

        protected override HmIDCollection GetFieldIdList()
        {
            HmIDCollection fieldIdList = base.GetFieldIdList();
            // Appends the ground elevation field id to the list the base returns.
            fieldIdList.Add(GroundElevationField.Id);

            return fieldIdList;
        }

        private void UpdateNodeGroundElevation()
        {
            IDomainElementType nodeType = Project.DomainDataSet.DomainDataSetType().DomainElementType(m_elementTypeID);
            if (!nodeType.SupportsFieldType(GroundElevationField.Id, true)
                || !((StormSewerProductApplicationModel)Project.ProjectManager.ApplicationModel).SupportUpdateNodeGroundElevation)
            {
                return;
            }

            // In test mode DtmSetting replaces the active model even when it is null, which then
            // skips all elevation and catchment work.
            DTMSettingElement dtm = ((StormSewerProductApplicationModel)Project.ProjectManager.ApplicationModel).GetActiveTerrainModel();
            if (IsRunningTest)
            {
                dtm = DtmSetting;
            }
            if (dtm != null)
            {
                IGeometryPointField geoField = GeometryField;
                for (int i = 0; i < m_elementIds.Count; ++i)
                {
                    int elementID = m_elementIds[i];

                    // Only nodes whose update-from-terrain flag is true are changed; the cast
                    // expects that field to hold a bool.
                    if ((bool)UpdateGroundElevationUsingTerrainModelField.GetValue(elementID))
                    {
                        GeometryPoint nodePoint = geoField.GetPoint(elementID);
                        bool surfaceElevationFound;
                        double surfaceElevation = dtm.GetSurfaceElevation(nodePoint.X, nodePoint.Y, out surfaceElevationFound);
                        // If the terrain has no surface at the point, the node keeps its current
                        // ground elevation.
                        if (surfaceElevationFound)
                        {
                            ((IEditField)GroundElevationField).SetValue(elementID, surfaceElevation);
                        }
                    }
                }

                // Update catchment boundaries
                if (((StormSewerProductProject)Project).DTMSettingElementManager.RunCatchmentDelineation
                    && m_elementIds.Count == 1
                    && m_elementTypeID == (int)DomainElementType.CatchBasinElementManager)
                {
                    // Reached only when delineation is on, exactly one element moved, and that
                    // element's type is the catch basin type; the terrain is sampled again at the
                    // new point.
                    int elementID = m_elementIds[0];

                    GeometryPoint nodePoint = geoField.GetPoint(elementID);
                    bool surfaceElevationFound;
                    double surfaceElevation = dtm.GetSurfaceElevation(nodePoint.X, nodePoint.Y, out surfaceElevationFound);
                    if (surfaceElevationFound)
                    {

                        // Only a catch basin that is active in the topology triggers the catchment
                        // update.
                        IField activeTopologyField = Project.DomainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", 3, 2);
                        bool isActiveInTopology = (bool)activeTopologyField.GetValue(elementID);

                        if (isActiveInTopology)
                        {
                            // A new composite action is created on every run, replacing any
                            // earlier reference, and the update below records into it.
                            compositeCatchmentUpdateAction = Project.UndoManager.NewCompositeUndoableAction("Update catchments for moving a inlet");
                            UpdateCatchbasinCatchmentBoundary(elementID, nodePoint, dtm);
                        }
                    }
                }
            }

        }

        private void UpdateCatchbasinCatchmentBoundary(int catchbasinId, GeometryPoint inletPoint, DTMSettingElement dtm)
        {
            // Holds the catchment element manager; the filter selects catchments whose
            // Hydrologic_OutflowNode equals the catch basin id.
            IDomainElementManager catchbasinManager = Project.DomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
            IField upstreamInletArrayField = catchbasinManager.DomainElementField("Hydrologic_OutflowNode", "Hydrologic");

            // Run catchment delineation for original outflow inlet of this catchbasin, and the new one
            FilterContextCollection catchbasinFilterContexts = new FilterContextCollection();
            catchbasinFilterContexts.Add(upstreamInletArrayField, ComparisonOperator.EqualTo, catchbasinId);
            HmIDCollection upstreamInletId = (HmIDCollection)catchbasinManager.SelectElementIDs(new SortContextCollection(), catchbasinFilterContexts);

            // Stops unless exactly one catchment drains to this catch basin; zero or several leave
            // the catchments unchanged.
            if (upstreamInletId.Count != 1)
            {
                return;
            }

            CatchmentFinderHelper helper = new CatchmentFinderHelper();
            // Uses the ground elevation recorded before the move, together with the move offset,
            // to find the original and new downstream inlets; the moved catch basin is then added
            // so its own catchment is recomputed too.
            HmIDCollection inletIdList = helper.GetMovedInletOriginalAndNewDownstreamInletId(Project.DomainDataSet, catchbasinId, m_nodeGroundElevationDic[catchbasinId],
                m_offset, dtm, MinimumLowPointDepth, PolylineCheckTolerance);
            inletIdList.Add(catchbasinId);

            // The update is built around the composite action, so Undo can reverse it through
            // compositeCatchmentUpdateAction.
            UpdateCatchmentsForInletsAction updateAction = Project.ProjectManager.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetUpdateCatchmentsForInletsAction(inletIdList, compositeCatchmentUpdateAction);
            updateAction.IsRunningMoveInlet = true;
            if (IsRunningTest)
            {
                updateAction.DTMTerrainModel = DtmSetting;
            }
            updateAction.Execute();

        }
        #endregion 
        /// <summary>
        /// Read only while IsRunningTest is true, both in UpdateNodeGroundElevation and when the
        /// catchment update action is configured.
        /// </summary>
        public DTMSettingElement DtmSetting
        {
            set { m_dtmSetting = value; }
            get { return m_dtmSetting; }
        }

        public bool IsRunningTest
        {
            set { m_isRunningTest = value; }
            get { return m_isRunningTest; }
        }

        /// <summary>
        /// True only when the constructor found the field supported and recorded the elevations.
        /// </summary>
        private bool GroundElevationFieldSupported { get; set; }
    }
}

/*
 * After the base add-node step, sets the node's ground elevation from the active terrain model.
 * This happens only when the element type has a ground elevation field, the application model
 * allows the update, the node's update-from-terrain flag is true and its X,Y point lies inside the
 * terrain surface. If any check fails, the ground elevation is not touched here. The constructors
 * chain, passing null for missing GIS IDs and elevation map, and keep the type ID and point for
 * DoActionBasic.
 */
using System.Collections.Specialized;

using Syrofen.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;
using Syrofen.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Drawing
{
    public class StormSewerUndoableDomainElementAddNodeAction : UndoableDomainElementAddNodeAction
    {
        /// <summary>
        /// Only X and Y of this point are used, to sample the terrain.
        /// </summary>
        private GeometryPoint m_point;
        private int m_elementTypeId;

        public StormSewerUndoableDomainElementAddNodeAction(int elementTypeID, IDomainElementManager manager, DomainElementEventChannel channel, IDomainProject project, string label, GeometryPoint geometry) : this(elementTypeID, manager, channel, project, label, geometry, null)
        {
        }

        public StormSewerUndoableDomainElementAddNodeAction(int elementTypeID, IDomainElementManager manager, DomainElementEventChannel channel, IDomainProject project, string label, GeometryPoint geometry, StringCollection gisIDs)
            : this(elementTypeID, manager, channel, project, label, geometry, gisIDs, null)
        {
        }

        public StormSewerUndoableDomainElementAddNodeAction(int elementTypeID, IDomainElementManager manager, DomainElementEventChannel channel, IDomainProject project, string label, GeometryPoint geometry, StringCollection gisIDs, IHmIDToDoubleDictionary alternativeIdToNodeElevationMap)
            : base(elementTypeID, manager, channel, project, label, geometry, gisIDs, alternativeIdToNodeElevationMap)
        {
            m_elementTypeId = elementTypeID;
            m_point = geometry;
        }
        
        protected override void DoActionBasic()
        {
            base.DoActionBasic();
            IDomainElementType type = Project.DomainDataSet.DomainDataSetType().DomainElementType(m_elementTypeId);
            // The field-type check runs first, so the application model cast is skipped for types
            // without ground elevation; that cast throws if the model is not a
            // StormSewerProductApplicationModel.
            if (!type.SupportsFieldType(GroundElevationField.Id, true) || !((StormSewerProductApplicationModel)Project.ProjectManager.ApplicationModel).SupportUpdateNodeGroundElevation)
            {
                return;
            }
            DTMSettingElementManager manager = ((StormSewerProductProject)Project).DTMSettingElementManager;
            DTMSettingElement dTMSettingElement = manager.GetActiveDTM();
            bool isWithin = false;
            // With no active terrain model, the flag is not read and the elevation stays
            // unchanged.
            if (dTMSettingElement != null && (bool)UpdateGroundElevationUsingTerrainModelField.GetValue(ElementId))
            {
                double elevation = dTMSettingElement.GetSurfaceElevation(m_point.X, m_point.Y, out isWithin);
                // When the point is outside the terrain, the sampled value is discarded; when
                // inside, the working unit is set to feet before SetValue, so the value is stored
                // as feet.
                if (isWithin)
                {
                    ((IUnitizedField)GroundElevationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                    ((IEditField)GroundElevationField).SetValue(ElementId, elevation);
                }
            }
        }

        /// <summary>
        /// Each access looks the field up by name in the "Physical" group; nothing is cached.
        /// </summary>
        private IField UpdateGroundElevationUsingTerrainModelField
        {
            get
            {
                return DomainElementManager.DomainElementField("Physical_UpdateGroundElevationFromTerrainModel", "Physical");
            }
        }

        private IField GroundElevationField
        {
            get
            {
                return DomainElementManager.DomainElementField("Physical_GroundElevation", "Physical");
            }
        }
    }
}

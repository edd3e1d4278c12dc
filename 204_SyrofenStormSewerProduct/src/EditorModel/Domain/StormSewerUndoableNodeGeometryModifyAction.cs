/*
 * Extends the node geometry move action so that a moved node's ground elevation can follow the
 * active terrain model, and so that undo restores the earlier value. The constructor records
 * whether the element type has the ground elevation field and, if it does, the value before the
 * move. Do and redo move the geometry through the base class and then try the terrain lookup. Undo
 * reverts the geometry and writes the recorded value back.
 */
namespace Syrofen.StormSewerProduct.EditorModel.Domain
{
    using Syrofen.Domain;
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.Application;
    using Syrofen.Framework.Manager;
    using Syrofen.Framework.Support;
    using Syrofen.StormSewerProduct.Application;
    using Syrofen.StormSewerProduct.Library;
    using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;

    public class StormSewerUndoableNodeGeometryModifyAction : UndoableNodeGeometryModifyAction
    {
        /// <summary>
        /// Ground elevation captured in the constructor, before any do, through the field set to
        /// feet. It is used only when GroundElevationFieldSupported is true.
        /// </summary>
        private double m_oldGroundElev;

        public StormSewerUndoableNodeGeometryModifyAction(IGeometryPointField ageometryField, int aelementTypeId,
            int aid, GeometryPoint anewGeometry, DomainElementEventChannel domainElementEventChannel, IDomainProject project,
            IDomainDataSet adomainDataSet)
            : base(ageometryField, aelementTypeId, aid, anewGeometry, domainElementEventChannel, project, adomainDataSet)
        {
            GroundElevationFieldSupported = false;
            IDomainElementType DomainElementType = project.DomainDataSet.DomainDataSetType().DomainElementType(aelementTypeId);
            if (DomainElementType.SupportsFieldType(GroundElevationField.Id, true))
            {
                GroundElevationFieldSupported = true;
                // The value is read with the field's working unit set to feet, and undo writes it
                // back through the same feet setting.
                m_oldGroundElev = (double)GroundElevationField.GetValue(aid);
            }
        }

        protected override void DoActionBasic()
        {
            // The elevation refresh runs after the base move and takes its X and Y from
            // NewGeometry.
            base.DoActionBasic();
            UpdateNodeGroundElevation();
        }

        protected override void UndoActionBasic()
        {
            base.UndoActionBasic();
            // Undo writes back the captured value whether or not do changed it, so a skipped or
            // failed terrain lookup still leaves the original elevation.
            if (GroundElevationFieldSupported)
            {
                ((IEditField)GroundElevationField).SetValue(ID, m_oldGroundElev);
            }
        }

        protected override void RedoActionBasic()
        {
            base.RedoActionBasic();
            UpdateNodeGroundElevation();
        }

        /// <summary>
        /// Leaves the elevation unchanged unless five conditions all hold: the element type
        /// supports the field, the application model allows the update, the constructor found the
        /// field supported, an active terrain model exists, and the node's own update flag is true.
        /// A failed surface extraction also leaves the value as it was.
        /// </summary>
        private void UpdateNodeGroundElevation()
        {
            IDomainElementType DomainElementType = Project.DomainDataSet.DomainDataSetType().DomainElementType(ElementTypeID);
            if (!DomainElementType.SupportsFieldType(GroundElevationField.Id, true))
            {
                return; 
            }
            // Both this cast and the project cast below assume the product-specific application
            // model and project types; any other type throws InvalidCastException.
            StormSewerProductApplicationModel appModel = (StormSewerProductApplicationModel)Project.ProjectManager.ApplicationModel;

            if (!appModel.SupportUpdateNodeGroundElevation)
            {
                return;
            }

            if (!GroundElevationFieldSupported)
            {
                return;
            }

            DTMSettingElementManager dtmManager = ((StormSewerProductProject)Project).DTMSettingElementManager;
            DTMSettingElement dtm = dtmManager.GetActiveDTM();
            if( dtm != null )
            {
                bool updateGroundElevationUsingTerrainModel = (bool)this.UpdateGroundElevationUsingTerrainModelField.GetValue(this.ID);
                if( updateGroundElevationUsingTerrainModel )
                {
                    bool hasSuccessfullyExtracted;
                    double newElevation = dtm.GetSurfaceElevation(this.NewGeometry.X, this.NewGeometry.Y, out hasSuccessfullyExtracted);
                    if( hasSuccessfullyExtracted )
                    {
                        ((IEditField)this.GroundElevationField).SetValue(ID, newElevation);
                    }
                }
            }
        }

        private IField GroundElevationField
        {
            get
            {
                // Each read looks the field up again and sets its working unit to feet before
                // returning it.
                IField groundElevationField = DomainDataSet.FieldManager.DomainElementField("Physical_GroundElevation", (int)AlternativeType.PhysicalAlternative, ElementTypeID);
                ((IUnitizedField)(groundElevationField)).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                
                return groundElevationField;
            }
        }

        private IField UpdateGroundElevationUsingTerrainModelField
        {
            get
            {
                return DomainDataSet.FieldManager.DomainElementField("Physical_UpdateGroundElevationFromTerrainModel", (int)AlternativeType.PhysicalAlternative, ElementTypeID);
            }
        }

        /// <summary>
        /// Set only in the constructor, as a snapshot of whether the element type supported the
        /// field at construction time.
        /// </summary>
        private bool GroundElevationFieldSupported { get; set; }
    }
}

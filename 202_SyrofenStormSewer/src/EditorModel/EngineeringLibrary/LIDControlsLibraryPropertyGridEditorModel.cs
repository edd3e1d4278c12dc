/*
 * Presents one LID control library entry in a property grid and chooses which of its fields the
 * grid shows. The constructor narrows the inherited element id list to the single reference id and
 * then positions on it. FilteredFieldDefinitions reads the entry's current control type and builds
 * an ordered list: five shared fields first, then a fixed set for that type. Edit, new and remove
 * are all allowed exactly when the model is not read-only. InitializeElementIds gives the model
 * its own empty id collection, which the constructor then fills.
 */
using System.Collections;
using System.ComponentModel;

using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;
using Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.EditorModel.Domain;

namespace Syrofen.StormSewer.EditorModel.EngineeringLibrary
{
    /// <summary>
    /// The attribute makes ElementEditorModelTypeConverter the converter that TypeDescriptor-based
    /// consumers, such as a property grid, get for this type.
    /// </summary>
    [TypeConverter(typeof(ElementEditorModelTypeConverter))]
    public class LIDControlsLibraryPropertyGridEditorModel : LIDControlsLibraryEditorModel, IPropertyGridEditorModel
    {
        #region Constructors

        /// <summary>
        /// referenceID names the library entry to edit; every other argument, including isReadOnly,
        /// goes to the base constructor unchanged.
        /// </summary>
        public LIDControlsLibraryPropertyGridEditorModel(
            int referenceID
            , IModelingElementManager amanager
            , NumericPresentationManager anpm
            , DomainElementEventChannel achannel
            , UndoManager aundomanager
            , IDomainProject project
            , IApplicationModel aapplicationModel
            , bool isReadOnly)
            : base(
                amanager, 
                anpm, 
                achannel, 
                aundomanager, 
                project, 
                aapplicationModel,
                isReadOnly)
        {
            // Clearing before the add leaves ElementIds holding exactly one id, referenceID,
            // whatever the base constructor put there.
            ElementIds.Clear();
            ElementIds.Add(referenceID);
            // Runs only after referenceID is in ElementIds; moved above the Clear/Add it would run
            // against whatever ids the base left.
            InitializePosition();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Builds a new list on every call, so it reflects the control type at call time and must
        /// be called again after that type changes. The shared fields come first, then the type's
        /// fields in a fixed order. For example, BioRetentionCell gives 5 shared plus 18 specific
        /// entries (4 surface, 7 soil, 4 storage, 3 underdrain), 23 in all, while RainBarrel gives
        /// 5 plus 5, 10 in all.
        /// </summary>
        public IList FilteredFieldDefinitions()
        {
            IList filteredDefinitions = new ArrayList();
            // Always get the shared fields first. This makes all of the relevant properties appear
            //  at the same positions in the editor.
            filteredDefinitions.Add(FieldDefinitionNamed("EngineeringReferenceField"));
            filteredDefinitions.Add(FieldDefinitionNamed("EngineeringLibrarySourceField"));
            filteredDefinitions.Add(FieldDefinitionNamed("Label"));
            filteredDefinitions.Add(FieldDefinitionNamed("Notes"));
            // The control type is read from the bound field's current value and unboxed to the
            // enum, so the list follows whatever type the entry holds right now.
            LIDControlType controlType = (LIDControlType)BindingFieldDefinitionNamed("LIDControlType").Value;
            // The type field itself stays in the shared block, just after Notes, so it sits in the
            // same place for every type.
            filteredDefinitions.Add(FieldDefinitionNamed("LIDControlType"));

            // There is no default branch: a type not listed here yields only the five shared
            // entries.
            switch (controlType)
            {
                // Bio-retention uses all four groups in order: surface, soil, storage and
                // underdrain.
                case LIDControlType.BioRetentionCell:
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_SurfaceStorageDepth"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_VegetativeCoverFraction"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_SurfaceManningsN"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_SurfaceSlope"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_SoilThickness"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_SoilPorosity"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_FieldCapacity"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_SoilConductivity"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_SoilConductivitySlope"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_WiltingPoint"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_SuctionHead"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_StorageHeight"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_StorageVoidRatio"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_StorageConductivity"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_StorageCloggingFactor"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_UnderdrainCoefficient"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_UnderdrainExponent"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_UnderdrainHeights"));
                    break;
                // Same as bio-retention without the soil group: 4 surface, 4 storage and 3
                // underdrain fields, 16 entries in all with the shared ones.
                case LIDControlType.InfiltrationTrench:
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_SurfaceStorageDepth"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_VegetativeCoverFraction"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_SurfaceManningsN"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_SurfaceSlope"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_StorageHeight"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_StorageVoidRatio"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_StorageConductivity"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_StorageCloggingFactor"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_UnderdrainCoefficient"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_UnderdrainExponent"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_UnderdrainHeights"));
                    break;
                // Adds a five-field pavement group between the surface and storage groups: 4 + 5 +
                // 4 + 3 specific fields, 21 entries in all.
                case LIDControlType.PorousPavement:
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_SurfaceStorageDepth"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_VegetativeCoverFraction"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_SurfaceManningsN"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_SurfaceSlope"));
                    // The pavement fields appear only in this case.
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_PavementThickness"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_PavementVoidRatio"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_ImperviousSurfaceFraction"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_PavementPermeability"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_PavementCloggingFactor"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_StorageHeight"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_StorageVoidRatio"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_StorageConductivity"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_StorageCloggingFactor"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_UnderdrainCoefficient"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_UnderdrainExponent"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_UnderdrainHeights"));
                    break;
                // No surface fields here; only storage height and the underdrain fields, and this
                // is the only case that adds UnderdrainDelay.
                case LIDControlType.RainBarrel:
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_StorageHeight"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_UnderdrainCoefficient"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_UnderdrainExponent"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_UnderdrainHeights"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_UnderdrainDelay"));
                    break;
                // The four surface fields plus SwaleSideSlope, which no other case adds; 10
                // entries in all.
                case LIDControlType.RainGarden:
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_SurfaceStorageDepth"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_VegetativeCoverFraction"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_SurfaceManningsN"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_SurfaceSlope"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_SwaleSideSlope"));
                    break;
                // Surface and soil groups only, with no storage or underdrain: 11 specific fields,
                // 16 entries in all.
                case LIDControlType.GreenRoof:
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_SurfaceStorageDepth"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_VegetativeCoverFraction"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_SurfaceManningsN"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_SurfaceSlope"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_SoilThickness"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_SoilPorosity"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_FieldCapacity"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_SoilConductivity"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_SoilConductivitySlope"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_WiltingPoint"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_SuctionHead"));
                    break;
                // The same fields as GreenRoof, followed by the three drainage-mat fields that
                // appear in no other case: 19 entries in all.
                case LIDControlType.GreenRoofWithDrainMat:
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_SurfaceStorageDepth"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_VegetativeCoverFraction"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_SurfaceManningsN"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_SurfaceSlope"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_SoilThickness"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_SoilPorosity"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_FieldCapacity"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_SoilConductivity"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_SoilConductivitySlope"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_WiltingPoint"));
                    filteredDefinitions.Add(
                        FieldDefinitionNamed("LIDControl_SuctionHead"));
                    // The drainage-mat fields come last, so the first 16 entries match GreenRoof
                    // position for position.
                    filteredDefinitions.Add(FieldDefinitionNamed("LIDControl_DrainageMatThickness"));
                    filteredDefinitions.Add(FieldDefinitionNamed("LIDControl_DrainageMatVoidFraction"));
                    filteredDefinitions.Add(FieldDefinitionNamed("LIDControl_DrainageMatMannings"));
                    break;
            }
            // The list holds whatever FieldDefinitionNamed returned for each name, in the order
            // added.
            return filteredDefinitions;
        }

        /// <summary>
        /// Supplies a fresh, empty HmIDCollection; the constructor then clears it and adds the
        /// reference id.
        /// </summary>
        protected override void InitializeElementIds()
        {
            ElementIds = new HmIDCollection();
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// All three permissions follow the isReadOnly flag given to the constructor, so a
        /// read-only model forbids edit, new and remove alike.
        /// </summary>
        public override bool AllowEdit
        {
            get { return !IsReadOnly; }
        }

        /// <summary>
        /// Same rule as AllowEdit: allowed only when the model is not read-only.
        /// </summary>
        public override bool AllowNew
        {
            get { return !IsReadOnly; }
        }

        /// <summary>
        /// Same rule as AllowEdit: allowed only when the model is not read-only.
        /// </summary>
        public override bool AllowRemove
        {
            get { return !IsReadOnly; }
        }

        #endregion Properties
    }
}

/*
 * Edits one LID control support element by building a fixed set of field definitions once, then
 * choosing which of them to show from the element's current LIDControlType value.
 * InitializeFieldDefinitions registers the identity fields, the type choice and every numeric LID
 * parameter, each numeric one unitized through the NumericPresentationManager.
 * FilteredFieldDefinitions later fetches those same definitions by name, so every name it asks for
 * must have been registered there first. Disposal is gated by the ShouldDispose flag, and new
 * elements get their labels from UntitledNameLibrary.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;
using Syrofen.Drawing.Control.EditorModel.Domain;
using Syrofen.Domain.LibraryObjects;

namespace Syrofen.StormSewer.EditorModel.Support.SWMM
{
   /// <summary>
   /// Binds ElementEditorModelTypeConverter to this class, so anything that asks
   /// System.ComponentModel.TypeDescriptor for its converter gets that one instead of the default.
   /// </summary>
   [System.ComponentModel.TypeConverter(typeof(ElementEditorModelTypeConverter))]
   public class LIDControlElementEditorModel : GraphicalSupportElementEditorModelBase
   {
      #region Construction

      /// <summary>
      /// All arguments go straight to the base class and this type adds no state of its own here;
      /// its field definitions are built in the InitializeFieldDefinitions override, not in the
      /// constructor.
      /// </summary>
      public LIDControlElementEditorModel(string astringName, int aintElementTypeId, IModelingElementManager amanager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager,
         Syrofen.Framework.Application.IApplicationModel aapplicationmodel)
         : base(astringName, aintElementTypeId, amanager, npm, channel, undomanager, aapplicationmodel)
      {}

      #endregion


      /// <summary>
      /// Base disposal runs only when ShouldDispose is true. An auto-property bool starts as false,
      /// so calling Dispose on a fresh instance releases nothing until its holder opts in.
      /// </summary>
      public override void Dispose()
      {
        if (ShouldDispose)
          base.Dispose();
      }
      /// <summary>
      /// Gate read by Dispose: whoever owns the instance must set it to true before disposing, or
      /// the base resources are left alone.
      /// </summary>
      public bool ShouldDispose { get; set; }

      /// <summary>
      /// Returns the definitions relevant to the current LIDControlType, with the type definition
      /// always first and that type's parameters after it in a fixed order. For example, a
      /// BioRetentionCell yields 19 entries (the type plus 18 parameters), while an
      /// InfiltrationTrench yields 6.
      /// </summary>
      public IList FilteredFieldDefinitions()
      {
         // A new ArrayList is built on every call, so a caller can add to or remove from the
         // returned list without changing FieldDefinitions.
         IList slFieldDefinitions = new ArrayList();

         // If the element editor model is in it's a faulted position we cannot access the default fieldnames, as they don't exist.
         // Return an empty list.
         if (Position == NO_POSITION)
            return slFieldDefinitions;

         // The binding definition is fetched because its Value supplies the type that drives the
         // switch below, and the same definition object is also returned as the list's first
         // entry.
         IBindingFieldDefinition pLIDControlTypeFieldDefinition = BindingFieldDefinitionNamed("LIDControlType");
         LIDControlType pLIDControlType = (LIDControlType)(pLIDControlTypeFieldDefinition.Value);

         slFieldDefinitions.Add(pLIDControlTypeFieldDefinition);

         // There is no default branch: an enum value without a case returns a list that holds only
         // the type definition.
         switch (pLIDControlType)
         {
            // BioRetentionCell takes the surface, soil, storage and underdrain groups, 18
            // parameters in all.
            case LIDControlType.BioRetentionCell:
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SurfaceStorageDepth"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_VegetativeCoverFraction"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SurfaceManningsN"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SurfaceSlope"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SoilThickness"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SoilPorosity"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_FieldCapacity"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SoilConductivity"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SoilConductivitySlope"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_WiltingPoint"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SuctionHead"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_StorageHeight"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_StorageVoidRatio"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_StorageConductivity"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_StorageCloggingFactor"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_UnderdrainCoefficient"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_UnderdrainExponent"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_UnderdrainHeights"));
               break;

            // The drain trench uses the surface, storage and underdrain groups but no soil
            // parameters, 11 in all.
            case LIDControlType.lidcDrainTrench:
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SurfaceStorageDepth"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_VegetativeCoverFraction"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SurfaceManningsN"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SurfaceSlope"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_StorageHeight"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_StorageVoidRatio"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_StorageConductivity"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_StorageCloggingFactor"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_UnderdrainCoefficient"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_UnderdrainExponent"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_UnderdrainHeights"));
               break;

            // GreenRoof lists 23 parameters. Its pavement group comes before storage and
            // underdrain and its soil group comes last, and callers receive them in that order.
            case LIDControlType.GreenRoof:
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SurfaceStorageDepth"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_VegetativeCoverFraction"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SurfaceManningsN"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SurfaceSlope"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_PavementThickness"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_PavementVoidRatio"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_ImperviousSurfaceFraction"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_PavementPermeability"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_PavementCloggingFactor"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_StorageHeight"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_StorageVoidRatio"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_StorageConductivity"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_StorageCloggingFactor"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_UnderdrainCoefficient"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_UnderdrainExponent"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_UnderdrainHeights"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SoilThickness"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SoilPorosity"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_FieldCapacity"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SoilConductivity"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SoilConductivitySlope"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_WiltingPoint"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SuctionHead"));
               break;

            // InfiltrationTrench is the only case here that adds UnderdrainDelay, and it shows no
            // surface parameters.
            case LIDControlType.InfiltrationTrench:
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_StorageHeight"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_UnderdrainCoefficient"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_UnderdrainExponent"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_UnderdrainHeights"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_UnderdrainDelay"));
               break;

            // RainBarrel is the only case here that includes SwaleSideSlope, placed after the four
            // surface parameters.
            case LIDControlType.RainBarrel:
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SurfaceStorageDepth"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_VegetativeCoverFraction"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SurfaceManningsN"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SurfaceSlope"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SwaleSideSlope"));
               break;

            // VegetativeSwale ends with StorageConductivity after the soil group and leaves out
            // the other storage and underdrain parameters.
            case LIDControlType.VegetativeSwale:
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SurfaceStorageDepth"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_VegetativeCoverFraction"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SurfaceManningsN"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SurfaceSlope"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SoilThickness"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SoilPorosity"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_FieldCapacity"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SoilConductivity"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SoilConductivitySlope"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_WiltingPoint"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SuctionHead"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_StorageConductivity"));
               break;

            // PorousPavement is the only case with the three DrainageMat parameters, which are
            // listed after the soil group.
            case LIDControlType.PorousPavement:
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SurfaceStorageDepth"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_VegetativeCoverFraction"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SurfaceManningsN"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SurfaceSlope"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SoilThickness"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SoilPorosity"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_FieldCapacity"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SoilConductivity"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SoilConductivitySlope"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_WiltingPoint"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SuctionHead"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_DrainageMatThickness"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_DrainageMatVoidFraction"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_DrainageMatMannings"));
               break;

            // RooftopDisconnection drops VegetativeCoverFraction from the surface group and adds
            // RoofDrainFlowCapacity, 4 parameters in all.
            case LIDControlType.RooftopDisconnection:
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SurfaceStorageDepth"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SurfaceManningsN"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SurfaceSlope"));
               slFieldDefinitions.Add(FieldDefinitionNamed("LIDControl_RoofDrainFlowCapacity"));
               break;
         }

         return slFieldDefinitions;
      }


      #region Model Initialization

      /// <summary>
      /// Overridden only to defer to the base, so element ids are set up exactly as the base class
      /// does it.
      /// </summary>
      protected override void InitializeElementIds()
      {
         // Call base
         base.InitializeElementIds();
      }

      /// <summary>
      /// Registers every definition that FilteredFieldDefinitions and the list-view report later
      /// fetch by name. A name used there but never added here has no definition behind it.
      /// </summary>
      protected override void InitializeFieldDefinitions()
      { 
         // Create and add ElementID DomainFieldDefinition
         IField pIDField = Manager.ModelingElementField("ElementID");
         // The ID definition is made read-only by reaching back to the last entry of
         // FieldDefinitions. This works only because nothing else is added between these two
         // lines.
         FieldDefinitions.Add(new DomainFieldDefinition(this, pIDField, pIDField.Name, 0));
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true; // Prevent user from (re)setting the element Id

         // Create and add Label DomainFieldDefinition
         FieldDefinitions.Add(NewLabelFieldDefinition(this));
         
         // Create and add Notes DomainFieldDefinition
         FieldDefinitions.Add(NewNotesFieldDefinition(this));

         // The type is an enumerated field, so it gets a choice definition from
         // ChoiceFieldDefinitionFactory. The cast to IEnumeratedField throws if the attribute is
         // not one.
         IEditField pLIDControlType = AttributeNamed("LIDControlType");
         FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(pLIDControlType.Name, this, (IEnumeratedField)pLIDControlType));

         // Each LID parameter gets a unitized definition. This order sets where they sit in
         // FieldDefinitions, not the order that FilteredFieldDefinitions hands them out.
         AddFieldDefinitionForNumericalFieldNamed("LIDControl_SurfaceStorageDepth");
         AddFieldDefinitionForNumericalFieldNamed("LIDControl_VegetativeCoverFraction");
         AddFieldDefinitionForNumericalFieldNamed("LIDControl_SurfaceManningsN");
         AddFieldDefinitionForNumericalFieldNamed("LIDControl_SurfaceSlope");
         AddFieldDefinitionForNumericalFieldNamed("LIDControl_SwaleSideSlope");
         AddFieldDefinitionForNumericalFieldNamed("LIDControl_SoilThickness");
         AddFieldDefinitionForNumericalFieldNamed("LIDControl_SoilPorosity");
         AddFieldDefinitionForNumericalFieldNamed("LIDControl_FieldCapacity");
         AddFieldDefinitionForNumericalFieldNamed("LIDControl_WiltingPoint");
         AddFieldDefinitionForNumericalFieldNamed("LIDControl_SoilConductivity");
         AddFieldDefinitionForNumericalFieldNamed("LIDControl_SoilConductivitySlope");
         AddFieldDefinitionForNumericalFieldNamed("LIDControl_SuctionHead");
         AddFieldDefinitionForNumericalFieldNamed("LIDControl_StorageHeight");
         AddFieldDefinitionForNumericalFieldNamed("LIDControl_StorageVoidRatio");
         AddFieldDefinitionForNumericalFieldNamed("LIDControl_StorageConductivity");
         AddFieldDefinitionForNumericalFieldNamed("LIDControl_StorageCloggingFactor");
         AddFieldDefinitionForNumericalFieldNamed("LIDControl_UnderdrainCoefficient");
         AddFieldDefinitionForNumericalFieldNamed("LIDControl_UnderdrainExponent");
         AddFieldDefinitionForNumericalFieldNamed("LIDControl_UnderdrainHeights");
         AddFieldDefinitionForNumericalFieldNamed("LIDControl_UnderdrainDelay");
         AddFieldDefinitionForNumericalFieldNamed("LIDControl_PavementThickness");
         AddFieldDefinitionForNumericalFieldNamed("LIDControl_PavementVoidRatio");
         AddFieldDefinitionForNumericalFieldNamed("LIDControl_ImperviousSurfaceFraction");
         AddFieldDefinitionForNumericalFieldNamed("LIDControl_PavementPermeability");
         AddFieldDefinitionForNumericalFieldNamed("LIDControl_PavementCloggingFactor");
         AddFieldDefinitionForNumericalFieldNamed("LIDControl_DrainageMatMannings");
         AddFieldDefinitionForNumericalFieldNamed("LIDControl_DrainageMatThickness");
         AddFieldDefinitionForNumericalFieldNamed("LIDControl_DrainageMatVoidFraction");
         AddFieldDefinitionForNumericalFieldNamed("LIDControl_RoofDrainFlowCapacity");

         // Create and add Notes DomainFieldDefinition
         FieldDefinitions.Add(NewNotesFieldDefinition(this));

      }

      /// <summary>
      /// Builds the unitized definition for one numeric attribute, seeds it with the attribute's
      /// DefaultValue and registers it under the attribute's own Name, which is the name later
      /// lookups must use.
      /// </summary>
      private void AddFieldDefinitionForNumericalFieldNamed(string fieldName)
      {
         IEditField pField = AttributeNamed(fieldName);
         // The formatter is chosen from NumericPresentationManager by the field type's
         // NumericFormatterName, so each parameter is shown with its own format. The cast to
         // IDomainField throws InvalidCastException for an attribute that does not implement it.
         FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, pField, pField.Name, pField.DefaultValue, NumericPresentationManager[((IDomainField)pField).FieldType.NumericFormatterName]));
      }

      #endregion


      /// <summary>
      /// Passes the localized "LIDControl" text as the stem and Manager to UntitledNameLibrary,
      /// which picks the new element's label.
      /// </summary>
      protected override string NextElementLabel()
      {
         return UntitledNameLibrary.NewElementLabel(TextManager.Current["LIDControl"], Manager);
      }

   }
}

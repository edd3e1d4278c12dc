/*
 * Builds the symbology selection tree for storm element types. Root nodes get display names from
 * the text manager and icons from an image list whose positions are fixed by the index constants,
 * and a switch maps each domain element type ID to one of those positions. Selecting a node yields
 * a dedicated property editor for the scada, tap node and lateral link manager types. Every other
 * node falls back to the base class editor.
 */
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.EditorModel.ElementSymbology;

namespace Syrofen.StormSewerProduct.Application.DockingManagers
{
  ///<summary>
  ///   Model for managing the selection tree for selecting a STORM element for symbology editing.
  ///</summary>
  public class StormSewerProductElementSymbologyUserControlModel : ElementSymbologyUserControlModel
 {
  public StormSewerProductElementSymbologyUserControlModel(string astringName, IDomainApplicationModel amodel, HmIDCollection domainElementTypeIDs, IFeatureAnnotationManager featureManager, IGraphicalGlobalUserOptions graphicalOptions)
   : base (astringName,
    amodel,
    domainElementTypeIDs,
    featureManager,
    graphicalOptions)
  {
  }

  /// <summary>
  /// The type ID is first turned into its standard type-name key. That key is then looked up in the
  /// current text manager, so the tree shows the resolved text rather than the raw key.
  /// </summary>
  public override string GetDomainElementName(int aintDomainElementTypeId)
  {
   return TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(aintDomainElementTypeId)];
  }


  //This will reorder the root nodes... not recommended despite how simple it was here.
  protected override bool UseRootNodeOrder
  {
   // Returning true switches on the base class's root-node-order behaviour, whose effect is
   // described in the comment above.
   get { return true; }
  }

   /// <summary>
   /// Each constant is a position in the ImageList built by GetRootNodeImageList, so its value must
   /// equal the zero-based order in which that icon is added. For example, CONDUIT_IMAGE 0 is the
   /// first Add ("conduit") and VSPB_IMAGE 19 is the twentieth ("variablespeedpumpbattery").
   /// </summary>
   internal static readonly int CONDUIT_IMAGE = 0;
   internal static readonly int CHANNEL_IMAGE = 1;
   internal static readonly int GUTTER_IMAGE = 2;
   internal static readonly int PRESSUREPIPE_IMAGE = 3;
   internal static readonly int LATERALLINK_IMAGE = 4;
   internal static readonly int CATCHBASIN_IMAGE = 5;
   internal static readonly int MANHOLE_IMAGE = 6;
   internal static readonly int JUNCTIONCHAMBER_IMAGE = 7;
   internal static readonly int CROSSSECTION_IMAGE = 8;
   internal static readonly int OUTFALL_IMAGE = 9;
   internal static readonly int CATCHMENT_IMAGE = 10;
   internal static readonly int LID_IMAGE = 11;
   internal static readonly int POND_IMAGE = 12;
   internal static readonly int PONDOUTLETSTRUCTURE_IMAGE = 13;
   internal static readonly int HEADWALL_IMAGE = 14;
   internal static readonly int PUMP_IMAGE = 15;
   internal static readonly int WETWELL_IMAGE = 16;
   internal static readonly int PRESSUREJUNCTION_IMAGE = 17;
   internal static readonly int PUMPSTATION_IMAGE = 18;
   internal static readonly int VSPB_IMAGE = 19;

   /// <summary>
   /// These four continue the same numbering at 20 to 23 and must match the last four icons added,
   /// ending with PROPERTYCONNECTION_IMAGE at the "customer" icon.
   /// </summary>
   internal static readonly int AIRVALVE_IMAGE = 20;
   internal static readonly int SCADAELEMENT_IMAGE = 21;
   internal static readonly int TAPNODE_IMAGE = 22;
   internal static readonly int PROPERTYCONNECTION_IMAGE = 23;

  /// <summary>
  /// Determines image for given domain element ID.
  /// </summary>
  public override int GetRootNodeImageIndex(int aDomainElementID)
  {
   // Maps a domain element type ID to an icon position. For example, ID 701 returns LID_IMAGE, 11,
   // which is the twelfth icon ("lid"), and ID 810 returns 23, the last one. A new element type
   // shows an icon only once it gets a case here and a matching Add in the image list.
   switch (aDomainElementID)
   {
    case 3: 
     return CONDUIT_IMAGE;
    case 4:
     return CHANNEL_IMAGE;
    case 10:
     return GUTTER_IMAGE;
    case 14:
     return PRESSUREPIPE_IMAGE;
    case 24:
     return LATERALLINK_IMAGE;
    case 2:
     return CATCHBASIN_IMAGE;
    case 1:
     return MANHOLE_IMAGE;
    case 15: 
     return JUNCTIONCHAMBER_IMAGE;
    case 9: 
     return CROSSSECTION_IMAGE;
    case 5:
     return OUTFALL_IMAGE;
    case 6:
     return CATCHMENT_IMAGE;
    case 701: 
     return LID_IMAGE;
    case 7:
     return POND_IMAGE;
    case 8:
     return PONDOUTLETSTRUCTURE_IMAGE;
    case 800:
     return HEADWALL_IMAGE;
    case 68:
     return PUMP_IMAGE;
    case 12:
     return WETWELL_IMAGE;
    case 13:
     return PRESSUREJUNCTION_IMAGE;
    case 67:
     return PUMPSTATION_IMAGE;
    case 72:
     return VSPB_IMAGE;
    case 301:
     return AIRVALVE_IMAGE;
    case 23:
     return SCADAELEMENT_IMAGE;
    case 26:
     return TAPNODE_IMAGE;
    case 810:
     return PROPERTYCONNECTION_IMAGE;
    // Any ID without a case returns -1 rather than a valid position in the image list.
    default: return -1;
   }
  }

  /// <summary>
  /// Determines image for disabled root node. DOES NOTHING
  /// </summary>
  public override int GetRootNodeDisabledImageIndex(int aDomainElementID)
  {
   // Returns -1 for every ID, so this class never supplies a separate disabled-state image
   // position.
   return -1;
  }

  public override ImageList GetRootNodeImageList()
  {
   // A new ImageList is built on each call, and each resource is cast to Icon, so every key must
   // resolve to an Icon. The order of the Adds defines the indices the constants rely on, so
   // inserting or moving one shifts every later icon.
   ImageList imageList = new ImageList();
   imageList.Images.Add((Icon)(GraphicResourceManager.Current["conduit"]));
   imageList.Images.Add((Icon)(GraphicResourceManager.Current["channel"]));
   imageList.Images.Add((Icon)(GraphicResourceManager.Current["gutter"]));
   imageList.Images.Add((Icon)(GraphicResourceManager.Current["pressurepipe"]));
   imageList.Images.Add((Icon)(GraphicResourceManager.Current["lateralpipe"]));
   imageList.Images.Add((Icon)(GraphicResourceManager.Current["catchbasin"]));
   imageList.Images.Add((Icon)(GraphicResourceManager.Current["manhole"]));
   imageList.Images.Add((Icon)(GraphicResourceManager.Current["junctionchamber"]));
   imageList.Images.Add((Icon)(GraphicResourceManager.Current["crosssection"]));
   imageList.Images.Add((Icon)(GraphicResourceManager.Current["outfall"]));
   imageList.Images.Add((Icon)(GraphicResourceManager.Current["catchment"]));
   imageList.Images.Add((Icon)(GraphicResourceManager.Current["lid"]));
   imageList.Images.Add((Icon)(GraphicResourceManager.Current["pond"]));
   imageList.Images.Add((Icon)(GraphicResourceManager.Current["outlet"]));
   imageList.Images.Add((Icon)(GraphicResourceManager.Current["headwall"]));
   imageList.Images.Add((Icon)(GraphicResourceManager.Current["pump"]));
   imageList.Images.Add((Icon)(GraphicResourceManager.Current["wetwell"]));
   imageList.Images.Add((Icon)(GraphicResourceManager.Current["pressurejunction"]));
   imageList.Images.Add((Icon)(GraphicResourceManager.Current["idahopumpstation"]));
   imageList.Images.Add((Icon)(GraphicResourceManager.Current["variablespeedpumpbattery"]));
   imageList.Images.Add((Icon)(GraphicResourceManager.Current["airvalve"]));
   imageList.Images.Add((Icon)(GraphicResourceManager.Current["scadaelement"]));
   imageList.Images.Add((Icon)(GraphicResourceManager.Current["tapnode"]));
   imageList.Images.Add((Icon)(GraphicResourceManager.Current["customer"]));
   return imageList;
  }



  ///<summary>
  ///   Select the appropriate node editor.
  ///</summary>
  public override IPropertyGridEditorModel GetActiveSelectionEditorModel()
  {
   // A dedicated editor is tried only when a tree exists, no project change is under way, and a
   // node is selected. Otherwise the base class decides.
   if (TreeEditorModel != null && !TreeEditorModel.IsProjectChanging && TreeEditorModel.SelectedNodeModel != null)
   {
    // The selected node is cast to ElementSymbologyTreeNodeModel, and its element type ID is
    // compared with three manager types in turn. The first match wins.
    if (((ElementSymbologyTreeNodeModel)TreeEditorModel.SelectedNodeModel).ElementSymbology.ElementTypeID == (int)DomainElementType.ScadaElementManager)
    {
     // The scada and tap node editors are built over the node element-type manager, using its
     // current Position together with the shared feature manager and symbology collection.
     return new ElementSymbologyScadaElementTypePropertyEditorModel(ElementSymbologyNodeElementTypeManager,
      "ElementSymbology",
      DomainApplicationModel,
      ElementSymbologyNodeElementTypeManager.Position,
      FeatureManager,
      ElementSymbologyManagerCollection);
    }
    else if (((ElementSymbologyTreeNodeModel)TreeEditorModel.SelectedNodeModel).ElementSymbology.ElementTypeID == (int)DomainElementType.TapNodeElementManager)
    {
     return new ElementSymbologyTapNodeElementTypePropertyEditorModel(ElementSymbologyNodeElementTypeManager,
      "ElementSymbology",
      DomainApplicationModel,
      ElementSymbologyNodeElementTypeManager.Position,
      FeatureManager,
      ElementSymbologyManagerCollection);
    }
    else if (((ElementSymbologyTreeNodeModel)TreeEditorModel.SelectedNodeModel).ElementSymbology.ElementTypeID == (int)DomainElementType.LateralLinkElementManager)
    {
     // The lateral link editor is built over the link element-type manager and its Position
     // instead of the node manager.
     return new ElementSymbologyLateralLinkElementTypePropertyEditorModel(ElementSymbologyLinkElementTypeManager,
      "ElementSymbology",
      DomainApplicationModel,
      ElementSymbologyLinkElementTypeManager.Position,
      FeatureManager,
      ElementSymbologyManagerCollection);
    }
   }

   // Any other element type, or a selection that fails the checks above, gets the base class's
   // editor.
   return base.GetActiveSelectionEditorModel();
  } // GetActiveSelectionEditorModel
 } // class
}

/*
 * Builds the editor model for a symbology group entry by passing every constructor argument
 * straight to ElementSymbologyChildEditorModel; it adds no field definitions of its own, so its
 * rows come from the base setup alone. ElementSymbologyGroupPropertyEditorModel derives from it
 * for the property grid.
 */
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.Mapping.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.ProjectWiseFacade;
using Syrofen.Framework.Windows.Forms.Components;


namespace Syrofen.Mapping.Adapting
{
  public class ElementSymbologyGroupEditorModel : ElementSymbologyChildEditorModel
  {

    public ElementSymbologyGroupEditorModel(IElementListManager listManager, string name, IDomainApplicationModel domainApplicationModel, int position, IFeatureAnnotationManager featureManager, ElementSymbologyManagerCollection amanagerCollection)
      : base(listManager, name, domainApplicationModel, position, featureManager, amanagerCollection)
    {
    }


    /// <summary>
    /// Fixed at 0 for this model, whatever the current row.
    /// </summary>
    public override int ElementTypeID
    {
      get
      {
        return 0;
      }
    }


    protected override void InitializeFieldDefinitions()
    {
      base.InitializeFieldDefinitions();
    }


    
  }
}

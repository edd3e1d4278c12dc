/*
 * Adapts the group editor model to the property grid, keeping the group model's construction and
 * field definitions and showing every one of them, with no filtering by row or position.
 */
using System.Collections;
using System.ComponentModel;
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
  [TypeConverter( typeof( ElementEditorModelTypeConverter ) )]
  public class ElementSymbologyGroupPropertyEditorModel : ElementSymbologyGroupEditorModel, IPropertyGridEditorModel
  {

    public ElementSymbologyGroupPropertyEditorModel(IElementListManager listManager, string name, IDomainApplicationModel domainApplicationModel, int position, IFeatureAnnotationManager featureManager, ElementSymbologyManagerCollection amanagerCollection)
      : base(listManager, name, domainApplicationModel, position, featureManager, amanagerCollection)
    {
    }


    /// <summary>
    /// Has no effect on this model; the given id is ignored.
    /// </summary>
    public void UpdateElementID(int id)
    {
    }


    /// <summary>
    /// Hands back FieldDefinitions as it stands, with no field filtered out, whatever the current
    /// position.
    /// </summary>
    public IList FilteredFieldDefinitions()
    {
      return FieldDefinitions;
    }


  }
}

/*
 * Filters the node element type model's rows for the property grid, hiding the zoom threshold rows
 * when zoom-dependent visibility is off for the current row.
 */
using System.Data;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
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
  public class ElementSymbologyNodeElementTypePropertyEditorModel : ElementSymbologyNodeElementTypeEditorModel, IPropertyGridEditorModel
  {

    public ElementSymbologyNodeElementTypePropertyEditorModel(IElementListManager listManager, string name, IDomainApplicationModel domainApplicationModel, int position, IFeatureAnnotationManager featureManager, ElementSymbologyManagerCollection amanagerCollection)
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
    /// With no current position, FieldDefinitions is returned unfiltered. Otherwise the current
    /// row's ZoomDependentVisibilityEnabled value decides whether the five fields matched by
    /// case-sensitive invariant-culture name are kept, and all other fields are copied in their
    /// original order. No rule for ShowFlowArrows applies here.
    /// </summary>
    public IList FilteredFieldDefinitions()
    {
      int position = Position;
      if( position == NO_POSITION )
      {
        return FieldDefinitions;
      }

      IList returnList = new ArrayList();
      IList fieldDefs = FieldDefinitions;
      bool zoomDependentVisibilityEnabled = (bool)FieldNamed( "ZoomDependentVisibilityEnabled" ).GetValue( position );
      
      for( int i = 0; i < fieldDefs.Count; ++i )
      {
        IFieldDefinition fieldDef = (IFieldDefinition)fieldDefs[i];
        if( string.Compare( fieldDef.Name, "MinimumZoomThreshold", false, CultureInfo.InvariantCulture ) == 0 ||
            string.Compare( fieldDef.Name, "MaximumZoomThreshold", false, CultureInfo.InvariantCulture ) == 0 ||
            string.Compare( fieldDef.Name, "ApplyZoomThresholdToLayerSymbol", false, CultureInfo.InvariantCulture ) == 0 ||
            string.Compare( fieldDef.Name, "ApplyZoomThresholdToDecorations", false, CultureInfo.InvariantCulture ) == 0 ||
            string.Compare( fieldDef.Name, "ApplyZoomThresholdToAnnotation", false, CultureInfo.InvariantCulture ) == 0 )
        {
          if( zoomDependentVisibilityEnabled )
          {
            returnList.Add( fieldDef );
          }
        }
        else
        {
          returnList.Add( fieldDef );
        }
      }
      return returnList;
    }


  }
}

/*
 * Configures the generic support-element list view for unit carbon emissions. It gets its editor
 * model from the water editor model factory and turns off connection and library types.
 * ShowDetailedReport does nothing, ShowGraph throws, and both report factories return null.
 */
using System;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Water.Forms.EditorModel.Components;
using Syrofen.Water.Forms.Support.Components;

namespace Syrofen.Water.Forms.Application.Components
{
  public class UnitCarbonEmissionsListViewControlModel : IdahoSupportElementListViewControlModelBase
  {
    public UnitCarbonEmissionsListViewControlModel(IApplicationModel aapplicationmodel) : base("UnitCarbonEmissionsListViewControlModel", aapplicationmodel) {}

    #region Properties

    public UnitCarbonEmissionsEditorModel UnitCarbonEmissionsEditorModel
    {
      // Direct cast of the base class's editor model, which GetListViewEditorModel supplies.
      get { return (UnitCarbonEmissionsEditorModel)ListViewEditorModel; }
    }

    public override string[] StandardEngineeringLibraryTypes
    {
      get
      {
        // An empty array is returned, not null.
        return new string[] {};
      }
    }

    public override bool IsSupportElementConnected
    {
      get { return false; }
    }

    #endregion

    #region Public Methods/Functions

    public override void ShowDetailedReport( int aintPosition )
    {
    }

    public override void ShowGraph( int aintPosition, object[] aobjectData )
    {
      throw new NotSupportedException();
    }

    #endregion

    #region Protected/Non-Public Methods/Functions

    #region IdahoSupportElementListViewControlModelBase overrides

    protected override IListViewEditorModel GetListViewEditorModel()
    {
      // Both casts are direct, so this throws if the application model or its factory is of
      // another type.
      return ((WaterEditorModelFactory)((GraphicalApplicationModel)ApplicationModel).EditorModelFactory).NewUnitCarbonEmissionsListViewEditorModel();
    }

    protected override SyrofenFormModel NewGenericGraphViewerFormModel( string astringLabel, IDomainElementEditorModel aeditormodelDomain )
    {
      return null;
    }

    protected override SyrofenFormModel NewReportFormModel( int aintElementId )
    {
      return null;
    }

    protected override SyrofenFormModel NewReportFormModel()
    {
      // Passes the editor model's current element id to the overload above, which returns null, so
      // no report form is made.
      return NewReportFormModel( ((IDomainElementEditorModel)ListViewEditorModel).ElementId );
    }

    #endregion

    #endregion
  }
}

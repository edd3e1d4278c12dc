/*
 * Gives a form access to the unit carbon emissions editor model through a list view control model
 * that is created on first access and then kept.
 */
using Syrofen.Water.Forms.EditorModel.Components;
using Syrofen.Framework.Application;
using Syrofen.Water.Forms.Application.Components;

namespace Syrofen.Water.Forms.Application.Components
{
  public class UnitCarbonEmissionsEditorFormModel : SyrofenFormModel
  {
    #region Constructors, Destructor and Cleanup

    public UnitCarbonEmissionsEditorFormModel(IApplicationModel amodel) : base("UnitCarbonEmissionsEditorFormModel", amodel)
    {
    }

    #endregion

    #region Properties

    public UnitCarbonEmissionsListViewControlModel UnitCarbonEmissionsListViewControlModel
    {
      get
      {
        // The list view control model is created from the application model on first access, and
        // every later call returns the same instance.
        if (m_unitCarbonEmissionsListViewControlModel == null)
        {
          m_unitCarbonEmissionsListViewControlModel = new UnitCarbonEmissionsListViewControlModel(ApplicationModel);
        }

        return m_unitCarbonEmissionsListViewControlModel;
      }
    }

    public UnitCarbonEmissionsEditorModel UnitCarbonEmissionsEditorModel 
    {
      // The editor model is not cached here but read from the list view control model each time.
      get { return UnitCarbonEmissionsListViewControlModel.UnitCarbonEmissionsEditorModel; }
    }

    #endregion

    #region Fields

    private UnitCarbonEmissionsListViewControlModel m_unitCarbonEmissionsListViewControlModel;

    #endregion
  }
}

/*
 * Form model for the land use manager editor. It keeps the id of the element that opened it and
 * lazily builds one LandUseManagerListViewControlModel from the domain application model and that
 * id. The list model is reused until Dispose releases it, before the base form model is disposed.
 * Because the id is passed only when the list model is first built, setting SelectedElementId
 * later has no effect on an existing list model.
 */
using System.Windows.Forms;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.Support;
using Syrofen.StormSewerProduct.Support.Application;
using Syrofen.StormSewerProduct.EditorModel.Components.SWMM;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Windows.Forms.Reporting.Application;
using Syrofen.Framework.Adapting;


namespace Syrofen.StormSewerProduct.Application.Components.SWMM
{
  #region Class LandUseManagerEditorFormModel

  /// <summary>
  ///  Hold the model data for the Land Use edit form.
  /// </summary>
  public class LandUseManagerEditorFormModel : SyrofenFormModel
  {
    #region Constructors

    /// <summary>
    /// Create new land use editor form model.
    /// </summary>
    public LandUseManagerEditorFormModel(IApplicationModel aapplicationmodel, int elementID)
      : base("LandUseManagerEditorFormModel", aapplicationmodel)
    {
        SelectedElementId= elementID ;
    }

    #endregion  // Constructors

    #region Methods

    public override void Dispose()
    {
        // The field is tested instead of the property, so a form whose list was never opened does
        // not build one during Dispose.
        if (m_controlmodelLandUseListViewControl != null)
        {
            LandUseListViewControlModel.Dispose();
        }

        base.Dispose();
    }

    #endregion  // Methods
    #region Properties

    public LandUseManagerListViewControlModel LandUseListViewControlModel
    {
      get
      {
        if (m_controlmodelLandUseListViewControl == null)
        {
          // The list model passes this id on to the factory when it asks for its editor model.
          m_controlmodelLandUseListViewControl = new LandUseManagerListViewControlModel(DomainApplicationModel, SelectedElementId);
        }

        return m_controlmodelLandUseListViewControl;
      }
    }

    public int SelectedElementId { get; set; }
    #endregion  // Properties

    #region Fields

    private LandUseManagerListViewControlModel m_controlmodelLandUseListViewControl;

    #endregion  // Fields
  }

  #endregion  // Class LandUseManagerEditorFormModel
}

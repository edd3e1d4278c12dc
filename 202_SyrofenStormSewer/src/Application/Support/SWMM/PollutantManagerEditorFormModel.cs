/*
 * Form model for managing pollutants that holds one pollutant list view control model. The control
 * model is created on first access with the current SelectedElementId, and it is disposed along
 * with the form only if it was ever created.
 */
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewer.EditorModel.Support.SWMM;

namespace Syrofen.StormSewer.Application.Support.SWMM
{
  public class PollutantManagerEditorFormModel : SyrofenFormModel
  {
    private PollutantManagerListViewControlModel m_controlmodelPollutantListView;

    public PollutantManagerEditorFormModel(IApplicationModel aapplicationmodel, int elementID)
      : base("PollutantManagerEditorFormModel", aapplicationmodel)
    {
      this.SelectedElementId = elementID;
    }

    #region Dispose Methods (1) 

    public override void Dispose()
    {
      // Checks the field rather than the property, so disposing never creates a control model just
      // to throw it away.
      if (m_controlmodelPollutantListView != null)
      {
        this.PollutantListViewControlModel.Dispose();
      }  

      base.Dispose();
    }

    #endregion Dispose Methods 
    #region Properties (2) 

    public PollutantManagerListViewControlModel PollutantListViewControlModel
    {
      get
      {
        if (m_controlmodelPollutantListView == null)
        {
          // SelectedElementId is read only here, so setting it after the first access has no
          // effect on the existing control model.
          m_controlmodelPollutantListView = new PollutantManagerListViewControlModel(DomainApplicationModel, this.SelectedElementId);
        }
        return m_controlmodelPollutantListView;
      }
    }

    public int SelectedElementId { get; set; }

    #endregion Properties 
  }

}

/*
 * Defines a wizard page that creates its user control on request. NewWizardPageControl builds a
 * storm event group page control and loads it with the control model held by this page's wizard
 * page model.
 */
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Domain;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewerProduct.UserControls.Tools.Analysis.Wizard
{
  public class ScenarioWizardStormEventGroupPage : WizardPage
  {
    #region Constructors

    public ScenarioWizardStormEventGroupPage(Syrofen.Framework.Windows.Forms.Application.WizardPageModel pagemodel)
      : base(pagemodel)
    {

    }

    #endregion

    
    #region Overrides
    protected override IWizardPageControl NewWizardPageControl()
    {
      WizardPageControlBase newUserControl = new ScenarioWizardStormEventGroupPageControl();

      // The control is loaded with the model before it is returned, so the caller gets a control
      // already tied to this page's model.
      newUserControl.LoadWizardPageControl(base.WizardPageModel.WizardPageControlModel);

      return newUserControl;
    }


    #endregion

  }
}

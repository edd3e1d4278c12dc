/*
 * Provides the calculation-options wizard page, whose page control is created on first access
 * rather than in the constructor. The WizardPageControl getter calls InitializePageControl while
 * the base value is null. NewWizardPageControl is the factory that builds a
 * ScenarioWizardCalculationOptionsPageControl and loads it with the page model's control model.
 */
using System.Windows.Forms;

using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Application.Tools.Analysis.Wizard;

using Syrofen.Support;
using Syrofen.Support.Support;

using Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Components;

namespace Syrofen.StormSewerProduct.UserControls.Tools.Analysis.Wizard
{
  /// <summary>
  /// Summary description for ScenarioWizardCalculationOptionsPage.
  /// </summary>
  public class ScenarioWizardCalculationOptionsPage : WizardPage
  {
    #region Constructors

    /// <summary>
    /// Only passes the page model to the base class, and this class keeps no state of its own.
    /// </summary>
    public ScenarioWizardCalculationOptionsPage(Syrofen.Framework.Windows.Forms.Application.WizardPageModel pageModel)
      : base(pageModel)
    {
    }

    #endregion
    
    #region Protected Methods

    #region IWizardPage Methods

    public override IWizardPageControl WizardPageControl
    {
      get
      {
        // Lazy creation happens only on the first read; later reads return the same control.
        if (base.WizardPageControl == null)
        {
          InitializePageControl();
        }
        return base.WizardPageControl;
      }
    }

    #endregion

    protected override IWizardPageControl NewWizardPageControl()
    {
      WizardPageControlBase wizardPageControl = new ScenarioWizardCalculationOptionsPageControl();
      // The control is loaded with the WizardPageControlModel from this page's model before it is
      // returned.
      wizardPageControl.LoadWizardPageControl(WizardPageModel.WizardPageControlModel);

      return wizardPageControl;
    }

    #endregion
  }
}

/*
 * Wraps an energy pricing editor model in a named form model, so a dialog can reach it through a
 * typed property; the caller supplies the model.
 */
using Syrofen.Water.Forms.EditorModel.Components;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;

namespace Syrofen.Water.Forms.Application.Components
{
  public class AdvancedPeakChargeEditorFormModel : SyrofenFormModel
  {

    public AdvancedPeakChargeEditorFormModel( IApplicationModel aapplicationModel, IEditorModel energyPricingEditorModel )
      : base( "AdvancedPeakChargeEditorFormModel", aapplicationModel )
    {

      // The `as` cast turns a model of any other type into null instead of throwing.
      m_energyPricingEditorModel = energyPricingEditorModel as EnergyPricingEditorModel;
    }

    public EnergyPricingEditorModel EnergyPricingEditorModel
    {
      get { return m_energyPricingEditorModel; }
    }

    #region Data Fields

    private EnergyPricingEditorModel m_energyPricingEditorModel;

    #endregion
  }
}

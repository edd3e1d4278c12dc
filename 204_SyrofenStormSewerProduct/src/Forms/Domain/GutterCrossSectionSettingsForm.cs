using Syrofen.Framework.Application;
using Syrofen.StormSewerProduct.Forms.Components.DTM;

namespace Syrofen.StormSewerProduct.Forms.Domain
{
    /// <summary>
    /// The gutter section viewer's options: the derivation settings of the batch run form, edited
    /// without running the derivation.
    /// </summary>
    public class GutterCrossSectionSettingsForm : DTMDeriveGutterCrossSectionsBatchRunForm
    {
        public GutterCrossSectionSettingsForm(SyrofenFormModel formModel)
            : base(formModel)
        {
        }

        protected override bool RunsDerivation
        {
            get { return false; }
        }
    }
}

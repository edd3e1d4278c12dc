/*
 * Reuses the discharge–efficiency curve table model for the Engineering Library. After the base
 * builds its discharge and efficiency field definitions, it switches off set-values support on
 * each of them.
 */
#region

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Water.Forms.EditorModel.Collections.Components.Curves.PumpDefinitions;

#endregion

namespace Syrofen.Water.Forms.EditorModel.Collections.Components.Curves.PumpDefinitions
{
    public class DischargeEfficiencyCurveEngineeringLibraryTableEditorModel : DischargeEfficiencyCurveTableEditorModel
    {
        public DischargeEfficiencyCurveEngineeringLibraryTableEditorModel
            (ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
            : base(aicflm, stringName, anpm)
        {
        }

        protected override void InitializeFieldDefinitions()
        {
            base.InitializeFieldDefinitions();

            // Runs after the base call so the loop sees every definition just added; each must
            // cast to DomainFieldDefinition.
            for (int i = 0; i < FieldDefinitions.Count; i++)
                ((DomainFieldDefinition)FieldDefinitions[i]).SetSupportsSetValues(false);
        }
    }
}

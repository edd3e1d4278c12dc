/*
 * Engineering Library variant of the NPSH curve grid that keeps the base flow and NPSHr fields and
 * columns but disables set-values support on every field definition.
 */
#region

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Water.Forms.EditorModel.Collections.Components.Curves.PumpDefinitions;

#endregion

namespace Syrofen.Water.Forms.EditorModel.Collections.Components.Curves.PumpDefinitions
{
    public class NPSHCurveEngineeringLibraryTableEditorModel : NPSHCurveTableEditorModel
    {
        public NPSHCurveEngineeringLibraryTableEditorModel
            (ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
            : base(aicflm, stringName, anpm)
        {
        }

        protected override void InitializeFieldDefinitions()
        {
            base.InitializeFieldDefinitions();

            // The loop covers every definition the base call just added, flow and NPSHr.
            for (int i = 0; i < FieldDefinitions.Count; i++)
                ((DomainFieldDefinition)FieldDefinitions[i]).SetSupportsSetValues(false);
        }
    }
}

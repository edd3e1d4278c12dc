/*
 * Engineering Library variant of the multi-point pump curve grid: it keeps the base discharge and
 * head fields and columns but turns off set-values support on each field definition.
 */
#region

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Water.Forms.EditorModel.Collections.Components.Curves.PumpDefinitions;

#endregion

namespace Syrofen.Water.Forms.EditorModel.Collections.Components.Curves.PumpDefinitions
{
    /// <summary>
    /// Class is used in Engineering Library for multi-point pump curve objects.
    /// </summary>
    public class MultiPointPumpCurveEngineeringLibraryTableEditorModel : MultiPointPumpCurveTableEditorModel
    {
        public MultiPointPumpCurveEngineeringLibraryTableEditorModel
            (ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
            : base(aicflm, stringName, anpm)
        {
        }

        protected override void InitializeFieldDefinitions()
        {
            base.InitializeFieldDefinitions();

            // The base call must come first, since this loop only touches definitions already in
            // FieldDefinitions.
            for (int i = 0; i < FieldDefinitions.Count; i++)
                ((DomainFieldDefinition)FieldDefinitions[i]).SetSupportsSetValues(false);
        }
    }
}

/*
 * Reuses the depth captured flow curve table model but turns off value setting on every field
 * definition the base class builds.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;

namespace Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary
{
    #region EngLibraryDepthCapturedFlowCurveTableEditorModel

    /// <summary>
    /// Read-only DepthCapturedFlowCurveTableEditorModel for depth captured flow curves in the engineering library.
    /// </summary>
    public class EngLibraryDepthCapturedFlowCurveTableEditorModel : DepthCapturedFlowCurveTableEditorModel
    {
        /// <summary>
        /// Passes the constructor arguments straight to the base model.
        /// </summary>
        public EngLibraryDepthCapturedFlowCurveTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
            : base(aicflm, stringName, anpm)
        {
        }

        #region EditorModelBase Member Overrides

        /// <summary>
        /// Builds the field definitions for the bound element.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            // The base must run first, because the loop below can only restrict definitions that
            // already exist.
            base.InitializeFieldDefinitions();

            // Covers every definition the base adds, including any added later, and each one must
            // be a DomainFieldDefinition or the cast throws.
            for (int i = 0; i < this.FieldDefinitions.Count; ++i)
            {
                ((DomainFieldDefinition)this.FieldDefinitions[i]).SetSupportsSetValues(false);
            }
        }
        #endregion

    }

    #endregion
}

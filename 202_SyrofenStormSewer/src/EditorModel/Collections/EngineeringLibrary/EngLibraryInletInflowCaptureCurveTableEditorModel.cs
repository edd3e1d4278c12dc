using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;

namespace Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary
{
    #region EngLibraryInletInflowCaptureCurveTableEditorModel

    /// <summary>
    /// Read-only InletInflowCaptureCurveTableEditorModel for inlet inflow capture curves in the engineering library.
    /// </summary>
    public class EngLibraryInletInflowCaptureCurveTableEditorModel : InletInflowCaptureCurveTableEditorModel
    {
        public EngLibraryInletInflowCaptureCurveTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
            : base(aicflm, stringName, anpm)
        {
        }

        #region ITableEditorModel Members

        /// <summary>
        /// Gets a value indicating whether the owner supports sorting using its column definitions.
        /// </summary>
        public override bool SupportsSorting
        {
            get { return false; }
        }
        #endregion

        #region EditorModelBase Member Overrides

        /// <summary>
        /// Builds the field definitions for the bound element.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            // Every base field is made read-only; each entry must be a DomainFieldDefinition for
            // the cast to succeed.
            base.InitializeFieldDefinitions();

            for (int i = 0; i < this.FieldDefinitions.Count; ++i)
                ((DomainFieldDefinition)this.FieldDefinitions[i]).SetSupportsSetValues(false);
        }
        #endregion

    }

    #endregion
}

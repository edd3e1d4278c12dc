using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Mixed;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.User;
using Syrofen.Water.Forms.Support.Components.LogicalControls;

namespace Syrofen.Water.Forms.EditorModel.Collections.Components.LogicalControls
{
    /// <summary>
    /// Base for derived control tables; it defines no fields or columns of its own, so derived
    /// classes fill both lists.
    /// </summary>
    public class ControlsCollectionTableEditorModel : CollectionElementTableEditorModelBase
    {
        /// <summary>
        /// This is base constructor only meant for derived child classes
        /// </summary>
        /// <param name="aicflm">ICollectionFieldListManager</param>
        /// <param name="stringName">stringName</param>
        /// <param name="anpm">NumericPresentationManager</param>
        public ControlsCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
            : base(aicflm, stringName, anpm)
        {
        }

        /// <summary>
        /// Initialize field definitions. Defines no fields.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {}

        /// <summary>
        /// Initialize Column Defintions. Defines no columns.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        { }
    }
}

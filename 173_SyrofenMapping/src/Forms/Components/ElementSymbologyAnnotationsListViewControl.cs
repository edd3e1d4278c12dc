/*
 * A list view control whose rename action starts in-place label editing only when the model allows
 * row label editing and an item is both focused and selected.
 */
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Domain;

namespace Syrofen.Mapping.Forms.Components
{
    public class ElementSymbologyAnnotationsListViewControl : ListViewControlEx
    {
        #region Construction
        /// <summary>
        /// constructor.
        /// </summary>
        public ElementSymbologyAnnotationsListViewControl()
        {
        }

        #endregion
        
        #region Public Methods

        public override void RenameFocusedItem()
        {
            if( CanRename() )
            {
                // The item to edit is picked by the model's Position, not by the focused item.
                ListView.Items[ListViewModel.Position].BeginEdit();
            }
        }

        private bool CanRename()
        {
            // If any one of the three checks fails, rename does nothing.
            return ListViewModel.SupportsRowLabelEditing && ListView.FocusedItem != null && ListView.SelectedIndices.Count > 0;
        }

        #endregion

        private void InitializeComponent()
        {
            SuspendLayout();
            Name = "ElementSymbologyAnnotationsListViewControl";
            ResumeLayout(false);
        }
    }
}

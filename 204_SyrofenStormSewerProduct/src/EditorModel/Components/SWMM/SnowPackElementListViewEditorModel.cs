/*
 * List-view variant of the snow pack editor model. It positions itself on the given element id at
 * construction and shows a single Label column. It uses image index 0 for every row and names new
 * elements from the localized name of the manager's support element type.
 */
using System.Windows.Forms;

using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.SWMM;

namespace Syrofen.StormSewerProduct.EditorModel.Components.SWMM
{
    public class SnowPackElementListViewEditorModel : SnowPackElementEditorModel
    {
        #region Constructors (1)

        public SnowPackElementListViewEditorModel(int id, string astringName, int aintElementTypeId, IModelingElementManager amanager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, IApplicationModel aapplicationmodel)
                : base(astringName, aintElementTypeId, amanager, npm, channel, undomanager, aapplicationmodel)
        {
            // The id is converted to a position here so the list view opens on that element.
            Position = InitializePositionFromID(id);
        }

        #endregion Constructors 

        #region Public Methods (1)

        /// <summary>
        /// Every row uses image index 0, whatever the position.
        /// </summary>
        public override int GetIndexOfImageAt(int aposition)
        {
            return 0;
        }
        #endregion Public Methods 

        #region Protected Methods (2) 

        /// <summary>
        /// New labels come from the untitled-name library. The base name is looked up through
        /// TextManager, keyed by the standard name of the manager's support element type id.
        /// </summary>
        protected override string NextElementLabel()
        {
            return UntitledNameLibrary.NewElementLabel(TextManager.Current[StandardSupportElementTypeName.GetStandardSupportElementTypeName(((ISupportElementManager)Manager).SupportElementTypeID)], Manager);
        }

        protected override void InitializeColumnDefinitions()
        {
            // The inherited columns are cleared first, so the view keeps only the Label column, at
            // width 20.
            ColumnDefinitions.Clear();
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 20));
        }

        #endregion Protected Methods 
    }
}

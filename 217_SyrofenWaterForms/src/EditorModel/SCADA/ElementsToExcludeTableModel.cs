/*
 * Shows the elements to exclude as a drawing-navigator table over an id collection, sizing its
 * columns the same way as the candidate table.
 */
using System.Collections;

using Syrofen.Framework.Adapting;
using Syrofen.Mapping.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.EditorModel.SCADA
{
    public class ElementsToExcludeTableModel : DrawingNavigatorTableEditorModel
    {
        public ElementsToExcludeTableModel(
            Syrofen.Framework.Application.IDomainApplicationModel domainApplicationModel,
            HmIDCollection hmIdCollection,
            string name
            )
            :
            base(domainApplicationModel, hmIdCollection, name)
        {
        }

        #region Public Members
        public void FullRefresh()
        {
            // An ItemsReset change with an empty list makes views reload all rows.
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
        }

        #endregion

        #region Protected Members
        protected override void InitializeColumnDefinitions()
        {
            if (AppModel == null)
            {
                return;
            }
            // The base columns are built only when an application model exists; the first two then
            // get widths of 15 and 8 characters.
            base.InitializeColumnDefinitions();
            ((ColumnDefinition)ColumnDefinitions[0]).WidthInCharacters = 15;
            ((ColumnDefinition)ColumnDefinitions[1]).WidthInCharacters = 8;
        }
        #endregion
    }
}

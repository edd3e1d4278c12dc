/*
 * When a field definition reports a set value, commits the edit, marks the model dirty and raises
 * ItemsChanged as ItemsModified for the current Position, in that order.
 */
#region Using Directives

using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Reporting.Presentation.Forms.Adapting;

#endregion

namespace Syrofen.Reporting.Presentation.Forms.EditorModel
{
    public partial class ReportPropertyGridEditorModel
    {
        private void FieldDefinition_ValueSet(object sender, EventArgs e)
        {
            Commit();
            MakeDirty();
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList { Position }));
        }
    }
}

using System;

namespace Syrofen.Framework.ChangeLog.Forms.UserControls
{
    /// <summary>
    /// Filter panel of the element and element-ID filters: their lists are narrowed by the
    /// element-type filter, and the load button builds them again with its current choice.
    /// </summary>
    public class ChangeLogElementsFilterUserControl : ChangeLogUniqueValuesFilterUserControl
    {
        protected override void toolStripButtonLoad_Click(object sender, EventArgs e)
        {
            if (changeLogUniqueValuesUserControl.IsLoaded)
            {
                changeLogUniqueValuesUserControl.RequiresRefresh = true;
                changeLogUniqueValuesUserControl.RefreshUniqueValues();
            }
        }
    }
}

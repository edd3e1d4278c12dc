/*
 * Defines the change-log filter on the ChangeType column. It is a unique-values filter whose label
 * comes from TextManager and whose base starts with an empty DataTable.
 */
using System.Data;
using Syrofen.Domain;
using Syrofen.Framework.ChangeLog.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.ChangeLog.Manager
{
    public class ChangeLogActionFilterElement : ChangeLogUniqueValuesFilterElementBase
    {
        public ChangeLogActionFilterElement(ChangeLogFilterElementManager changeLogFilterManager)
            : base(changeLogFilterManager, new DataTable())
        {
        }

        public override FilterType FilterType
        {
            get { return FilterType.Action; }
        }

        public override string Label
        {
            get { return TextManager.Current["filtertype_action"]; }
            // Assignments are ignored, so the label always comes from the current TextManager
            // entry.
            set { }
        }

        public override string ColumnName
        {
            get { return "ChangeType"; }
        }
    }
}

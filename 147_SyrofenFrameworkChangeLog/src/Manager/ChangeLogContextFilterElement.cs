/*
 * Defines the change-log filter on the ContextLabel column. It is a unique-values filter that
 * takes its label from TextManager and hands an empty DataTable to its base.
 */
using System.Data;
using Syrofen.Domain;
using Syrofen.Framework.ChangeLog.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.ChangeLog.Manager
{
    public class ChangeLogContextFilterElement : ChangeLogUniqueValuesFilterElementBase
    {
        public ChangeLogContextFilterElement(ChangeLogFilterElementManager changeLogFilterManager)
            : base(changeLogFilterManager, new DataTable())
        {
        }

        public override FilterType FilterType
        {
            get { return FilterType.Context; }
        }

        public override string Label
        {
            get { return TextManager.Current["filtertype_context"]; }
            // Assignments are ignored, so the label always comes from the current TextManager
            // entry.
            set { }
        }

        public override string ColumnName
        {
            get { return "ContextLabel"; }
        }
    }
}

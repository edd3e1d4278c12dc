/*
 * Defines the change-log filter on AlternativeLabel. Its unique values are narrowed by the
 * AlternativeType filter's current WHERE clause, and they carry AlternativeTypeLabel and
 * AlternativeID alongside each label.
 */
using System.Data;
using Syrofen.Domain;
using Syrofen.Framework.ChangeLog.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.ChangeLog.Manager
{
    public class ChangeLogAlternativeFilterElement : ChangeLogUniqueValuesFilterElementBase
    {
        public ChangeLogAlternativeFilterElement(ChangeLogFilterElementManager changeLogFilterManager)
            : base(changeLogFilterManager, new DataTable())
        {
        }

        public override string ColumnName
        {
            get { return "AlternativeLabel"; }
        }

        public override FilterType FilterType
        {
            get { return FilterType.Alternative; }
        }

        public override string Label
        {
            get { return TextManager.Current["filtertype_alternative"]; }
            // Assignments are ignored, so the label always comes from TextManager.
            set { }
        }

        public override string UniqueValuesWhereClause
        {
            get
            {
                return ChangeLogFilterManager.FilterAt(FilterType.AlternativeType).WhereClause;
            }
        }

        public override string[] UniqueValueColumnName
        {
            // These extra columns are kept with each unique label, so the value table also holds
            // the type label and the ID of the alternative.
            get { return new string[] { "AlternativeTypeLabel", "AlternativeID" }; }
        }

        public override string IDFieldName
        {
            get
            {
                // When the old value table has this column, CopyCheckedState matches ticks by
                // AlternativeID rather than by label.
                return "AlternativeID";
            }
        }
    }
}

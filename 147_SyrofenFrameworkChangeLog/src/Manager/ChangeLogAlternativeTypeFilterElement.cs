/*
 * Defines the change-log filter on AlternativeTypeLabel and marks it as having a dependent filter.
 * That dependent filter is the Alternative filter, whose unique values are limited by this
 * filter's WHERE clause and which this filter flags for refresh.
 */
using System.Data;
using Syrofen.Domain;
using Syrofen.Framework.ChangeLog.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.ChangeLog.Manager
{
    public class ChangeLogAlternativeTypeFilterElement : ChangeLogUniqueValuesFilterElementBase
    {
        public ChangeLogAlternativeTypeFilterElement(ChangeLogFilterElementManager changeLogFilterManager)
            : base(changeLogFilterManager, new DataTable())
        {
        }

        public override void ResetDependentRequiresRefresh(bool requiresRefresh)
        {
            // Passing the flag on lets the Alternative filter rebuild its values against this
            // filter's new WHERE clause, instead of keeping a list built for the old one.
            ChangeLogFilterManager.FilterAt(FilterType.Alternative).RequiresRefresh = requiresRefresh;
        }

        public override string ColumnName
        {
            get { return "AlternativeTypeLabel"; }
        }

        public override FilterType FilterType
        {
            get { return FilterType.AlternativeType; }
        }

        public override string Label
        {
            get { return TextManager.Current["filtertype_alternativetypelabel"]; }
            // Assignments are ignored; the label is always the TextManager entry.
            set { }
        }

        public override bool HasDependentFilter
        {
            get
            {
                return true;
            }
        }
    }
}

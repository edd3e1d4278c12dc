/*
 * Exposes the manager type of each query in a QueryElementManager as localized display text. It
 * reads elements by position and takes its count from that manager, so its rows match the
 * manager's list.
 */
using Syrofen.Support.Support;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Manager
{
    public class QueryElementTypeField : ObjectAttributeModelBase
    {
        private QueryElementManager m_managerQueries;

        public QueryElementTypeField(IAttributeDefinition aiad, QueryElementManager amanagerQueries)
            : base(aiad, typeof(IQueryElement), "QueryElementManagerType")
        {
            m_managerQueries = amanagerQueries;
        }

        public override object GetValue(int aiIndex)
        {
            IQueryElementNodeModel qen = (IQueryElementNodeModel) ObjectAt(aiIndex);
            // Each known manager type maps to its own text key; any other value is shown as
            // "<unknown>".
            switch (qen.QueryElementManagerType)
            {
                case QueryElementManagerType.Combined:
                    return TextManager.Current["QueryElementManagerType_Combined"];
                case QueryElementManagerType.Predefined:
                    return TextManager.Current["QueryElementManagerType_Predefined"];
                case QueryElementManagerType.Project:
                    return TextManager.Current["QueryElementManagerType_Project"];
                case QueryElementManagerType.Shared:
                    return TextManager.Current["QueryElementManagerType_Shared"];
                default:
                    return "<unknown>";
            }
        }

        protected override object ObjectAt(int aiIndex)
        {
            // Looks up by list position through QueryElementManager.ElementAt, so aiIndex must be
            // below the manager's Count.
            return QueryElementManager.ElementAt(aiIndex);
        }

        protected override int Count
        {
            get
            {
                return QueryElementManager.Count;
            }
        }

        private QueryElementManager QueryElementManager
        {
            get { return m_managerQueries; }
        }
    }
}

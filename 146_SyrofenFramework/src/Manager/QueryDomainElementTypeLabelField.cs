/*
 * Supplies the "DomainElementTypeLabel" attribute for query element node models, reading it from
 * the query manager's elements by position. The base class reads through ObjectAt, and Count
 * bounds the indexes it may use.
 */
using Syrofen.Support.Support;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Manager
{
    public class QueryDomainElementTypeLabelField : ObjectAttributeModelBase
    {
        private QueryElementManager m_managerQueries;
        public QueryDomainElementTypeLabelField(IAttributeDefinition aiad, QueryElementManager amanagerQueries) : base(aiad, typeof(IQueryElementNodeModel), "DomainElementTypeLabel")
        {
            m_managerQueries = amanagerQueries;
        }

        protected override object ObjectAt(int aiIndex)
        {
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
            get
            {
                return m_managerQueries;
            }
        }
    }
}

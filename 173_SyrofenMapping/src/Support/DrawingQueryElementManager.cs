/*
 * Query element manager that creates DrawingQueryElement nodes bound to the feature manager given
 * at construction, and leaves every other node type to the base QueryElementManager.
 */
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;

namespace Syrofen.Mapping.Support
{
    public class DrawingQueryElementManager : QueryElementManager
    {
        public DrawingQueryElementManager(QueryElementManagerType atypeQueryElementManager, IFeatureManager afeatureManager)
            : base(atypeQueryElementManager)
        {
            m_featureManager = afeatureManager;
        }

        public DrawingQueryElementManager(QueryElementManagerType atypeQueryElementManager, IFeatureManager afeatureManager, IList alistElements)
            : base(atypeQueryElementManager, alistElements)
        {
            m_featureManager = afeatureManager;
        }

        #region Protected properties

        protected IFeatureManager FeatureManager
        {
            get { return m_featureManager; }
        }
        #endregion

        #region QueryElementManager overides
        /// <summary>
        /// Only DrawingQuery nodes get a DrawingQueryElement, and each one shares this manager's
        /// feature manager; all other types use the base implementation.
        /// </summary>
        protected override IQueryElementNodeModel CreateQueryElement(QueryNodeType aqueryNodeType)
        {
            if (aqueryNodeType == QueryNodeType.DrawingQuery)
            {
                return new DrawingQueryElement(FeatureManager);
            }

            return base.CreateQueryElement(aqueryNodeType);
        }
        #endregion

        /// <summary>
        /// Passed into every DrawingQueryElement this manager creates.
        /// </summary>
        private IFeatureManager m_featureManager;
    }
}

using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Units;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
    /// <summary>
    /// GraphModelBase.
    /// </summary>
    public abstract class GraphModelBase : IGraphModel
    {
        IGraphFieldDefinition[] fieldDefinitions;
        GraphSeriesModelCollection graphSeriesModelCollection = new GraphSeriesModelCollection();
        readonly NumericPresentationManager numericPresentationManager;
        /// <summary>
        /// Points are sorted by default.
        /// </summary>
        private bool m_boolSortPoints = true;

        public IGraphFieldDefinition[] FieldDefinitions
        {
            get
            {
                return fieldDefinitions;
            }
        }

        public GraphSeriesModelCollection  GraphSeriesModels
        {
            get
            {
                return graphSeriesModelCollection;
            }
        }

        public GraphModelBase(NumericPresentationManager numericPresentationManager)
        {
            // Field definitions start as null until a derived model supplies them, so readers must
            // allow for null.
            SetFieldDefinitions(null);
            this.numericPresentationManager = numericPresentationManager;
        }

        public bool SortPoints
        {
            get { return m_boolSortPoints; }
            set { m_boolSortPoints = value; }
        }

        protected void SetFieldDefinitions(IGraphFieldDefinition[] fieldDefinitions)
        {
            this.fieldDefinitions = fieldDefinitions;
        }

        protected internal NumericPresentationManager NumericPresentationManager
        {
            get
            {
                return numericPresentationManager;
            }
        }
    }
}

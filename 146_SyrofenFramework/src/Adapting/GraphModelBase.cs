/*
 * Holds the state shared by graph models: the field definitions, the collection of series models,
 * the numeric presentation manager given at construction, and a point-sorting flag. Field
 * definitions start as null. Derived classes set them with SetFieldDefinitions, or with
 * AddGraphSeriesModelAndSetFieldDef, which also appends a matching series. Derived classes reach
 * the presentation manager through the protected internal property.
 */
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
        /// <summary>
        /// Created once and never replaced, so GraphSeriesModels always returns this same instance,
        /// and callers add to it directly.
        /// </summary>
        GraphSeriesModelCollection graphSeriesModelCollection = new GraphSeriesModelCollection();
        readonly NumericPresentationManager numericPresentationManager;
        /// <summary>
        /// Defaults to true; this class only stores it, and nothing here reads it.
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
            // Leaves FieldDefinitions null until a derived class assigns them.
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

        /// <summary>
        /// Makes the given field definitions the model's and adds one series over them (the next
        /// id, the given label and chart type); the daily and monthly pattern graphs (217) build
        /// their single series this way.
        /// </summary>
        protected void AddGraphSeriesModelAndSetFieldDef(ChartType chartType, string label, params IGraphFieldDefinition[] fieldDefinitions)
        {
            SetFieldDefinitions(fieldDefinitions);
            // The id is the count before adding. An empty collection gives id 1, and a third call
            // gives id 3. The model and the new series share the same array instance.
            GraphSeriesModels.Add(new GraphSeriesModel(GraphSeriesModels.Count + 1, label, chartType, fieldDefinitions));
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

/*
 * Sealed graph field definition for one axis of a graph model; it adds no state and passes
 * construction and value lookup to its base class.
 */
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
    public sealed class GraphFieldDefinition : GraphFieldDefinitionBase
    {
        #region Constructors

        /// <summary>
        /// Graph from GraphModel
        /// </summary>
        /// <param name="axisType">X or Y</param>
        public GraphFieldDefinition(AxisType axisType, IGraphModel graphModel, IField field)
            : base(axisType, graphModel, field) { }

        #endregion

        #region Public methods

        /// <summary>
        /// Returns whatever the base implementation yields for this series.
        /// </summary>
        public override System.Array GetValues(IGraphSeriesModel graphSeriesModel)
        {
            return GetValuesImpl(graphSeriesModel);
        }

        #endregion
    }
}

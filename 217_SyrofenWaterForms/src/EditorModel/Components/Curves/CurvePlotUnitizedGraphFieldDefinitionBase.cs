/*
 * Abstract base for curve-plot unitized graph field definitions; its constructor only forwards
 * every argument to the unitized base and adds no state of its own.
 */
using System.Collections;

using Syrofen.Domain;

using Syrofen.Framework.Adapting;

using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Syrofen.Water.Forms.Support.Components.Curves;

namespace Syrofen.Water.Forms.EditorModel.Components.Curves
{
    public abstract class CurvePlotUnitizedGraphFieldDefinitionBase : UnitizedGraphFieldDefinitionBase, ICurvePlotUnitizedGraphFieldDefinition
    {
        public CurvePlotUnitizedGraphFieldDefinitionBase(AxisType axisType, IGraphModel graphModel, IUnitizedField graphField, NumericFormatter formatter)
            : base(axisType, graphModel, graphField, formatter)
        {}

        #region ICurvePlotUnitizedGraphFieldDefinition Members

        /// <summary>
        /// Each subclass must return an array of lists, with one entry for each time step.
        /// </summary>
        public abstract IList[] GetValuesAtEachTimeStep();

        #endregion
    }
}

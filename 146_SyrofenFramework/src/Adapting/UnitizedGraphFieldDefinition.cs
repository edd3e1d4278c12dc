/*
 * Sealed, unit-aware graph field definition for one axis; it adds no members and forwards the
 * axis, graph model, unitized field and numeric formatter to its base.
 */
using Syrofen.Domain;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Adapting
{
    public sealed class UnitizedGraphFieldDefinition : UnitizedGraphFieldDefinitionBase
    {
        #region Constructors

        /// <summary>
        /// Graph from GraphModel
        /// </summary>
        /// <param name="axisType">X or Y</param>
        public UnitizedGraphFieldDefinition(AxisType axisType, IGraphModel graphModel, IUnitizedField field, NumericFormatter numericFormatter)
            : base(axisType, graphModel, field, numericFormatter) { }

        #endregion
    }
}

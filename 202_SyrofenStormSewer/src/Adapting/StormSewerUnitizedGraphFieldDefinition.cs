/*
 * Gives the storm sewer module a concrete unitized graph field definition that adds no behaviour
 * beyond UnitizedGraphFieldDefinitionBase.
 */
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Adapting
{
    #region StormSewerUnitizedGraphFieldDefinition
    public class StormSewerUnitizedGraphFieldDefinition : UnitizedGraphFieldDefinitionBase
    {
        #region Constructors

        /// <summary>
        /// Passes all four arguments unchanged to the base constructor; nothing is checked or
        /// stored here.
        /// </summary>
        public StormSewerUnitizedGraphFieldDefinition(AxisType axisType, IGraphModel graphModel, Domain.IUnitizedField field, NumericFormatter numericFormatter)
            : base(axisType, graphModel, field, numericFormatter)
        { }

        #endregion
    }
    #endregion
}

/*
 * Declares a graph field definition that adds no behavior of its own and hands every constructor
 * argument unchanged to HydrographGraphFieldDefinitionBase.
 */
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;

namespace Syrofen.Water.Forms.EditorModel.Scenarios
{
    public class PressureHydgrographGraphFieldDefinition : HydrographGraphFieldDefinitionBase
    {
        #region Constructors

        /// <summary>
        /// Arguments pass through in the same order without checks, so any null handling depends on
        /// the base constructor.
        /// </summary>
        public PressureHydgrographGraphFieldDefinition(AxisType axisType, IGraphModel graphModel, IUnitizedField field, NumericFormatter numericFormatter)
            : base(axisType, graphModel, field, numericFormatter)
        { }

        #endregion
    }
}

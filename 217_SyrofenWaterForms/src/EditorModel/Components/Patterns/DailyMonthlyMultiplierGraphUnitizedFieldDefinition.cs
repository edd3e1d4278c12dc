/*
 * Supplies the values a graph plots for a unitized field by casting that field to
 * DailyMonthlyMultiplierGraphUnitizedField and returning its doubles.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Support.Components.Patterns;

namespace Syrofen.Water.Forms.EditorModel.Components.Patterns
{
    public class DailyMonthlyMultiplierGraphUnitizedFieldDefinition : UnitizedGraphFieldDefinitionBase
    {
        #region Constructors

        public DailyMonthlyMultiplierGraphUnitizedFieldDefinition(AxisType axisType, IGraphModel graphModel, IUnitizedField field, NumericFormatter formatter)
            : base(axisType, graphModel, field, formatter)
        {
        }

        #endregion

        /// <summary>
        /// The series argument is ignored, so every series gets the same array. A Field of any
        /// other type throws InvalidCastException.
        /// </summary>
        protected override System.Array GetValuesImpl(IGraphSeriesModel graphSeriesModel)
        {
            return ((DailyMonthlyMultiplierGraphUnitizedField)Field).GetDoubles();
        }
    }
}

/*
 * Builds the plotted values for a graph axis by reading the unitized field row by row, from index
 * 0 up to the row count fixed at construction, into a double array.
 */
using System;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Support.Units;


namespace Syrofen.StormSewerProduct.Adapting.Collections.SWMM
{
	public class WQResultGraphFieldDefinition : UnitizedGraphFieldDefinitionBase
	{
		#region Member Variables
		private int m_rowCount;
		#endregion

		#region Constructor
		public WQResultGraphFieldDefinition(
			int rowCount, 
			AxisType axisType, 
			IGraphModel graphModel, 
			IUnitizedField field, 
			NumericFormatter numericFormatter)
			: base(axisType, graphModel, field, numericFormatter)
		{
			m_rowCount = rowCount;
		}
		#endregion

		#region Implementation of UnitizedGraphFieldDefinitionBase
		protected override Array GetValuesImpl(IGraphSeriesModel graphSeriesModel)
		{
			double[] values = new double[m_rowCount];

			// With a row count of 3, GetValue is called for rows 0, 1 and 2; a count of 0 gives an
			// empty array, and a negative count makes the array allocation throw.
			for (int elevation = 0; elevation < m_rowCount; elevation++)
			{
				// The cast unboxes, so GetValue must return a boxed double: a boxed int throws
				// InvalidCastException and null throws NullReferenceException.
				values[elevation] = (double)Field.GetValue(elevation);
			}

			return values;
		}
		#endregion
	}
}

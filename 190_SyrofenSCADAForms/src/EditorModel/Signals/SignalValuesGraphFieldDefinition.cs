using System;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.SCADA.Forms.EditorModel.Signals
{
	/// <summary>
	/// One axis of a SCADA signal chart: the values read from the signal's data (times or
	/// readings), the same for every series of the chart.
	/// </summary>
	public class SignalValuesGraphFieldDefinition : GraphFieldDefinitionBase
	{
		private readonly string m_name;
		private readonly double[] m_values;

		public SignalValuesGraphFieldDefinition(AxisType axisType, IGraphModel graphModel, string name, double[] values)
			: base(axisType, graphModel, null)
		{
			m_name = name;
			m_values = values;
		}

		public override Array GetValues(IGraphSeriesModel graphSeriesModel)
		{
			return m_values;
		}

		public override object GetValueAt(int position, IGraphSeriesModel graphSeriesModel)
		{
			return m_values[position];
		}

		public override object GetValueAt(int aposition)
		{
			return m_values[aposition];
		}

		public override void SetValueAt(int aposition, object avalue)
		{
			throw new NotSupportedException();
		}

		public override string Name { get { return m_name; } }

		public override FieldDataType FieldDataType { get { return FieldDataType.Real; } }

		protected override string DefaultLabel { get { return TextManager.Current[m_name]; } }
	}
}

/*
 * Presents one month's multiplier as a property over a shared edit field, keyed by the element id
 * fetched from the delegate at every access; when that id is zero or negative, the getter yields
 * 1.0 and the setter does nothing.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Support.Components.Patterns
{
	public class MonthlyMultiplierElement
	{
		private IEditField m_fieldMultiplier;
		private ElementIdDelegate m_elementId;

		public MonthlyMultiplierElement(IEditField fieldMultiplier, ElementIdDelegate elementId)
		{
			m_fieldMultiplier = fieldMultiplier;
			m_elementId = elementId;
		}

		public double Multiplier
		{
			get
			{
				if (ElementId > 0)
				{
					return ((IUnitizedField)MultiplierField).GetDoubleValue(ElementId);
				}

				return 1.0;
			}
			set
			{
				if (ElementId > 0)
				{
					MultiplierField.SetValue(ElementId, value);
				}
			}
		}

		private IEditField MultiplierField
		{
			get { return m_fieldMultiplier; }
		}

		private int ElementId
		{
			get { return m_elementId(); }
		}
	}
}

using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.EditorModel.Components.Climatology
{
	/// <summary>
	/// One snow-depletion depth step of ArealDepletionElementManager: its impervious and pervious
	/// area fractions, each stored in a model field on the record whose id comes from the delegate
	/// (as MonthlyEvaporationElement stores its month).
	/// </summary>
	public class ArealDepletionElement
	{
		#region Private member variables

		private IEditField m_fieldImpervious;
		private IEditField m_fieldPervious;
		private ElementIdDelegate m_elementId;

		#endregion

		#region Construction/Destruction/Cloning

		public ArealDepletionElement(IEditField afieldImpervious, IEditField afieldPervious,
			ElementIdDelegate elementId)
		{
			m_fieldImpervious = afieldImpervious;
			m_fieldPervious = afieldPervious;
			m_elementId = elementId;
		}

		#endregion

		#region Public properties

		public double ImperviousFraction
		{
			get { return ReadValue(m_fieldImpervious, "ImperviousFraction"); }
			set { WriteValue(m_fieldImpervious, value); }
		}

		public double PerviousFraction
		{
			get { return ReadValue(m_fieldPervious, "PerviousFraction"); }
			set { WriteValue(m_fieldPervious, value); }
		}

		#endregion //Public properties

		#region Private helper methods

		/// <summary>
		/// When the id is not positive, the field default is returned without any read; a read
		/// failure is logged, the stored value reset to the default and read again.
		/// </summary>
		private double ReadValue(IEditField field, string name)
		{
			double readValue = (double)field.DefaultValue;
			if (ElementId > 0)
			{
				try
				{
					readValue = ((IUnitizedField)field).GetDoubleValue(ElementId);
				}
				catch (System.InvalidOperationException exc)
				{   // Program or project version invalid.
					TraceLibrary.WriteLine(HmTraceLevel.Error, this, name, exc);
					field.SetValue(ElementId, field.DefaultValue);
					readValue = ((IUnitizedField)field).GetDoubleValue(ElementId);
				}
			}
			return readValue;
		}

		private void WriteValue(IEditField field, double value)
		{
			// When the record id is not positive, the write is dropped.
			if (ElementId > 0)
			{
				field.SetValue(ElementId, value);
			}
		}

		private int ElementId
		{
			get
			{
				// The id is fetched fresh on every access through the delegate.
				return m_elementId();
			}
		}

		#endregion
	}
}

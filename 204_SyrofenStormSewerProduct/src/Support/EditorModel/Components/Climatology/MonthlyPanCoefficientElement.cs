/*
 * Exposes one monthly pan coefficient of the current element as a double, kept in a single edit
 * field and addressed by the id the delegate returns on each access. An id of zero or below makes
 * the getter return the field default and the setter skip the write. If a read throws
 * InvalidOperationException, the error is traced, the field is reset to its default for that id,
 * and the value is read again.
 */
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.EditorModel.Components.Climatology
{
	public class MonthlyPanCoefficientElement
	{

		//'*******************************************************************
		//'*******************************************************************
		#region Private member variables

		private IEditField m_fieldPanCoefficient;
		private ElementIdDelegate m_elementId;

		#endregion


		//'*******************************************************************
		//'*******************************************************************
		#region Construction/Destruction/Cloning

		public MonthlyPanCoefficientElement(IEditField afieldPanCoefficient,
			ElementIdDelegate elementId)
		{
			m_fieldPanCoefficient = afieldPanCoefficient;
			m_elementId = elementId;
		}

		#endregion


		//'*******************************************************************
		//'*******************************************************************
		#region Public properties

		public double PanCoefficient
		{
			get
			{
				// DefaultValue has to be a boxed double for this unboxing to succeed.
				double readValue = (double)PanCoefficientField.DefaultValue;
				if (ElementId > 0) 
				{
					try 
					{
						// The field has to implement IUnitizedField, or this cast throws
						// InvalidCastException.
						readValue = ((IUnitizedField)PanCoefficientField).GetDoubleValue(ElementId);
					}
					catch (System.InvalidOperationException exc) 
					{   // Program or project version invalid.
						TraceLibrary.WriteLine(HmTraceLevel.Error, this, 
							"PanCoefficient", exc);
						PanCoefficientField.SetValue(ElementId, PanCoefficientField.DefaultValue);
						// Not inside the try, so an exception from this repeated read reaches the
						// caller.
						readValue = ((IUnitizedField)PanCoefficientField).GetDoubleValue(ElementId);
					}
				}
				return readValue;
			}
			set
			{
				if (ElementId > 0) 
				{
					PanCoefficientField.SetValue(ElementId, value);
				}
			}
		}

		//'*******************************************************************
		//'*******************************************************************
		#endregion //Public properties


		//'*******************************************************************
		//'*******************************************************************
		#region Private properties

		private IEditField PanCoefficientField
		{
			get
			{
				return m_fieldPanCoefficient;
			}
		}

		private int ElementId 
		{
			get 
			{
				// Invokes the delegate each time, so the getter may ask for the id up to four
				// times and the value is never cached.
				return m_elementId();
			}
		}

		#endregion //Private properties
	}
}

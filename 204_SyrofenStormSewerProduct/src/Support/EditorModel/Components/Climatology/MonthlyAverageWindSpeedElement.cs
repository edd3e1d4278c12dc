/*
 * Exposes one wind speed value of the current element as a double, read from and written to a
 * single edit field for whatever id the delegate returns at that moment. Ids of zero or below mean
 * no element: the getter then returns the field's default, and the setter does nothing. If a read
 * throws InvalidOperationException, the error is traced, the stored value is reset to the default,
 * and the read is tried again.
 */
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.EditorModel.Components.Climatology
{
	public class MonthlyAverageWindSpeedElement
	{

		//'*******************************************************************
		//'*******************************************************************
		#region Private member variables

		private IEditField m_fieldAverageWindSpeed;
		private ElementIdDelegate m_elementId;

		#endregion


		//'*******************************************************************
		//'*******************************************************************
		#region Construction/Destruction/Cloning

		public MonthlyAverageWindSpeedElement(IEditField afieldAverageWindSpeed,
			ElementIdDelegate elementId)
		{
			m_fieldAverageWindSpeed = afieldAverageWindSpeed;
			m_elementId = elementId;
		}

		#endregion


		//'*******************************************************************
		//'*******************************************************************
		#region Public properties

		public double AverageWindSpeed
		{
			get
			{
				// DefaultValue must hold a boxed double, or this unboxing throws
				// InvalidCastException.
				double readValue = (double)AverageWindSpeedField.DefaultValue;
				if (ElementId > 0) 
				{
					try 
					{
						// The field must also implement IUnitizedField for this cast to succeed.
						readValue = ((IUnitizedField)AverageWindSpeedField).GetDoubleValue(ElementId);
					}
					catch (System.InvalidOperationException exc) 
					{   // Program or project version invalid.
						TraceLibrary.WriteLine(HmTraceLevel.Error, this, 
							"AverageWindSpeed", exc);
						AverageWindSpeedField.SetValue(ElementId, AverageWindSpeedField.DefaultValue);
						// This second read is outside the try, so an exception from it goes to the
						// caller.
						readValue = ((IUnitizedField)AverageWindSpeedField).GetDoubleValue(ElementId);
					}
				}
				return readValue;
			}
			set
			{
				if (ElementId > 0) 
				{
					AverageWindSpeedField.SetValue(ElementId, value);
				}
			}
		}

		//'*******************************************************************
		//'*******************************************************************
		#endregion //Public properties


		//'*******************************************************************
		//'*******************************************************************
		#region Private properties

		private IEditField AverageWindSpeedField
		{
			get
			{
				return m_fieldAverageWindSpeed;
			}
		}

		private int ElementId 
		{
			get 
			{
				// Invokes the delegate on every access, so one getter call may request the id up
				// to four times and always sees its current value.
				return m_elementId();
			}
		}

		#endregion //Private properties
	}
}

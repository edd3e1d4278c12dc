/*
 * Exposes one monthly evaporation value of the current element as a double, stored in a single
 * edit field under whatever id the delegate yields at each access. For ids of zero or below, the
 * getter returns the field default and the setter writes nothing. If a read throws
 * InvalidOperationException, the error is traced, the default is written back, and the value is
 * read a second time.
 */
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.EditorModel.Components.Climatology
{
	public class MonthlyEvaporationElement
	{

		//'*******************************************************************
		//'*******************************************************************
		#region Private member variables

		private IEditField m_fieldEvaporation;
		private ElementIdDelegate m_elementId;

		#endregion


		//'*******************************************************************
		//'*******************************************************************
		#region Construction/Destruction/Cloning

		public MonthlyEvaporationElement(IEditField afieldEvaporation,
			ElementIdDelegate elementId)
		{
			m_fieldEvaporation = afieldEvaporation;
			m_elementId = elementId;
		}

		#endregion


		//'*******************************************************************
		//'*******************************************************************
		#region Public properties

		public double Evaporation
		{
			get
			{
				// Unboxing DefaultValue requires it to hold a double, or InvalidCastException is
				// thrown.
				double readValue = (double)EvaporationField.DefaultValue;
				if (ElementId > 0) 
				{
					try 
					{
						// Requires the field to implement IUnitizedField; otherwise this cast
						// throws InvalidCastException.
						readValue = ((IUnitizedField)EvaporationField).GetDoubleValue(ElementId);
					}
					catch (System.InvalidOperationException exc) 
					{   // Program or project version invalid.
						TraceLibrary.WriteLine(HmTraceLevel.Error, this, 
							"Evaporation", exc);
						EvaporationField.SetValue(ElementId, EvaporationField.DefaultValue);
						// Outside the try, so a failure on this second read propagates to the
						// caller.
						readValue = ((IUnitizedField)EvaporationField).GetDoubleValue(ElementId);
					}
				}
				return readValue;
			}
			set
			{
				if (ElementId > 0) 
				{
					EvaporationField.SetValue(ElementId, value);
				}
			}
		}

		//'*******************************************************************
		//'*******************************************************************
		#endregion //Public properties


		//'*******************************************************************
		//'*******************************************************************
		#region Private properties

		private IEditField EvaporationField
		{
			get
			{
				return m_fieldEvaporation;
			}
		}

		private int ElementId 
		{
			get 
			{
				// Calls the delegate afresh each time, so the id is never cached and one getter
				// call may ask for it up to four times.
				return m_elementId();
			}
		}

		#endregion //Private properties
	}
}

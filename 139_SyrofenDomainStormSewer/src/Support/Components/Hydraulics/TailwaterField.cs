/*
 * Presents a tailwater elevation field through IEditField while storing only one integer. SetValue
 * and GetValue ignore the ID, so every ID shares that value, and the bulk operations do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer.Support.Components.Hydraulics
{
	public class TailwaterField : IEditField
	{
		#region Fields (1)

			int m_intIndex;

		#endregion Fields

		#region Constructors (1)

			public TailwaterField()
			{
			}

		#endregion Constructors

		#region Properties (8)

			public int Id 
			{ 
				get { return 0; } 
			}

			public string Label 
			{ 
				// Looks the label up by Name; the setter discards its input.
				get { return TextManager.Current[Name]; }
				set { }
			}

			public string Name 
			{
				get { return "CompositeOutletStructureResults_TailwaterElevation"; }
			}

			public FieldDataType FieldDataType 
			{
				get { return FieldDataType.Real; }
			}

			public string Category 
			{
				get { return ""; }
				set { }
			}

			public string Notes 
			{
				get { return ""; }
				set { }
			}

			public object DefaultValue 
			{
				get { return -1; }
			}

		#endregion Properties

		#region Methods (5)

			#region Public Methods (5)

			/// <summary>
			/// Returns the last value passed to SetValue, or 0 before any call.
			/// </summary>
			public object GetValue(int id)
			{
				return m_intIndex;
			}

			public IDictionary GetValues()
			{
				return new Hashtable();
			}

			public IDictionary GetValues(HmIDCollection ids)
			{
				return new Hashtable();
			}

			public void SetValue(int id, object value)
			{
				// Unboxing cast: value must be a boxed int, and a boxed double throws
				// InvalidCastException.
				m_intIndex = (int)value;
			}

			public void SetValues(SetValuesOperation operation, object value)
			{
			}

			#endregion Public Methods

		#endregion Methods
	}
}

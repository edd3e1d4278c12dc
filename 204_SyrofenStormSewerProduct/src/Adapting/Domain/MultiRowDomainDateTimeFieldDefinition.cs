using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;


namespace Syrofen.StormSewerProduct.Adapting.Domain
{
	/// <summary>
	/// Shows just (only) part of the domain attribute's value. Or alternatively a substitute value that's
	/// based on the (actual) DomainFieldDefinition's attribute values.
	/// </summary>
	/// <remarks>
	/// Constructors, that are used by external entities, manage the domain field definitions
	/// internally, so that the resulting instance is just about totally self-sufficient.
	/// </remarks>
	public class MultiRowDomainDateTimeFieldDefinition: DomainDateTimeFieldDefinition
	{
		#region Constructors

		/// <summary>
		/// Creates an instance as a DomainDateTimeFieldDefinition
		/// that is used to edit a domain element's attribute value.
		/// </summary>
		/// <param name="aeditorModel">The model that will own the properties of this field.</param>
		/// <param name="attribute">The actual attribute with which we are concerned.</param>
		/// <param name="name">The unique string by which this field's properties are referenced by the model.</param>
		/// <param name="defaultValue">The default value to be used if no other are found.</param>
		public MultiRowDomainDateTimeFieldDefinition(IElementEditorModel aeditorModel, IField attribute,
			string name, object defaultValue)
			: base(aeditorModel, attribute, name, defaultValue)
		{
		}

		#endregion

		/// <summary>
		/// Outputs the value base on the row position. Rows are in pairs of 2.
		/// Row 0 & 1 are 'related' rows. A similar pattern follows for row 2 & 3 , 4 & 5 etc.
		/// In our implimentation one element can depend on another that can have lets say an
		/// enumerator of lets say "1 to multiple" outcomes. So for a *single* element that
		/// has a certain outcome, we will get two rows *pairs* of Label and a *pair* of value like
		///			"Label 1"(left) "Value 1"(right)
		///			"Label 2" "Value 2"
		/// Where really Label1 and Value1 should be a **pair** , and Label2 & Value2 should be a pair
		/// A pair already exists with  (Label 0 & Value 0) and (Label 4 & Value 4) etc.
		/// And as a result the pair of (Label 1 & Value 1) doesnt convey such an idea.
		/// Ex.
		///			Manholes Source List(enumerator)
		///			Label 1: "ElementAt(0)", Value 1:"Manhole"
		///			Label 2: "Element 1", Value 2: "M-1"
		///			Label 3: "Element 2", Value 3: "M-6"
		///			Label 4: "ElementAt(4)", Value 4:"Tailwater"
		///			Label 5: "Element 5", value 5: "RT-1"
		/// with this format the data seems more hazy because it seems lets say that
		///					"Element 1" has the value "M-1" and "Element 2" the value "M-6"
		///					when it really should be
		///					"ElementAt(0)" : "Manhole"  --Isnt pairing between the enumerator and rest of the value here.
		/// </summary>
		/// <param name="aposition"></param>
		/// <returns></returns>
		public override object GetValueAt( int aposition )
		{
			// Only even rows carry the value. The odd row of each pair returns null, so it shows
			// blank.
			if(aposition % 2 == 0)
			{
				return base.GetValueAt(aposition);
			}
			else
			{
				return null;
			}
		}
	}
}

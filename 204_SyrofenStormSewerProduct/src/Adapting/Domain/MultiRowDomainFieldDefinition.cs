using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Units;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;

namespace Syrofen.StormSewerProduct.Adapting.Domain
{
	/// <summary>
	/// Shows just part of the domain attributes value depending on when the value is in row index n  or  n+1. Or alternatively a substitute value that's
	/// based on the (actual) DomainFieldDefinition's attribute values.
	/// </summary>
	/// <remarks>
	/// Constructors, that are used by external entities, manage the domain field definitions
	/// internally, so that the resulting instance is just about totally self-sufficient.
	/// </remarks>
	/// <remarks>Tagging interface resource.</remarks>
	public class MultiRowDomainFieldDefinition : DomainFieldDefinition
	{
		#region Constructors

		/// <summary>
		/// Creates an instance as a DomainFieldDefinition that is used to edit a domain element's attribute value.
		/// </summary>
		/// <param name="editorModel">Owner model of all these properties.</param>
		/// <param name="attribute">A domain attribute as part of the given domain element.</param>
		/// <param name="name">The name that identifies this specific property afterwards.</param>
		/// <param name="defaultValue">The value to use if none can be found.</param>
		public MultiRowDomainFieldDefinition(IElementEditorModel editorModel, IField attribute, string name, object defaultValue) 
			: base(editorModel, attribute, name, defaultValue)
		{
			m_stringName = name;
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
			// Only even rows carry the value. Odd rows return an empty string here, not null as in
			// the sibling classes.
			if(aposition % 2 == 0)
			{
				return base.GetValueAt(aposition);
			}
			else
			{
				return string.Empty;
			}
		}
		public override string Name
		{
			get{ return m_stringName; }
		}

		/// <summary>
		/// Get must return true. Set should not do anything.
		/// </summary>
		public override bool ReadOnly
		{
			get{ return true; }
			set{}
		}

		/// <summary>
		/// Returns the default label for this field.
		/// </summary>
		protected override string DefaultLabel
		{
			// The label text is looked up by the field name.
			get{ return TextManager.Current[ Name ]; }
		}

		private string m_stringName;
	}
}

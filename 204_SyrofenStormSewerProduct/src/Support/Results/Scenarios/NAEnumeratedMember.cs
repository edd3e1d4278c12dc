using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.Results.Scenarios
{
	/// <summary>
	/// Enumerated member representing a not applicable value.
	/// </summary>
	public class NAEnumeratedMember : IEnumeratedMember
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="NAEnumeratedMember"/> class.
		/// </summary>
		/// <param name="parentField">The parent field.</param>
		public NAEnumeratedMember( IField parentField)
		{
			m_fieldParentField = parentField;
			// The label is read once when the member is built, so it follows the text culture
			// current at that moment.
			this.Label = TextManager.Current[ "notApplicableWithParentheses"];
		}

		#region IEnumeratedField implementation
		/// <summary>
		/// Gets a null field with the specified name and this member's label.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns>A null field.</returns>
		public IField Field( string name)
		{
			return new NullField( name, Label);
		}
		#endregion

		#region IFieldCollectionProvider implementation
		/// <summary>
		/// Gets the collection of all <see cref="IField"/>s supported by this <see cref="IFieldCollectionProvider"/>.
		/// </summary>
		/// <returns>A collection of <see cref="IField"/>s supported by this <see cref="IFieldCollectionProvider"/>.</returns>
		public FieldCollection SupportedFields()
		{
			return new FieldCollection();
		}
		#endregion

		#region IEnumeratedMember implementation
		/// <summary>
		/// Gets the parent field.
		/// </summary>
		public IField ParentField
		{
			get
			{
				return m_fieldParentField;
			}
		}
		#endregion

		#region IEnumerationMember implementation
		/// <summary>
		/// Gets the <see cref="IEnumeratedField"/> name.
		/// </summary>
		public string Name
		{
			get{ return "NAEnumeratedMember"; }
		}

		/// <summary>
		/// Gets or sets the <see cref="IEnumeratedField"/> label.
		/// </summary>
		public string Label
		{
			get{ return m_stringLabel; }
			set{ m_stringLabel = value; }
		}

		/// <summary>
		/// Gets the enumeration value.
		/// </summary>
		public int EnumerationValue
		{
			// -1 is the value that InletInletTypeField.GetValue returns for not applicable.
			get{ return -1; }
		}
		#endregion

		#region Member variables and objects
		private string m_stringLabel;
		private IField m_fieldParentField;
		#endregion
	}
}

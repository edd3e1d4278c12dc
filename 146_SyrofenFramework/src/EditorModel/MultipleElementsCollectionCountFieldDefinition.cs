using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.Framework.EditorModel
{
	/// <summary>
	/// The collection count definition for a multiple element collection.
	/// </summary>
	public class MultipleElementsCollectionCountFieldDefinition : DomainFieldDefinition
	{
		/// <summary>
		/// The is supported delegate
		/// </summary>
		private IsFieldSupportedDelegate m_isSupportedDelegate;

		/// <summary>
		/// Initializes a new instance of the <see cref="MultipleElementsCollectionCountFieldDefinition"/> class.
		/// </summary>
		/// <param name="aeditormodel">The aeditormodel.</param>
		/// <param name="anattribute">An attribute.</param>
		/// <param name="aname">A name.</param>
		/// <param name="adefaultValue">A default value.</param>
		/// <param name="isSupportedDelegate">The is supported delegate.</param>
		public MultipleElementsCollectionCountFieldDefinition(IElementEditorModel aeditormodel, IField anattribute, string aname, object adefaultValue, IsFieldSupportedDelegate isSupportedDelegate)
			: base(aeditormodel, anattribute, aname, adefaultValue)
		{
			this.m_isSupportedDelegate = isSupportedDelegate;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MultipleElementsCollectionCountFieldDefinition"/> class.
		/// </summary>
		/// <param name="aeditormodel">The aeditormodel.</param>
		/// <param name="afieldDelegate">The Field Delegate.</param>
		/// <param name="aname">A name.</param>
		/// <param name="isSupportedDelegate">The is supported delegate.</param>
		public MultipleElementsCollectionCountFieldDefinition(IElementEditorModel aeditormodel, FieldDelegate afieldDelegate, string aname, IsFieldSupportedDelegate isSupportedDelegate)
			: base(aeditormodel, afieldDelegate, aname)
		{
			this.m_isSupportedDelegate = isSupportedDelegate;
		}

		#region IFieldDefinition Members


		/// <summary>
		/// Gets the value at.
		/// </summary>
		/// <param name="aposition">The position.</param>
		/// <returns>The value at the specified position.</returns>
		public override object GetValueAt(int aposition)
		{
			// On an unsupported row the cell holds MULTIPLE_ELEMENT_TYPEID instead of a count.
			return this.IsSupported(aposition) ? base.GetValueAt(aposition) : FlexTableManagerElement.MULTIPLE_ELEMENT_TYPEID;
		}

		/// <summary>
		/// Determines whether the specified position is supported.
		/// </summary>
		/// <param name="position">The position.</param>
		/// <returns><c>true</c> if the specified position is supported; otherwise, <c>false</c>.</returns>
		private bool IsSupported(int position)
		{
			// A temporary column definition, with width 10 and the field's label, is built only to
			// query support. A null delegate is not guarded here, unlike in
			// MultiElementDomainColumnDefinition.
			return this.m_isSupportedDelegate(position, new FlexTableColumnDefinition(this.Attribute, 10, this.Attribute.Label));
		}
		#endregion
	}
}

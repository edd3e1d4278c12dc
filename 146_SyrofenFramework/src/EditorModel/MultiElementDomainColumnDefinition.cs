using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.EditorModel
{
	/// <summary>
	/// A column definition for a domain element in a multi element flex table.
	/// </summary>
	public class MultiElementDomainColumnDefinition : FlexTableUIColumnDefinition
	{
		/// <summary>
		/// The is supported delegate
		/// </summary>
		private IsFieldSupportedDelegate m_isSupportedDelegate;

		/// <summary>
		/// Initializes a new instance of the <see cref="MultiElementDomainColumnDefinition"/> class.
		/// </summary>
		/// <param name="fd">The field definition.</param>
		/// <param name="fieldColumnDefinition">The field column definition.</param>
		/// <param name="isSupportedDelegate">The is supported delegate.</param>
		public MultiElementDomainColumnDefinition(IFieldDefinition fd, FlexTableColumnDefinition fieldColumnDefinition, IsFieldSupportedDelegate isSupportedDelegate) : base(fd, fieldColumnDefinition)
		{
			this.m_isSupportedDelegate = isSupportedDelegate;
		}

		/// <summary>
		/// Gets the value for the element.
		/// </summary>
		/// <param name="aindex">The index of the element.</param>
		/// <returns>The element value for the specified index.</returns>
		public override object GetValueAt(int aindex)
		{
			// A field that this row's element type lacks shows an empty string instead of a value,
			// so mixed element types can share one column.
			return this.IsSupported(aindex) ? base.GetValueAt(aindex) : string.Empty;
		}

		/// <summary>
		/// Determines whether the specified position is supported.
		/// </summary>
		/// <param name="position">The position.</param>
		/// <returns><c>true</c> if the specified position is supported; otherwise, <c>false</c>.</returns>
		private bool IsSupported(int position)
		{
			// With no delegate every row counts as unsupported, so all cells are blank.
			return this.m_isSupportedDelegate != null && this.m_isSupportedDelegate(position, this.FieldColumnDefinition);
		}
	}
}
